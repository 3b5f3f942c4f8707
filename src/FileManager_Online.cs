using System;
using System.Collections.Generic;
using System.IO;
using TallaLor;

/// <summary>
/// The files of the online play: the ranked battle results sent to the server, and the account's data.
/// </summary>
public abstract partial class FileManager
{
	/// <summary>
	/// The folder the ranked battle results are kept in.
	/// </summary>
	public static string battle_history_dir
	{
		get
		{
			string dir = Path.Combine(DocumentsPath, "battle_history");
			Directory.CreateDirectory(dir);
			return dir;
		}
	}

	/// <summary>
	/// The results sent to the server, in the order they were sent.
	/// </summary>
	public static readonly List<BattleResult> online_battle_results = new List<BattleResult>();

	/// <summary>
	/// Writes a ranked battle's result to the file.
	/// </summary>
	public static void Save(string path, BattleResult result)
	{
		using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
		{
			writer.Write((int)result.reason);
			writer.Write(result.hashSpinUpId ?? "");
			writer.Write(result.damageDealt);
			writer.Write(result.representative);
			writer.Write(result.opponent ?? "");
			writer.Write(result.difficulty_rank);
			writer.Write(result.ranking_points);
		}
	}

	/// <summary>
	/// Adds a result sent to the server to the list, and its file to the list file.
	/// </summary>
	public static void register_online_battle_result(BattleResult result)
	{
		online_battle_results.Add(result);
		File.AppendAllText(Path.Combine(battle_history_dir, "results.txt"), result.save_filename + Environment.NewLine);
	}

	/// <summary>
	/// Writes the account's data to user_data.txt, one "key=value" a line.
	/// </summary>
	public static void save_user_data()
	{
		Directory.CreateDirectory(DocumentsPath);
		File.WriteAllLines(Path.Combine(DocumentsPath, "user_data.txt"), new string[]
		{
			"UserName=" + UserAccountInfo.UserName,
			"UserType=" + UserAccountInfo.UserType,
			"IsGuest=" + UserAccountInfo.IsGuest,
			"UserRoleplayClass=" + UserAccountInfo.UserRoleplayClass,
			"SoftCurrency=" + UserAccountInfo.SoftCurrency,
		});
	}

	/// <summary>
	/// Deletes the file of the documents folder, if there.
	/// </summary>
	public static void remove_file(string name)
	{
		string path = Path.Combine(DocumentsPath, name);
		if (File.Exists(path))
			File.Delete(path);
	}
}

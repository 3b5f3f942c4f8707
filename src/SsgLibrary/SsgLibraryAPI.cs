// Stand-in for the SsgLibrary cloud-save service: the calls that hand on the game's ProcedureData; the blobs are kept by the service part in stubs/SsgLibraryAPI.cs.
using System;
using System.IO;
using TallaLor;

namespace SsgLibrary
{
	/// <summary>
	/// The game's calls to the save service: each answers its callback with (success, data), the
	/// result in data.getObject().
	/// </summary>
	public static partial class SsgLibraryAPI
	{
		/// <summary>
		/// Dates of the current player's saves on the service, the newest first (SaveBlobParams[]).
		/// </summary>
		internal static void getSaveTimeScheduled(Action<bool, ProcedureData> callback)
		{
			ProcedureData data = new ProcedureData();
			data.setObject(1, save_times(HBTemp.selected_player_id));
			callback(true, data);
		}

		/// <summary>
		/// Downloads the save of a slot: the file (byte[]) in getObject(), its dates in getObject(2).
		/// </summary>
		internal static void getSaveDataScheduled(string player_id, int? slot, Action<bool, ProcedureData> callback)
		{
			ProcedureData data = new ProcedureData();
			SaveBlobParams info;
			byte[] blob = fetch(player_id, slot ?? 0, out info);
			if (blob != null)
			{
				data.setObject(1, blob);
				data.setObject(2, info);
			}
			callback(blob != null, data);
		}

		/// <summary>
		/// Uploads the local save file of a slot; answers the dates of the player's saves on the
		/// service (SaveBlobParams[]), the uploaded one first.
		/// </summary>
		internal static void storeSaveDataScheduled(bool only_if_newer, string player_id, int? slot, Action<bool, ProcedureData> callback)
		{
			ProcedureData data = new ProcedureData();
			string file = Paths.SAVES + "/" + player_id + "-" + slot + ".sav";
			bool success = File.Exists(file);
			if (success)
				data.setObject(1, store(player_id, slot ?? 0, File.ReadAllBytes(file), File.GetLastWriteTimeUtc(file), only_if_newer));
			callback(success, data);
		}
	}
}

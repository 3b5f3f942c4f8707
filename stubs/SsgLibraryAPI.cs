// Stand-in for the SsgLibrary cloud-save service of the game's server: each player's save blobs are kept as files in a folder, their dates are the files' write times.
using System;
using System.Collections.Generic;
using System.IO;

namespace SsgLibrary
{
	/// <summary>
	/// What the service tells of one stored save blob: its slot, its size and when it was written.
	/// </summary>
	public struct SaveBlobParams
	{
		public int slot;
		public long size;
		/// <summary>
		/// Time of writing (UTC).
		/// </summary>
		public DateTime w;

		public SaveBlobParams(int slot, long size, DateTime w)
		{
			this.slot = slot;
			this.size = size;
			this.w = w;
		}

		public static bool operator <(SaveBlobParams a, DateTime b) { return a.w < b; }
		public static bool operator >(SaveBlobParams a, DateTime b) { return a.w > b; }

		public override string ToString()
		{
			return w.ToLocalTime().ToString();
		}
	}

	public static partial class SsgLibraryAPI
	{
		/// <summary>
		/// Folder that holds the blobs, one sub-folder per player; a blob's date is its file's
		/// write time. Settable; by default under the user's local application data.
		/// </summary>
		public static string StoreFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TallaLor", "SsgSaveService");

		static string blob_path(string player_id, int slot)
		{
			return Path.Combine(StoreFolder, player_id ?? "", slot + ".blob");
		}

		static SaveBlobParams blob_params(string player_id, int slot)
		{
			FileInfo f = new FileInfo(blob_path(player_id, slot));
			return new SaveBlobParams(slot, f.Length, f.LastWriteTimeUtc);
		}

		/// <summary>
		/// Dates of every blob of the player, the newest first.
		/// </summary>
		public static SaveBlobParams[] save_times(string player_id)
		{
			List<SaveBlobParams> list = new List<SaveBlobParams>();
			string dir = Path.Combine(StoreFolder, player_id ?? "");
			if (Directory.Exists(dir))
				foreach (string file in Directory.GetFiles(dir, "*.blob"))
				{
					int slot;
					if (int.TryParse(Path.GetFileNameWithoutExtension(file), out slot))
						list.Add(blob_params(player_id, slot));
				}
			list.Sort((a, b) => b.w.CompareTo(a.w));
			return list.ToArray();
		}

		/// <summary>
		/// Keeps the blob of a slot, dated local_time (when the game in it was saved). With
		/// only_if_newer, a blob on the service that is newer than local_time stays. Returns the
		/// dates of the player's blobs, the one of this slot first.
		/// </summary>
		public static SaveBlobParams[] store(string player_id, int slot, byte[] blob, DateTime local_time, bool only_if_newer)
		{
			string path = blob_path(player_id, slot);
			if (!only_if_newer || !File.Exists(path) || File.GetLastWriteTimeUtc(path) < local_time)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllBytes(path, blob);
				File.SetLastWriteTimeUtc(path, local_time);
			}
			List<SaveBlobParams> list = new List<SaveBlobParams>(save_times(player_id));
			int i = list.FindIndex(p => p.slot == slot);
			SaveBlobParams own = list[i];
			list.RemoveAt(i);
			list.Insert(0, own);
			return list.ToArray();
		}

		/// <summary>
		/// The blob of a slot with its dates, or null when the service has none.
		/// </summary>
		public static byte[] fetch(string player_id, int slot, out SaveBlobParams info)
		{
			string path = blob_path(player_id, slot);
			if (!File.Exists(path))
			{
				info = default(SaveBlobParams);
				return null;
			}
			info = blob_params(player_id, slot);
			return File.ReadAllBytes(path);
		}
	}
}

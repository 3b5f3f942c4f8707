using System.Collections.Generic;
using JalraDex;

namespace TallaLor
{
	/// <summary>
	/// Brings the game content up to date from the content server through CloudSync, and tells the
	/// download screen how far it has got.
	/// </summary>
	internal sealed class ContentUpdater
	{
		/// <summary>
		/// The updater that has nothing to do.
		/// </summary>
		public static readonly ContentUpdater NONE = new ContentUpdater();

		public const int CHECKING = 0;
		public const int DOWNLOADING = 1;
		public const int COMPLETED = 2;
		public const int UPDATE_ERROR = 3;

		/// <summary>
		/// Name of the game's content on the server: its files are in the container "client-" + name.
		/// </summary>
		const string ContentName = "tallalor";

		/// <summary>
		/// The content folders (platform ids) kept up to date.
		/// </summary>
		public static List<int> FolderList = new List<int> { 1 };

		public int update_state = CHECKING;

		/// <summary>
		/// The sync's error, NoError while all goes well.
		/// </summary>
		public CloudSync.CloudSyncError state
		{
			get
			{
				return CloudSync.Error;
			}
		}

		/// <summary>
		/// One line for the download window.
		/// </summary>
		public string info_text
		{
			get
			{
				switch (update_state)
				{
				case DOWNLOADING:
					return "Downloading " + CloudSync.downloadedSize / 1024 + " / " + CloudSync.totalDownloadSize / 1024 + " KB";
				case COMPLETED:
					return "Content up to date";
				case UPDATE_ERROR:
					return "Content update failed (" + CloudSync.Error + ")";
				default:
					return "Checking for new content...";
				}
			}
		}

		/// <summary>
		/// Starts the sync of folders into dir from the server at url; null when no server is set.
		/// </summary>
		public static ContentUpdater create_downloader(string url, string dir, List<int> folders)
		{
			if (string.IsNullOrEmpty(url))
				return null;
			Azure.API.Endpoint = url;
			FileManager_StorageFolder store = new FileManager_StorageFolder(dir, false);
			store.shortname = ContentName;
			store.platforms = folders;
			CloudSync.Reset();
			CloudSync.log = new Common.Log(store, "cloudsync.log", true);
			CloudSync.StartDownload(store, new ZipManager_SharpZipLib(store));
			return new ContentUpdater();
		}

		/// <summary>
		/// Follows the sync by one frame.
		/// </summary>
		public void next()
		{
			if (update_state == COMPLETED || update_state == UPDATE_ERROR)
				return;
			if (CloudSync.Error != CloudSync.CloudSyncError.NoError)
				update_state = UPDATE_ERROR;
			else if (CloudSync.finished)
				update_state = COMPLETED;
			else if (CloudSync.downloading)
				update_state = DOWNLOADING;
		}
	}
}

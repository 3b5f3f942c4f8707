using System;
using System.IO;
using System.Threading.Tasks;

namespace JalraDex
{
	/// <summary>
	/// Reads for CloudSync, through its content FileManager.
	/// </summary>
	public static class Get
	{
		public static string targetPlatform = Environment.OSVersion.Platform.ToString();
		public static string localAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "/";
		// Set while a user image is fetched: its path split into folders, the file name last.
		public static string[] outputFilePath = new string[0];
		public static bool isUserImageBeingDownloaded;

		public static FileManager Content { get { return CloudSync.Content; } }
		public static bool isGoingn { get { return Content.isGoingn; } }
		public static string outputPath { get { return Common.File.outputPath; } }

		public static bool Exists(string path)
		{
			return Content.FileExists(path);
		}

		// A vlist already present in the content folder stands in for the remote one.
		public static bool IsMetaFile(string path)
		{
			return Exists(path);
		}

		public static Stream ReadStream(string path)
		{
			return Content.OpenStreamRead(path);
		}

		public static Stream BorrowStream(string path)
		{
			return ReadStream(path);
		}

		public static string GetString(string path)
		{
			using (var reader = new StreamReader(ReadStream(path)))
				return reader.ReadToEnd();
		}

		/// <summary>
		/// Fetches blob uri of the content's container into destination on a worker thread, then
		/// hands on_done the written file, or null on failure.
		/// </summary>
		public static void fileDownload(string uri, FileEntry entry, string destination, Action<string> on_done)
		{
			Task.Run(() => on_done(Azure.API.Download("client-" + Content.shortname, uri, destination, null) ? destination : null));
		}
	}
}

using System;
using System.IO;

namespace TallaLor
{
	/// <summary>
	/// Writes lines to the game's log file, the same file the start-up writes a crash into.
	/// </summary>
	internal static class FileLogger
	{
		static readonly object fileLock = new object();

		public static void Log(string line)
		{
			lock (fileLock)
			{
				Directory.CreateDirectory(FileManager.DocumentsPath);
				File.AppendAllText(FileManager.DocumentsPath + "log.txt", DateTime.Now.ToString("u") + " " + line + Environment.NewLine);
			}
		}
	}

	/// <summary>
	/// Trace output for the developer: written to the console.
	/// </summary>
	internal static class DebugLogger
	{
		public static void Log(object line)
		{
			Console.WriteLine(line);
		}
	}
}

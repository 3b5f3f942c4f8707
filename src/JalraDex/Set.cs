using System.IO;
using System.Text;
using System.Collections.Generic;

namespace JalraDex
{
	/// <summary>
	/// Writes for CloudSync, through its content FileManager and ZipManager.
	/// </summary>
	public static class Set
	{
		// Readable too, so a vlist just written can be parsed from the same stream.
		public static Stream WriteStream(string path)
		{
			Get.Content.CreateDirectory(Path.GetDirectoryName(path));
			return new FileStream(Get.Content.getWinPath(path), FileMode.Create, FileAccess.ReadWrite);
		}

		public static void SetString(Stream stream, string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			stream.Write(bytes, 0, bytes.Length);
		}

		public static void UnzipFile(string source, string destination)
		{
			CloudSync.ZipContent.extractFile(source, destination, new List<string>());
		}
	}
}

using System.IO;
using ICSharpCode.SharpZipLib.BZip2;

namespace TallaLor
{
	/// <summary>
	/// Writing and packing of save files: saves are packed with bzip2.
	/// </summary>
	internal static class Encryption
	{
		/// <summary>
		/// Writes the bytes as they are to the file, making its folder if missing.
		/// </summary>
		internal static void SaveFile(string path, byte[] data)
		{
			string dir = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(dir))
				Directory.CreateDirectory(dir);
			File.WriteAllBytes(path, data);
		}

		internal static byte[] bzip2_w_pack_v(byte[] data)
		{
			using (MemoryStream input = new MemoryStream(data))
			using (MemoryStream output = new MemoryStream())
			{
				BZip2.Compress(input, output, false, 9);
				return output.ToArray();
			}
		}

		internal static byte[] bzip2_w_unpack_v(byte[] data)
		{
			using (MemoryStream input = new MemoryStream(data))
			using (MemoryStream output = new MemoryStream())
			{
				BZip2.Decompress(input, output, false);
				return output.ToArray();
			}
		}
	}
}

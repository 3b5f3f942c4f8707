using System.IO;

namespace TallaLor
{
	/// <summary>
	/// Version marks of the binary save blocks: write_version puts the layout version in front of a
	/// block, under_version tells from the mark next in the stream whether that block is older.
	/// </summary>
	internal static class SaveVersion
	{
		/// <summary>
		/// The layout the code writes; the party stats block came with 4.5.8.
		/// </summary>
		internal const string version = "4.5.8";

		/// <summary>
		/// "a.b.c" as one comparable number.
		/// </summary>
		internal static int encode(string ver)
		{
			int code = 0;
			string[] parts = ver.Split('.');
			for (int i = 0; i < 3; i++)
			{
				int n = 0;
				if (i < parts.Length)
					int.TryParse(parts[i], out n);
				code = code * 1000 + n;
			}
			return code;
		}

		internal static void write_version(BinaryWriter b)
		{
			b.Write(encode(version));
		}

		/// <summary>
		/// Peeks at the version mark next in the stream, leaving it there for the block's reader;
		/// a block without a mark (the stream ends first) counts as older.
		/// </summary>
		internal static bool under_version(string ver, BinaryReader b)
		{
			Stream s = b.BaseStream;
			if (!s.CanSeek)
				return false;
			if (s.Length - s.Position < 4)
				return true;
			long position = s.Position;
			int mark = b.ReadInt32();
			s.Position = position;
			return mark < encode(ver);
		}
	}
}

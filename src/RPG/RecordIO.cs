using System;
using System.IO;

namespace RPG
{
	/// <summary>
	/// Arrays in the database records: an Int32 count (-1 for a null array), then the items.
	/// </summary>
	static class RecordIO
	{
		internal static void WriteArray<T>(BinaryWriter writer, T[] a, Action<T> item)
		{
			writer.Write(a == null ? -1 : a.Length);
			if (a != null)
				foreach (T t in a)
					item(t);
		}

		internal static T[] ReadArray<T>(BinaryReader reader, Func<BinaryReader, T> item)
		{
			int n = reader.ReadInt32();
			if (n < 0)
				return null;
			T[] a = new T[n];
			for (int i = 0; i < n; ++i)
				a[i] = item(reader);
			return a;
		}
	}
}

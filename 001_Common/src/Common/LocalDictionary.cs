using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Common
{
	public sealed class LocalDictionary : Dictionary<string, string[]>, IBinarizable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LocalDictionary()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LocalDictionary(BinaryReader p0)
		{
			binary_read(p0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter p0)
		{
			p0.Write(base.Count);
			foreach (KeyValuePair<string, string[]> keyValuePair in this)
			{
				p0.Write(keyValuePair.Key);
				keyValuePair.Value.binary_write(p0);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader p0)
		{
			Clear();
			int num = p0.ReadInt32();
			for (int i = 0; i < num; i++)
			{
				string key = p0.ReadString();
				int num2 = p0.ReadInt32();
				string[] value = new string[num2];
				for (int i2 = 0; i2 < num2; i2++)
				{
					value[i2] = p0.ReadString();
				}
				Add(key, value);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void TryGetInt(string key, int index, ref int result)
		{
			string[] array;
			if (TryGetValue(key, out array) && index < array.Length)
			{
				int.TryParse(array[index], out result);
			}
		}

		public static string Language_Code = "";

		/// <summary>
		/// The content folder of the .lcf dictionaries, the start of their paths.
		/// </summary>
		public static string path_character = "Data/";

		/// <summary>
		/// Keeps the language part of a culture name, e.g. "it-IT" gives "it".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Set_Language_Code(string culture)
		{
			Language_Code = culture.Split('-')[0];
		}
	}
}

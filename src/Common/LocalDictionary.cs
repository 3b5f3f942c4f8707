/*
 * Holds string keys mapped to string arrays and saves them in the count-then-items binary layout:
 * an Int32 entry count, then for each entry the key string and the array as a count followed by
 * its strings. binary_write hands the array to the string[] extension, while binary_read parses
 * the same bytes inline, so the two sides must change together.
 */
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
		public LocalDictionary(BinaryReader reader)
		{
			binary_read(reader);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter writer)
		{
			writer.Write(Count);
			foreach (KeyValuePair<string, string[]> keyValuePair in this)
			{
				writer.Write(keyValuePair.Key);
				keyValuePair.Value.binary_write(writer);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader reader)
		{
			// Clearing first makes a read replace the contents. A repeated key in the stream makes
			// Add throw ArgumentException.
			Clear();
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				string key = reader.ReadString();
				int length = reader.ReadInt32();
				string[] value = new string[length];
				for (int j = 0; j < length; j++)
				{
					value[j] = reader.ReadString();
				}
				Add(key, value);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void TryGetInt(string key, int index, ref int result)
		{
			string[] array;
			// result is left untouched when the key is missing or the index is past the array. A
			// present but unparsable string sets it to 0, because int.TryParse zeroes its out
			// value on failure: "7" gives 7 and "x" gives 0.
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
			// Only the text before the first '-' is kept, so "zh-Hans-CN" gives "zh", and a name
			// with no '-' stays whole.
			Language_Code = culture.Split('-')[0];
		}
	}
}

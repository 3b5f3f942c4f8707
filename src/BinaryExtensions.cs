/*
 * Serializes dictionaries, arrays and lists to a BinaryWriter in one layout: an Int32 count, then
 * each item in enumeration order, with dictionaries writing the key and then the value for each
 * entry. Primitive items use BinaryWriter's own Write overloads, and IBinarizable items write
 * themselves, so nested containers repeat the same count-then-items shape. The readers consume
 * that layout in the same order, so any difference in item type or order between writer and reader
 * shifts every later read in the stream.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public static class BinaryExtensions
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void binary_write(this Dictionary<int,bool> dictionary, BinaryWriter writer)
	{
		// The count comes first so a reader can size its loop, and entries follow in the
		// dictionary's enumeration order.
		writer.Write(dictionary.Count);
		foreach (var kvp in dictionary)
		{
			writer.Write(kvp.Key);
			writer.Write(kvp.Value);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void binary_write(this Dictionary<int,int> dictionary, BinaryWriter writer)
	{
		writer.Write(dictionary.Count);
		foreach (var kvp in dictionary)
		{
			writer.Write(kvp.Key);
			writer.Write(kvp.Value);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void binary_write(this Dictionary<string,int> dictionary, BinaryWriter writer)
	{
		writer.Write(dictionary.Count);
		foreach (var kvp in dictionary)
		{
			// BinaryWriter writes a string as a 7-bit encoded byte length followed by its UTF-8
			// bytes, so ReadString can recover strings of any length.
			writer.Write(kvp.Key);
			writer.Write(kvp.Value);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void binary_write(this Dictionary<int,string> dictionary, BinaryWriter writer)
	{
		writer.Write(dictionary.Count);
		foreach (var kvp in dictionary)
		{
			writer.Write(kvp.Key);
			// A null value makes BinaryWriter.Write(string) throw ArgumentNullException, and the
			// stream is left holding a partly written entry.
			writer.Write(kvp.Value);
		}
	}

	/// <summary>
	/// For a Dictionary&lt;int,bool&gt; the exact non-generic overload above is chosen; this
	/// generic form handles values whose type implements IBinarizable, each written by its own
	/// binary_write right after its Int32 key.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void binary_write<T>(this Dictionary<int,T> dictionary, BinaryWriter writer) where T : IBinarizable
	{
		writer.Write(dictionary.Count);
		foreach (var kvp in dictionary)
		{
			writer.Write(kvp.Key);
			kvp.Value.binary_write(writer);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void binary_write<T>(this Dictionary<T,bool> dictionary, BinaryWriter writer) where T : IBinarizable
	{
		writer.Write(dictionary.Count);
		foreach (var kvp in dictionary)
		{
			kvp.Key.binary_write(writer);
			writer.Write(kvp.Value);
		}
	}

	/// <summary>
	/// Rebuilds a dictionary from the count-then-entries layout by calling read_key and then
	/// read_value once per entry, so the two callbacks must consume exactly what the matching
	/// writer produced. A zero or negative count yields an empty SDictionary. A repeated key keeps
	/// its last value because the indexer overwrites: count 2 with keys 7, 7 and values true, false
	/// gives the single entry 7 → false.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static SDictionary<TKey,TValue> binary_read<TKey,TValue>(this BinaryReader reader, Func<TKey> read_key, Func<TValue> read_value)
	{
		var dictionary = new SDictionary<TKey,TValue>();
		for (int n = reader.ReadInt32(); n > 0; --n)
		{
			TKey key = read_key();
			dictionary[key] = read_value();
		}
		return dictionary;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void binary_write(this long[] array, BinaryWriter writer)
	{
		writer.Write(array.Length);
		foreach (var i in array)
		{
			writer.Write(i);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void binary_write(this int[] array, BinaryWriter writer)
	{
		writer.Write(array.Length);
		foreach (var i in array)
		{
			writer.Write(i);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void binary_write(this bool[] array, BinaryWriter writer)
	{
		writer.Write(array.Length);
		foreach (var i in array)
		{
			writer.Write(i);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void binary_write(this string[] array, BinaryWriter writer)
	{
		writer.Write(array.Length);
		foreach (var i in array)
		{
			writer.Write(i);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void binary_write<T>(this T[] array, BinaryWriter writer) where T : IBinarizable
	{
		writer.Write(array.Length);
		foreach (var i in array)
		{
			i.binary_write(writer);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void binary_write(this List<float> list, BinaryWriter writer)
	{
		writer.Write(list.Count);
		foreach (var i in list)
		{
			writer.Write(i);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void binary_write(this List<bool> list, BinaryWriter writer)
	{
		writer.Write(list.Count);
		foreach (var i in list)
		{
			writer.Write(i);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void binary_write(this List<int> list, BinaryWriter writer)
	{
		writer.Write(list.Count);
		foreach (var i in list)
		{
			writer.Write(i);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void binary_write(this List<string> list, BinaryWriter writer)
	{
		writer.Write(list.Count);
		foreach (var i in list)
		{
			writer.Write(i);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void binary_write<T>(this List<T> list, BinaryWriter writer) where T : IBinarizable
	{
		writer.Write(list.Count);
		foreach (var i in list)
		{
			i.binary_write(writer);
		}
	}

	// BinaryWriter.Write forms for the arrays and lists above: the same count-then-items layout.
	public static void Write(this BinaryWriter writer, int[] array) { array.binary_write(writer); }
	public static void Write(this BinaryWriter writer, long[] array) { array.binary_write(writer); }
	public static void Write(this BinaryWriter writer, bool[] array) { array.binary_write(writer); }
	public static void Write(this BinaryWriter writer, List<int> list) { list.binary_write(writer); }

	/// <summary>Reads an array written by binary_write(int[]).</summary>
	public static int[] ReadInt32Array(this BinaryReader reader)
	{
		// The array is sized from the stored count, so a negative count throws OverflowException
		// before any item is read.
		var array = new int[reader.ReadInt32()];
		for (int i = 0; i < array.Length; i++)
			array[i] = reader.ReadInt32();
		return array;
	}

	/// <summary>Reads an array written by binary_write(long[]).</summary>
	public static long[] ReadInt64Array(this BinaryReader reader)
	{
		var array = new long[reader.ReadInt32()];
		for (int i = 0; i < array.Length; i++)
			array[i] = reader.ReadInt64();
		return array;
	}

	/// <summary>
	/// Reads a list written by the binary_write of a list or array: a count, then each item
	/// (int, long, bool, float, string, or an IBinarizable that reads itself).
	/// </summary>
	public static List<T> ReadList<T>(this BinaryReader reader)
	{
		// A negative count throws ArgumentOutOfRangeException from the List capacity constructor,
		// and zero returns an empty list.
		int n = reader.ReadInt32();
		var list = new List<T>(n);
		for (int i = 0; i < n; i++)
		{
			object item;
			// The type test picks the BinaryReader call that matches what binary_write emitted for
			// that item type, so a List<float> written by the float overload reads back with
			// ReadSingle. Boxing through object lets one loop serve every type.
			if (typeof(T) == typeof(int)) item = reader.ReadInt32();
			else if (typeof(T) == typeof(long)) item = reader.ReadInt64();
			else if (typeof(T) == typeof(bool)) item = reader.ReadBoolean();
			else if (typeof(T) == typeof(float)) item = reader.ReadSingle();
			else if (typeof(T) == typeof(string)) item = reader.ReadString();
			else
			{
				// Any other T must implement IBinarizable and have a public parameterless
				// constructor, or CreateInstance or the cast throws. A new instance is created for
				// each item and fills itself from the reader.
				var b = (IBinarizable)Activator.CreateInstance(typeof(T));
				b.binary_read(reader);
				item = b;
			}
			list.Add((T)item);
		}
		return list;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void MyCopyTo(this Stream source, Stream destination)
	{
		// Copies from the source's current position to its end in 1024-byte chunks and stops when
		// Read returns 0. Neither stream is rewound, flushed or closed.
		var buffer = new byte[1024];
		int read;
		while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
		{
			destination.Write(buffer, 0, read);
		}
	}
}

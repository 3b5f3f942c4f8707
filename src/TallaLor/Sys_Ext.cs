namespace TallaLor
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	
	using Microsoft.Xna.Framework.Graphics;
	
	
	
	#region General Extension Methods
	public static class Ext_Binary
	{
		public static void Write<T>(this BinaryWriter writer, T[] array) where T : IBinarizable, new()
		{
		}
	}
    
	public static class Ext_Enumerable
	{
		/// <summary>
		/// Removes every entry whose value equals the type's default, such as 0 or null. Keys are
		/// collected first because the dictionary cannot change while it is being enumerated.
		/// </summary>
		public static void Compact<T1, T2>(this Dictionary<T1, T2> dictionary) where T2 : IEquatable<T2>
		{
			List<T1>				removal		= new List<T1>();
			T2						validate	= default(T2);
			
			foreach (KeyValuePair<T1, T2> pair in dictionary)
			{
				if (EqualityComparer<T2>.Default.Equals(pair.Value, validate)) removal.Add(pair.Key);
			}
			
			foreach (T1 key in removal)
			{
				dictionary.Remove(key);
			}
		}
		
		public static void unshift<T>(this List<T> list, T item)
		{
			// Adds the item to the front of the list, shifting the others up by one.
			list.Insert(0, item);
		}
		
		/// <summary>
		/// A copy of the sorted array with the value put in its place.
		/// </summary>
		public static int[] add_sorted(this int[] array, int value)
		{
			int[]					result		= new int[array.Length + 1];
			int						at			= Array.BinarySearch(array, value);
			if (at < 0) at = ~at;
			Array.Copy(array, 0, result, 0, at);
			result[at] = value;
			Array.Copy(array, at, result, at + 1, array.Length - at);
			return result;
		}
		
		/// <summary>
		/// Calls the action with each key and its value.
		/// </summary>
		public static void keysAndValuesDo<T1, T2>(this IDictionary<T1, T2> dictionary, Action<T1, T2> action)
		{
			foreach (KeyValuePair<T1, T2> pair in dictionary)
				action(pair.Key, pair.Value);
		}
		
		/// <summary>
		/// An element picked at random, or the type's default when there is none.
		/// </summary>
		public static T GetRandom<T>(this IList<T> list)
		{
			return list == null || list.Count == 0 ? default(T) : list[Globals.rangen.Next(list.Count)];
		}
	}
	#endregion
}

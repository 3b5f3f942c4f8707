using System;

namespace SsgLibrary
{
	public static class Ext_String
	{
		/// <summary>
		/// Writes the text as one line of the debug output.
		/// </summary>
		public static void print(this string text)
		{
			Console.WriteLine(text);
		}
	}
}

using System;

namespace TallaLor
{
	/// <summary>
	/// The elements a move can have, as the database names them, and the colour each is shown in.
	/// </summary>
	internal static class CharacterBaseMovePracticing
	{
		/// <summary>
		/// How many elements the database has.
		/// </summary>
		public static int ELE_ATTRIBUTES_NUMS_MAX
		{
			get { return Database.system_data.GetData().elements.Length; }
		}

		/// <summary>
		/// Colour of each element: an index into the text colours (Window_Base._text_color).
		/// </summary>
		public static int[] ELE_COLOURS
		{
			get {
				int[] colours = new int[ELE_ATTRIBUTES_NUMS_MAX];
				for (int i = 0; i < colours.Length; i++)
					colours[i] = i % Window_Base._text_color.Length;
				return colours;
			}
		}

		/// <summary>
		/// The element of that name, 0 when there is none.
		/// </summary>
		public static int getElementsFromString_Move(string name)
		{
			return Math.Max(0, Array.IndexOf(Database.system_data.GetData().elements, name));
		}
	}

	internal static class RGSS_Values
	{
		/// <summary>
		/// A text colour by its number (RGSS text_color).
		/// </summary>
		public static Microsoft.Xna.Framework.Color ColorDefToRGSScolor(int colour)
		{
			return Window_Base._text_color[colour];
		}
	}
}

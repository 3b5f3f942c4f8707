using System;
using Microsoft.Xna.Framework.Input;

namespace TallaLor
{
	/// <summary>
	/// The key bound to each of the 128 input slots, saved with the options.
	/// </summary>
	public static class Input
	{
		/// <summary>
		/// A key code as in XNA's Keys, all of which fit in a byte.
		/// </summary>
		public enum Key : byte { }

		static readonly Key[] buttons = new Key[128];

		/// <summary>
		/// A code that is no key is rejected.
		/// </summary>
		public static void set(byte slot, Key key)
		{
			if (!Enum.IsDefined(typeof(Keys), (int)key))
				throw new ArgumentOutOfRangeException("key");
			buttons[slot] = key;
		}

		public static Key Get_Button(byte slot)
		{
			return buttons[slot];
		}
	}
}

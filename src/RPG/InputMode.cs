/*
 * Input device flags; All is 0xFF >> (8 - 3) = 7, all three device bits.
 */
using System;

namespace RPG
{
	[Flags]
	public enum InputMode
	{
		None = 0,
		Gamepad = 1 << 0,
		Keyboard = 1 << 1,
		Touch = 1 << 2,
		All = 0xFF >> 8 - 3,
	}
}

/*
 * Byte flags for optional features; All is (1<<5)-1 = 31, every defined bit.
 */
using System;

namespace RPG
{
	[Flags]
	public enum Features : byte
	{
		None = 0,
		MenuBack = 1 << 0,
		FrameBufferScaling = 1 << 1,
		Lighting = 1 << 2,
		MaxiTiles = 1 << 3,
		FullScaleAnimations = 1 << 4,
		All = (1 << 5) - 1,
	}
}

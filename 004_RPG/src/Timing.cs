using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Runtime.CompilerServices;

namespace RPG
{
	/// <summary>
	/// A sound and flash cue keyed to a frame number; it is written only by its owner.
	/// </summary>
	public sealed class Timing
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Timing(BinaryReader x) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void binary_write(BinaryWriter x) {
		}

		public int frame;
		public SE SE;
		public int flash_scope;
		public MyColor flash_color;
		public int flash_duration;
	}
}

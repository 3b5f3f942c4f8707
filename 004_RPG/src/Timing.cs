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
			frame = x.ReadInt32();
			SE = new SE(x);
			flash_scope = x.ReadInt32();
			flash_color = new MyColor(x);
			flash_duration = x.ReadInt32();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void binary_write(BinaryWriter x) {
			x.Write(frame);
			if (SE != null) SE.binary_write(x); else AudioFile.WriteEmpty(x);
			x.Write(flash_scope);
			flash_color.binary_write(x);
			x.Write(flash_duration);
		}

		public int frame;
		public SE SE;
		public int flash_scope;
		public MyColor flash_color;
		public int flash_duration;
	}
}

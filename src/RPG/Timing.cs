/*
 * One timed point in an animation, holding a frame, a sound effect and flash settings. The sound
 * effect and colour read their own bytes from the same stream, between the integers.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Runtime.CompilerServices;

namespace RPG
{
	public sealed class Timing
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Timing(BinaryReader reader) {
			frame = reader.ReadInt32();
			SE = new SE(reader);
			flash_scope = reader.ReadInt32();
			flash_color = new MyColor(reader);
			flash_duration = reader.ReadInt32();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void binary_write(BinaryWriter writer) {
			writer.Write(frame);
			// A null SE is written as the default empty sound. The three values the reader expects
			// are therefore always there, and a round trip turns null into an empty SE.
			if (SE != null) SE.binary_write(writer); else AudioFile.WriteEmpty(writer);
			writer.Write(flash_scope);
			flash_color.binary_write(writer);
			writer.Write(flash_duration);
		}

		public int frame;
		public SE SE;
		public int flash_scope;
		public MyColor flash_color;
		public int flash_duration;
	}
}

/*
 * Holds one animation record and copies it to and from a binary stream. binary_read and
 * binary_write go through the fields in the same order, so the two methods must be changed
 * together, or older data will be read into the wrong fields. A null name is written as an empty
 * string, so after a write and a read it comes back as "", not null.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Runtime.CompilerServices;

namespace RPG
{
	public sealed class Animation : IBinarizable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Animation() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Animation(BinaryReader reader) {
			binary_read(reader);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader reader) {
			id = reader.ReadInt32();
			name = reader.ReadString();
			animation1_name = reader.ReadString();
			animation1_hue = reader.ReadInt32();
			animation2_name = reader.ReadString();
			animation2_hue = reader.ReadInt32();
			position = reader.ReadInt32();
			frame_max = reader.ReadInt32();
			// Each Frame and Timing is built straight from the reader. Their constructors
			// therefore take the bytes that come next, in the order written by Frame.binary_write
			// and Timing.binary_write.
			frames = RecordIO.ReadArray(reader, r => new Frame(r));
			timings = RecordIO.ReadArray(reader, r => new Timing(r));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter writer) {
			writer.Write(id);
			writer.Write(name ?? "");
			writer.Write(animation1_name ?? "");
			writer.Write(animation1_hue);
			writer.Write(animation2_name ?? "");
			writer.Write(animation2_hue);
			writer.Write(position);
			writer.Write(frame_max);
			// Each element writes itself with the same writer, so the stream keeps the layout that
			// binary_read expects.
			RecordIO.WriteArray(writer, frames, v => v.binary_write(writer));
			RecordIO.WriteArray(writer, timings, v => v.binary_write(writer));
		}

		public int id;
		public string name;
		public string animation1_name;
		public int animation1_hue;
		public string animation2_name;
		public int animation2_hue;
		public int position;
		public int frame_max;
		public Frame[] frames;
		public Timing[] timings;
	}
}

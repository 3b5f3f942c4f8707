using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Runtime.CompilerServices;

namespace RPG
{
	/// <summary>
	/// A two-sheet animation. Each sheet has its own name and hue, and the sequence is made of
	/// frames plus timed sound and flash cues.
	/// </summary>
	public sealed class Animation : IBinarizable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Animation() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Animation(BinaryReader x) {
			binary_read(x);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader x) {
			id = x.ReadInt32();
			name = x.ReadString();
			animation1_name = x.ReadString();
			animation1_hue = x.ReadInt32();
			animation2_name = x.ReadString();
			animation2_hue = x.ReadInt32();
			position = x.ReadInt32();
			frame_max = x.ReadInt32();
			frames = RecordIO.ReadArray(x, r => new Frame(r));
			timings = RecordIO.ReadArray(x, r => new Timing(r));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter x) {
			x.Write(id);
			x.Write(name ?? "");
			x.Write(animation1_name ?? "");
			x.Write(animation1_hue);
			x.Write(animation2_name ?? "");
			x.Write(animation2_hue);
			x.Write(position);
			x.Write(frame_max);
			RecordIO.WriteArray(x, frames, v => v.binary_write(x));
			RecordIO.WriteArray(x, timings, v => v.binary_write(x));
		}

		public int id;
		public string name;
		public string animation1_name;
		public int animation1_hue;
		public string animation2_name;
		public int animation2_hue;
		public int position;
		/// <summary>
		/// frame_max is stored separately from the frames array, so the two can disagree.
		/// </summary>
		public int frame_max;
		public Frame[] frames;
		public Timing[] timings;
	}
}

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
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader x) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter x) {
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

/*
 * A frame of an animation: a cell count and a Table of cell data, written in the same order they
 * are read.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Runtime.CompilerServices;

namespace RPG
{
	public sealed class Frame
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Frame(BinaryReader reader) {
			cell_max = reader.ReadInt32();
			cell_data = new Table(reader);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void binary_write(BinaryWriter writer) {
			writer.Write(cell_max);
			// cell_data must not be null, or writing the frame throws.
			cell_data.binary_write(writer);
		}

		public int cell_max;

		public Table cell_data;
	}
}

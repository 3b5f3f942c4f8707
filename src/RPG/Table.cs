/*
 * Provides flat three-dimensional number grids, ShortTable with 16-bit cells and Table with 32-bit
 * cells, plus MyTone, a signed red, green, blue and gray adjustment. Both grids keep their three
 * sizes and one flat data array and index it as x + sizex * (y + sizey * z). Each serializes as
 * three int32 sizes followed by every cell in array order. MyTone serializes four floats and
 * splits its colour channels into an added and a subtracted Color through toColors.
 */
using Microsoft.Xna.Framework;
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace RPG
{
	[Serializable()]
	public sealed class ShortTable : IBinarizable
	{
		public int sizex;
		public int sizey;
		public int sizez;
		public short[] data;

		[MethodImpl( MethodImplOptions.NoInlining )]
		public ShortTable()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public ShortTable(int x) : this(x, 1, 1)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public ShortTable(int x, int y) : this(x, y, 1)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public ShortTable(int x, int y, int z)
		{
			sizex = x;
			sizey = y;
			sizez = z;
			// One cell for each x, y, z combination, all zero at first; a size of zero gives an
			// empty table.
			data = new short[x * y * z];
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public ShortTable(BinaryReader reader)
		{
			binary_read(reader);
		}

		/// <summary>
		/// Cell (x, y, ab); x runs fastest in data.
		/// </summary>
		public short this[int x, int y, int z]
		{
			// Example with sizex 20 and sizey 15: cell (3, 2, 1) is data[3 + 20 * (2 + 15 * 1)] =
			// data[343]. Only the flat index is bounds-checked, so an x at or past sizex reaches
			// into the next row.
			[MethodImpl( MethodImplOptions.NoInlining )] get { return data[x + sizex * (y + sizey * z)]; }
			[MethodImpl( MethodImplOptions.NoInlining )] set { data[x + sizex * (y + sizey * z)] = value; }
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter writer)
		{
			writer.Write(sizex);
			writer.Write(sizey);
			writer.Write(sizez);
			// Writes sizex * sizey * sizez cells from data; data must hold at least that many, or
			// indexing throws.
			for (int i = 0; i < sizex * sizey * sizez; ++i)
				writer.Write(data[i]);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader reader)
		{
			sizex = reader.ReadInt32();
			sizey = reader.ReadInt32();
			sizez = reader.ReadInt32();
			// The array is sized from the three sizes just read, so data.Length matches the number
			// of shorts that follow.
			data = new short[sizex * sizey * sizez];
			for (int i = 0; i < data.Length; ++i)
				data[i] = reader.ReadInt16();
		}
	}


	/// <summary>
	/// Same layout and record as ShortTable but with int32 cells.
	/// </summary>
	public sealed class Table : IBinarizable
	{
		public int sizex;
		public int sizey;
		public int sizez;
		public int[] data;

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Table()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Table(int x) : this(x, 1)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Table(int x, int y)
		{
			sizex = x;
			sizey = y;
			// The two-size constructor fixes sizez at 1, so z must be 0 when indexing.
			sizez = 1;
			data = new int[x * y];
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Table(Table other)
		{
			sizex = other.sizex;
			sizey = other.sizey;
			sizez = other.sizez;
			// Array.Clone gives a separate int array, so later writes to either table do not
			// affect the other.
			data = (int[])other.data.Clone();
		}

		public int this[int x, int y, int z]
		{
			[MethodImpl( MethodImplOptions.NoInlining )] get { return data[x + sizex * (y + sizey * z)]; }
			[MethodImpl( MethodImplOptions.NoInlining )] set { data[x + sizex * (y + sizey * z)] = value; }
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter writer)
		{
			writer.Write(sizex);
			writer.Write(sizey);
			writer.Write(sizez);
			// Cells are written as int32 in flat order after the three sizes, as binary_read
			// expects.
			for (int i = 0; i < sizex * sizey * sizez; ++i)
				writer.Write(data[i]);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Table(BinaryReader reader)
		{
			binary_read(reader);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader reader)
		{
			sizex = reader.ReadInt32();
			sizey = reader.ReadInt32();
			sizez = reader.ReadInt32();
			// The array is sized from the sizes just read; then one int32 is read for each cell.
			data = new int[sizex * sizey * sizez];
			for (int i = 0; i < data.Length; ++i)
				data[i] = reader.ReadInt32();
		}
	}



	[Serializable()]
	public sealed class MyTone : IBinarizable
	{
		public float red;
		public float green;
		public float blue;
		/// <summary>
		/// gray is serialized with the colours but is not used by toColors.
		/// </summary>
		public float gray;

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter writer)
		{
			// Channel order red, green, blue, gray must match binary_read.
			writer.Write(red);
			writer.Write(green);
			writer.Write(blue);
			writer.Write(gray);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public MyTone()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public MyTone(float red, float green, float blue, float gray)
		{
			this.red = red;
			this.green = green;
			this.blue = blue;
			this.gray = gray;
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public MyTone(BinaryReader reader)
		{
			binary_read(reader);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader reader)
		{
			red = reader.ReadSingle();
			green = reader.ReadSingle();
			blue = reader.ReadSingle();
			gray = reader.ReadSingle();
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void copy(MyTone other)
		{
		}

		public bool isDefault{ [MethodImpl( MethodImplOptions.NoInlining )] get; }


		[MethodImpl( MethodImplOptions.NoInlining )]
		public void toColors(out Color plus, out Color minus)
		{
			// Positive channels brighten (added), negative ones darken (subtracted).
			plus = new Color((int)Math.Max(red, 0), (int)Math.Max(green, 0), (int)Math.Max(blue, 0));
			// Example: red -68 gives plus.R 0 and minus.R 68; red 12.7 is truncated to 12. The XNA
			// Color constructor clamps each int to 0 to 255, so values past 255 come out as 255.
			minus = new Color((int)Math.Max(-red, 0), (int)Math.Max(-green, 0), (int)Math.Max(-blue, 0));
		}
	}
}

using Microsoft.Xna.Framework;
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace RPG
{
	/// <summary>
	/// Same layout as Table but with short cells. A value above 32767 or below -32768 cannot be
	/// stored in it.
	/// </summary>
	[Serializable()]
	public sealed class ShortTable : IBinarizable
	{
		/// <summary>
		/// There are three size fields, so the cell count is sizex*sizey*sizez. For example,
		/// 20x15x3 gives 900 cells.
		/// </summary>
		public int sizex;
		public int sizey;
		public int sizez;
		/// <summary>
		/// Its length must equal sizex*sizey*sizez for indexed access to stay in bounds.
		/// </summary>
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
		public ShortTable(int x, int y, int ab)
		{
			sizex = x;
			sizey = y;
			sizez = ab;
			data = new short[x * y * ab];
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public ShortTable(BinaryReader x)
		{
			binary_read(x);
		}

		/// <summary>
		/// Cell (x, y, ab); x runs fastest in data.
		/// </summary>
		public short this[int x, int y, int ab]
		{
			[MethodImpl( MethodImplOptions.NoInlining )] get { return data[x + sizex * (y + sizey * ab)]; }
			[MethodImpl( MethodImplOptions.NoInlining )] set { data[x + sizex * (y + sizey * ab)] = value; }
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter x)
		{
			x.Write(sizex);
			x.Write(sizey);
			x.Write(sizez);
			for (int i = 0; i < sizex * sizey * sizez; ++i)
				x.Write(data[i]);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader x)
		{
			sizex = x.ReadInt32();
			sizey = x.ReadInt32();
			sizez = x.ReadInt32();
			data = new short[sizex * sizey * sizez];
			for (int i = 0; i < data.Length; ++i)
				data[i] = x.ReadInt16();
		}
	}


	/// <summary>
	/// This is the int-cell counterpart of ShortTable. It is not marked Serializable, unlike
	/// ShortTable.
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
			sizez = 1;
			data = new int[x * y];
		}

		/// <summary>
		/// The copy constructor takes another Table. The result is a separate object from the
		/// source.
		/// </summary>
		[MethodImpl( MethodImplOptions.NoInlining )]
		public Table(Table x)
		{
			sizex = x.sizex;
			sizey = x.sizey;
			sizez = x.sizez;
			data = (int[])x.data.Clone();
		}

		public int this[int x, int y, int ab]
		{
			[MethodImpl( MethodImplOptions.NoInlining )] get { return data[x + sizex * (y + sizey * ab)]; }
			[MethodImpl( MethodImplOptions.NoInlining )] set { data[x + sizex * (y + sizey * ab)] = value; }
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter x)
		{
			x.Write(sizex);
			x.Write(sizey);
			x.Write(sizez);
			for (int i = 0; i < sizex * sizey * sizez; ++i)
				x.Write(data[i]);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Table(BinaryReader x)
		{
			binary_read(x);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader x)
		{
			sizex = x.ReadInt32();
			sizey = x.ReadInt32();
			sizez = x.ReadInt32();
			data = new int[sizex * sizey * sizez];
			for (int i = 0; i < data.Length; ++i)
				data[i] = x.ReadInt32();
		}
	}



	[Serializable()]
	public sealed class MyTone : IBinarizable
	{
		public float red;
		public float green;
		public float blue;
		/// <summary>
		/// The fourth channel is gray, not alpha as in MyColor. Do not treat the two types as
		/// interchangeable.
		/// </summary>
		public float gray;

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter x)
		{
			x.Write(red);
			x.Write(green);
			x.Write(blue);
			x.Write(gray);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public MyTone()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public MyTone(float x, float y, float ab, float ac)
		{
			red = x;
			green = y;
			blue = ab;
			gray = ac;
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public MyTone(BinaryReader x)
		{
			binary_read(x);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader x)
		{
			red = x.ReadSingle();
			green = x.ReadSingle();
			blue = x.ReadSingle();
			gray = x.ReadSingle();
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void copy(MyTone x)
		{
		}

		public bool isDefault{ [MethodImpl( MethodImplOptions.NoInlining )] get; }


		/// <summary>
		/// The result is returned as two out Colors, so callers get both values from one call.
		/// </summary>
		[MethodImpl( MethodImplOptions.NoInlining )]
		public void toColors(out Color x, out Color y)
		{
			// Positive channels brighten (added), negative ones darken (subtracted).
			x = new Color((int)Math.Max(red, 0), (int)Math.Max(green, 0), (int)Math.Max(blue, 0));
			y = new Color((int)Math.Max(-red, 0), (int)Math.Max(-green, 0), (int)Math.Max(-blue, 0));
		}
	}
}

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
		public ShortTable(int x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public ShortTable(int x, int y)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public ShortTable(int x, int y, int ab)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public ShortTable(BinaryReader x)
		{
		}

		/// <summary>
		/// The indexer has only a setter. There is no way to read a cell through this indexer.
		/// </summary>
		public short this[int x, int y, int ab] { [MethodImpl( MethodImplOptions.NoInlining )] set { } }

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader x)
		{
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
		public Table(int x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Table(int x, int y)
		{
		}

		/// <summary>
		/// The copy constructor takes another Table. The result is a separate object from the
		/// source.
		/// </summary>
		[MethodImpl( MethodImplOptions.NoInlining )]
		public Table(Table x)
		{
		}

		public int this[int x, int y, int ab] { [MethodImpl( MethodImplOptions.NoInlining )] set { } }

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Table(BinaryReader x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader x)
		{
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
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public MyTone()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public MyTone(float x, float y, float ab, float ac)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public MyTone(BinaryReader x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader x)
		{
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
		}
	}
}

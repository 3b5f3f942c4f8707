/*
 * Holds a map event position and a condition, stored as a fixed 10-byte record that binary_read
 * must consume in exactly the order binary_write produces it.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace RPG
{
	public sealed class Secret : IBinarizable
	{
		public int mapid;
		public int evid;
		public int x, y;
		public int pag;

		public int condition_type;
		public int condition_id;
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter writer)
		{
			writer.Write((Int16)mapid);
			writer.Write((Int16)evid);
			// One-byte casts wrap values above 255, so x 300 is written and read back as 44.
			writer.Write((Byte)x);
			writer.Write((Byte)y);
			writer.Write((Byte)pag);

			writer.Write((Byte)condition_type);
			writer.Write((Int16)condition_id);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader reader)
		{
			// Ids are written as Int16, so an id of 40000 returns as -25536.
			mapid = reader.ReadInt16();
			evid  = reader.ReadInt16();
			x = reader.ReadByte();
			y = reader.ReadByte();
			pag = reader.ReadByte();
			
			condition_type = reader.ReadByte();
			condition_id = reader.ReadInt16();
		}
	}
}

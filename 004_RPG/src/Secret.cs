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
		public void binary_write(BinaryWriter ab)
		{
			ab.Write((Int16)mapid);
			ab.Write((Int16)evid);
			ab.Write((Byte)x);
			ab.Write((Byte)y);
			ab.Write((Byte)pag);

			ab.Write((Byte)condition_type);
			ab.Write((Int16)condition_id);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader ab)
		{
			mapid = ab.ReadInt16();
			evid  = ab.ReadInt16();
			x = ab.ReadByte();
			y = ab.ReadByte();
			pag = ab.ReadByte();
			
			condition_type = ab.ReadByte();
			condition_id = ab.ReadInt16();
		}
	}
}

/*
 * Holds one name string and stores it as a length-prefixed string, so reads must mirror writes.
 */
using System.IO;
using System.Runtime.CompilerServices;

namespace RPG
{
	public sealed class BattleGraphics : IBinarizable
	{
		public string name;	// enemy bitmap
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter writer)
		{
			// BinaryWriter.Write(string) throws on null, so name must be set first.
			writer.Write(name);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader reader)
		{
			name = reader.ReadString();
		}
	}
}

using System.IO;
using System.Runtime.CompilerServices;

namespace RPG
{
	public sealed class BattleGraphics : IBinarizable
	{
		/// <summary>
		/// Written with BinaryWriter's length-prefixed string format.
		/// </summary>
		public string name;	// enemy bitmap
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter x)
		{
			x.Write(name);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader x)
		{
			name = x.ReadString();
		}
	}
}

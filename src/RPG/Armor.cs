/*
 * An Equip with no fields of its own, so it uses Equip's serialization unchanged.
 */
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	public sealed class Armor : Equip, IBinarizable
	{

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Armor() {
		}
	}
}

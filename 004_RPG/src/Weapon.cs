using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	/// <summary>
	/// Extends the Equip record with animation and ranged-bullet data. The overrides are sealed, so
	/// this layout is final.
	/// </summary>
	public sealed class Weapon : Equip, IBinarizable
	{

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Weapon() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void binary_write(BinaryWriter x) {
			base.binary_write(x);
			x.Write(animation_id);
			x.Write(ranged_bullet_icon);
			x.Write(animation_effect ?? "");
			x.Write(left_handed);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void binary_read(BinaryReader x) {
			base.binary_read(x);
			animation_id = x.ReadInt32();
			ranged_bullet_icon = x.ReadInt32();
			animation_effect = x.ReadString();
			left_handed = x.ReadBoolean();
		}

		public int animation_id;

		public int ranged_bullet_icon;

		public string animation_effect;

		/// <summary>
		/// Held in the left hand, so the battler's graphic is mirrored.
		/// </summary>
		public bool left_handed;
	}
}

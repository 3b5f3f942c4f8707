/*
 * Adds an animation id, a bullet icon, an effect name and a left-hand flag after Equip's fields.
 * binary_read and binary_write handle these four in the same order, after the base call.
 */
using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	public sealed class Weapon : Equip, IBinarizable
	{

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Weapon() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void binary_write(BinaryWriter writer) {
			base.binary_write(writer);
			writer.Write(animation_id);
			writer.Write(ranged_bullet_icon);
			writer.Write(animation_effect ?? "");
			writer.Write(left_handed);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void binary_read(BinaryReader reader) {
			// The BaseItem and Equip fields are read first, so the stream layout follows the class
			// chain.
			base.binary_read(reader);
			animation_id = reader.ReadInt32();
			ranged_bullet_icon = reader.ReadInt32();
			animation_effect = reader.ReadString();
			left_handed = reader.ReadBoolean();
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

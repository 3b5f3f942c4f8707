using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	/// <summary>
	/// A character class with allowed weapon and armor ids, per-element and per-state ranks, and
	/// learnable skills.
	/// </summary>
	public sealed class Class : IBinarizable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Class() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Class(BinaryReader x) {
			binary_read(x);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader x) {
			id = x.ReadInt32();
			name = x.ReadString();
			position = x.ReadInt32();
			weapon_set = RecordIO.ReadArray(x, r => r.ReadInt32());
			armor_set = RecordIO.ReadArray(x, r => r.ReadInt32());
			element_ranks = new Table(x);
			state_ranks = new Table(x);
			learnings = RecordIO.ReadArray(x, r => new Learning(r));
			skill_name_valid = x.ReadBoolean();
			skill_name = x.ReadString();
			exp = RecordIO.ReadArray(x, r => r.ReadInt32());
			tags = RecordIO.ReadArray(x, r => r.ReadString());
			character_name = x.ReadString();
			character_index = x.ReadInt32();
			face_name = x.ReadString();
			face_index = x.ReadInt32();
			costumes = RecordIO.ReadArray(x, r => r.ReadString()) ?? new string[0];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter x) {
			x.Write(id);
			x.Write(name ?? "");
			x.Write(position);
			RecordIO.WriteArray(x, weapon_set, e => x.Write(e));
			RecordIO.WriteArray(x, armor_set, e => x.Write(e));
			element_ranks.binary_write(x);
			state_ranks.binary_write(x);
			RecordIO.WriteArray(x, learnings, e => e.binary_write(x));
			x.Write(skill_name_valid);
			x.Write(skill_name ?? "");
			RecordIO.WriteArray(x, exp, e => x.Write(e));
			RecordIO.WriteArray(x, tags, e => x.Write(e ?? ""));
			x.Write(character_name ?? "");
			x.Write(character_index);
			x.Write(face_name ?? "");
			x.Write(face_index);
			RecordIO.WriteArray(x, costumes, e => x.Write(e ?? ""));
		}

		/// <summary>
		/// Graphic and face of an actor in this class.
		/// </summary>
		public string character_name;

		public int character_index;

		public string face_name;

		public int face_index;

		public int id;

		public string name;

		public int position;

		public int[] weapon_set;

		public int[] armor_set;

		public Table element_ranks;

		public Table state_ranks;

		public Learning[] learnings;

		/// <summary>
		/// A flag stored alongside skill_name.
		/// </summary>
		public bool skill_name_valid;

		public string skill_name;

		/// <summary>
		/// The experience each class level asks for, from level 0 on.
		/// </summary>
		public int[] exp;

		public string[] tags;

		/// <summary>
		/// Character sheets of the costumes that an actor of the class can wear: costume n (from 1)
		/// is costumes[n - 1].
		/// </summary>
		public string[] costumes = new string[0];
	}
}

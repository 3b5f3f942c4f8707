using System.IO;
using System.Runtime.CompilerServices;

namespace RPG
{
	/// <summary>
	/// A battle state record. The fields are public, so any reordering must be matched in both
	/// binary_read and binary_write.
	/// </summary>
	public sealed class State : IBinarizable
	{
		public int id;
		public string name;
		public int icon_index;
		public int restriction;
		public int priority;
		/// <summary>
		/// Kept as a separate string from name, and both are stored.
		/// </summary>
		public string loc_name;
		/// <summary>
		/// An int array, so its length must be written before its items for a reader to size it.
		/// </summary>
		public int[] parameters;
		public int parameter_change;
		public bool nonresistance;
		public bool offset_by_opposite;
		public bool slip_damage;
		public bool reduce_hit_ratio;
		public bool battle_only;
		public bool release_by_damage;
		public int hold_turn;
		public int auto_release_prob;
		public string message1;
		public string message2;
		public string message3;
		public string message4;
		public int[] element_set;
		public int[] state_set;
		public string note;
		/// <summary>
		/// There are four slip-damage fields, a ratio and a fixed amount for each of HP and MP.
		/// They are independent of one another.
		/// </summary>
		public int slip_damage_ratio;
		public int slip_damage_fixed;
		public int slip_damage_ratio_mp;
		public int slip_damage_fixed_mp;
		public int particle_id;
		public int particle_generator_id;
		/// <summary>
		/// A state that stays until it is removed: it has no turn count and never wears off by
		/// chance or by damage.
		/// </summary>
		public bool passive_state
		{
			get { return hold_turn == 0 && auto_release_prob == 0 && !release_by_damage; }
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public State()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public State(BinaryReader x)
		{
			binary_read(x);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader x)
		{
			id = x.ReadInt32();
			name = x.ReadString();
			icon_index = x.ReadInt32();
			restriction = x.ReadInt32();
			priority = x.ReadInt32();
			loc_name = x.ReadString();
			parameters = RecordIO.ReadArray(x, r => r.ReadInt32());
			parameter_change = x.ReadInt32();
			nonresistance = x.ReadBoolean();
			offset_by_opposite = x.ReadBoolean();
			slip_damage = x.ReadBoolean();
			reduce_hit_ratio = x.ReadBoolean();
			battle_only = x.ReadBoolean();
			release_by_damage = x.ReadBoolean();
			hold_turn = x.ReadInt32();
			auto_release_prob = x.ReadInt32();
			message1 = x.ReadString();
			message2 = x.ReadString();
			message3 = x.ReadString();
			message4 = x.ReadString();
			element_set = RecordIO.ReadArray(x, r => r.ReadInt32());
			state_set = RecordIO.ReadArray(x, r => r.ReadInt32());
			note = x.ReadString();
			slip_damage_ratio = x.ReadInt32();
			slip_damage_fixed = x.ReadInt32();
			slip_damage_ratio_mp = x.ReadInt32();
			slip_damage_fixed_mp = x.ReadInt32();
			particle_id = x.ReadInt32();
			particle_generator_id = x.ReadInt32();
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter x)
		{
			x.Write(id);
			x.Write(name ?? "");
			x.Write(icon_index);
			x.Write(restriction);
			x.Write(priority);
			x.Write(loc_name ?? "");
			RecordIO.WriteArray(x, parameters, e => x.Write(e));
			x.Write(parameter_change);
			x.Write(nonresistance);
			x.Write(offset_by_opposite);
			x.Write(slip_damage);
			x.Write(reduce_hit_ratio);
			x.Write(battle_only);
			x.Write(release_by_damage);
			x.Write(hold_turn);
			x.Write(auto_release_prob);
			x.Write(message1 ?? "");
			x.Write(message2 ?? "");
			x.Write(message3 ?? "");
			x.Write(message4 ?? "");
			RecordIO.WriteArray(x, element_set, e => x.Write(e));
			RecordIO.WriteArray(x, state_set, e => x.Write(e));
			x.Write(note ?? "");
			x.Write(slip_damage_ratio);
			x.Write(slip_damage_fixed);
			x.Write(slip_damage_ratio_mp);
			x.Write(slip_damage_fixed_mp);
			x.Write(particle_id);
			x.Write(particle_generator_id);
		}



	} // cls
} // ns

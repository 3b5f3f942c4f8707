/*
 * Holds one battle state record, with its name, icon, restriction and priority, parameter changes,
 * release rules, messages, element and state sets, slip damage values and particle ids, and writes
 * or reads it as a fixed binary record. binary_write and binary_read walk the fields in the same
 * order, so a change to one must be made in the other. Null strings are written as "", and the int
 * arrays go through RecordIO. passive_state is worked out from the three release fields, not
 * stored.
 */
using System.IO;
using System.Runtime.CompilerServices;

namespace RPG
{
	public sealed class State : IBinarizable
	{
		public int id;
		public string name;
		public int icon_index;
		public int restriction;
		public int priority;
		public string loc_name;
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
			// Example: hold_turn 0, auto_release_prob 0 and release_by_damage false give true;
			// hold_turn 3 or auto_release_prob 50 gives false.
			get { return hold_turn == 0 && auto_release_prob == 0 && !release_by_damage; }
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public State()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public State(BinaryReader reader)
		{
			// Delegates so the field order lives only in binary_read.
			binary_read(reader);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader reader)
		{
			id = reader.ReadInt32();
			name = reader.ReadString();
			icon_index = reader.ReadInt32();
			restriction = reader.ReadInt32();
			priority = reader.ReadInt32();
			loc_name = reader.ReadString();
			// The three int arrays, parameters, element_set and state_set, each go through
			// RecordIO at the same places as in binary_write.
			parameters = RecordIO.ReadArray(reader, r => r.ReadInt32());
			parameter_change = reader.ReadInt32();
			nonresistance = reader.ReadBoolean();
			offset_by_opposite = reader.ReadBoolean();
			slip_damage = reader.ReadBoolean();
			reduce_hit_ratio = reader.ReadBoolean();
			battle_only = reader.ReadBoolean();
			release_by_damage = reader.ReadBoolean();
			hold_turn = reader.ReadInt32();
			auto_release_prob = reader.ReadInt32();
			message1 = reader.ReadString();
			message2 = reader.ReadString();
			message3 = reader.ReadString();
			message4 = reader.ReadString();
			element_set = RecordIO.ReadArray(reader, r => r.ReadInt32());
			state_set = RecordIO.ReadArray(reader, r => r.ReadInt32());
			note = reader.ReadString();
			slip_damage_ratio = reader.ReadInt32();
			slip_damage_fixed = reader.ReadInt32();
			slip_damage_ratio_mp = reader.ReadInt32();
			slip_damage_fixed_mp = reader.ReadInt32();
			particle_id = reader.ReadInt32();
			particle_generator_id = reader.ReadInt32();
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter writer)
		{
			writer.Write(id);
			// Each string field, name, loc_name, the four messages and note, is written as "" when
			// null, so a round trip turns null into "".
			writer.Write(name ?? "");
			writer.Write(icon_index);
			writer.Write(restriction);
			writer.Write(priority);
			writer.Write(loc_name ?? "");
			RecordIO.WriteArray(writer, parameters, e => writer.Write(e));
			writer.Write(parameter_change);
			writer.Write(nonresistance);
			writer.Write(offset_by_opposite);
			writer.Write(slip_damage);
			writer.Write(reduce_hit_ratio);
			writer.Write(battle_only);
			writer.Write(release_by_damage);
			writer.Write(hold_turn);
			writer.Write(auto_release_prob);
			writer.Write(message1 ?? "");
			writer.Write(message2 ?? "");
			writer.Write(message3 ?? "");
			writer.Write(message4 ?? "");
			RecordIO.WriteArray(writer, element_set, e => writer.Write(e));
			RecordIO.WriteArray(writer, state_set, e => writer.Write(e));
			writer.Write(note ?? "");
			// The four slip damage values come after note, ratio and then fixed, for HP and then
			// MP, as read at the end of binary_read.
			writer.Write(slip_damage_ratio);
			writer.Write(slip_damage_fixed);
			writer.Write(slip_damage_ratio_mp);
			writer.Write(slip_damage_fixed_mp);
			writer.Write(particle_id);
			writer.Write(particle_generator_id);
		}



	} // cls
} // ns

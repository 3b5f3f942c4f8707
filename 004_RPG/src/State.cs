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

		[MethodImpl( MethodImplOptions.NoInlining )]
		public State()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public State(BinaryReader x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter x)
		{
		}



	} // cls
} // ns

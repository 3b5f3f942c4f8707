/*
 * Keeps the game's integer variables in a map from index to value, reads an unset index as 0, and
 * saves or loads the whole map as binary. The named properties sit on the same map: game_version,
 * extra_follower and the four save-point setters write fixed keys. passages_index keeps its own
 * field, and the rest read 0 or drop what they are given.
 */
using RPG;
using System.Runtime.CompilerServices;

namespace TallaLor {
	/// <summary>
	/// Memorizza le variabili di game temporanee
	/// </summary>
	public sealed class Game_Variables {
		/// <summary>
		/// Writing to an index already in the map replaces its value; an unset variable reads as 0.
		/// </summary>
		public SDictionary<int, int> data = new SDictionary<int, int>();
		public int this[int i] {
			get {
				int v;
				// TryGetValue leaves v at 0 when the index is missing, so reading never creates an
				// entry.
				data.TryGetValue(i, out v);
				return v;
			}
			set {
				data[i] = value;
			}
		}

		#region Save/Load
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void binary_write(System.IO.BinaryWriter f) {
			data.binary_write(f);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void binary_read(System.IO.BinaryReader f) {
			// Loading replaces the whole map with a new one, reading keys and values as Int32.
			data = f.binary_read(() => f.ReadInt32(), () => f.ReadInt32());
		}
		#endregion
		public int party_leader {
			set {
			}
		}

		internal int battleback_id {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return 0;
			}
		}

		/// <summary>
		/// Certi punti diversi hanno diverse decine e centinaia, nelle variabili in se non l'ho storato mai
		/// </summary>
		internal int total_secrets {
			get {
				return 0;
			}
		}

		int _passages_index;
		internal int passages_index {
			get {
				return _passages_index;
			}
			set {
				_passages_index = value;
			}
		}

		internal int expected_level_for_battles {
			set {
			}
		}

		internal int episode_number { [MethodImpl(MethodImplOptions.NoInlining)] get { return 0; } }

		internal int game_version {
			set {
				data[85] = value;
			}
		}

		internal int difficulty {
			set {
			}
		}

		public int extra_follower {
			set {
				data[59] = value;
			}
		}

		internal int party_leader_class {
			set {
			}
		}

		internal int save_x {
			// The save point's x, y, map id and direction go to keys 96, 97, 98 and 99.
			set {
				data[96] = value;
			}
		}

		internal int save_y {
			set {
				data[97] = value;
			}
		}

		internal int save_map_id {
			set {
				data[98] = value;
			}
		}

		internal int save_dir {
			set {
				data[99] = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void fix_save_point_data_pre_2486() {
		}
		
		#region storing rest point data
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void store_save_point() {
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void restore_save_point() {
		}
		#endregion
		#region Transient data
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void set_friend_battle() {
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void set_normal_battle() {
		}
		#endregion
	}
}

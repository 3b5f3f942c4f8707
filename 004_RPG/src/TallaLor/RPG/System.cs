using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace TallaLor.RPG
{
	public sealed partial class System : IBinarizable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public System() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public System(BinaryReader x) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader x) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter x) {
		}

		public string game_title;

		public int version_id;

		public int[] party_members;

		public string[] elements;

		public string[] switches;

		public string[] variables;

		public ShortTable[] passages;

		/// <summary>
		/// Boat, ship and airship share one Vehicle shape, each with its own start map and
		/// position.
		/// </summary>
		public Vehicle boat;

		public Vehicle ship;

		public Vehicle airship;

		public global::RPG.BGM title_bgm;

		public global::RPG.BGM battle_bgm;

		public global::RPG.ME battle_end_me;

		public global::RPG.ME gameover_me;

		/// <summary>
		/// A flat list of sound cues stored with the rest of the system record.
		/// </summary>
		public global::RPG.AudioFile[] sounds;

		public TestBattler[] test_battlers;

		public int test_troop_id;

		public int start_map_id;

		public int start_x;

		public int start_y;

		/// <summary>
		/// Interface wording is kept as one nested record, read and written together with the
		/// system data.
		/// </summary>
		public Terms terms;

		public string battler_name;

		public int battler_hue;

		public int edit_map_id;

		/// <summary>
		/// Serialized only through System: binary_write is internal, while reading goes through the
		/// BinaryReader constructor.
		/// </summary>
		public sealed class Vehicle
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public Vehicle(BinaryReader x) {
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public Vehicle() {
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void binary_write(BinaryWriter x) {
			}

			public string character_name;

			public int character_index;

			public global::RPG.BGM bgm;

			public int start_map_id;

			public int start_x;

			public int start_y;
		}

		/// <summary>
		/// Serialized like Vehicle, with the constructor reading and an internal binary_write.
		/// </summary>
		public sealed class Terms
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public Terms(BinaryReader x) {
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public Terms() {
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void binary_write(BinaryWriter x) {
			}

			public string level;

			public string level_a;

			public string hp;

			public string hp_a;

			public string mp;

			public string mp_a;

			public string atk;

			public string def;

			public string spi;

			public string agi;

			public string weapon;

			public string armor1;

			public string armor2;

			public string armor3;

			public string armor4;

			public string weapon1;

			public string weapon2;

			public string attack;

			public string skill;

			public string guard;

			public string item;

			public string equip;

			public string status;

			public string save;

			public string game_end;

			public string fight;

			public string escape;

			public string new_game;

			/// <summary>
			/// The @ prefix is needed because continue is a C# keyword.
			/// </summary>
			public string @continue;

			public string shutdown;

			public string to_title;

			public string cancel;

			public string gold;
		}
	}
}

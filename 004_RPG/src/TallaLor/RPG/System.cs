using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	public sealed partial class System : IBinarizable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public System() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public System(BinaryReader x) {
			binary_read(x);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader x) {
			game_title = x.ReadString();
			version_id = x.ReadInt32();
			party_members = RecordIO.ReadArray(x, r => r.ReadInt32());
			elements = RecordIO.ReadArray(x, r => r.ReadString());
			switches = RecordIO.ReadArray(x, r => r.ReadString());
			variables = RecordIO.ReadArray(x, r => r.ReadString());
			passages = RecordIO.ReadArray(x, r => new ShortTable(r));
			boat = new Vehicle(x);
			ship = new Vehicle(x);
			airship = new Vehicle(x);
			title_bgm = new BGM(x);
			battle_bgm = new BGM(x);
			battle_end_me = new ME(x);
			gameover_me = new ME(x);
			sounds = RecordIO.ReadArray(x, r => new AudioFile(r));
			test_battlers = RecordIO.ReadArray(x, r => new TestBattler(r));
			test_troop_id = x.ReadInt32();
			start_map_id = x.ReadInt32();
			start_x = x.ReadInt32();
			start_y = x.ReadInt32();
			terms = new Terms(x);
			battler_name = x.ReadString();
			battler_hue = x.ReadInt32();
			edit_map_id = x.ReadInt32();
			tileset_names = RecordIO.ReadArray(x, r => RecordIO.ReadArray(r, q => q.ReadString()));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter x) {
			x.Write(game_title ?? "");
			x.Write(version_id);
			RecordIO.WriteArray(x, party_members, x.Write);
			RecordIO.WriteArray(x, elements, v => x.Write(v ?? ""));
			RecordIO.WriteArray(x, switches, v => x.Write(v ?? ""));
			RecordIO.WriteArray(x, variables, v => x.Write(v ?? ""));
			RecordIO.WriteArray(x, passages, v => v.binary_write(x));
			boat.binary_write(x);
			ship.binary_write(x);
			airship.binary_write(x);
			foreach (AudioFile a in new AudioFile[] { title_bgm, battle_bgm, battle_end_me, gameover_me })
				if (a != null) a.binary_write(x); else AudioFile.WriteEmpty(x);
			RecordIO.WriteArray(x, sounds, v => v.binary_write(x));
			RecordIO.WriteArray(x, test_battlers, v => v.binary_write(x));
			x.Write(test_troop_id);
			x.Write(start_map_id);
			x.Write(start_x);
			x.Write(start_y);
			terms.binary_write(x);
			x.Write(battler_name ?? "");
			x.Write(battler_hue);
			x.Write(edit_map_id);
			RecordIO.WriteArray(x, tileset_names, v => RecordIO.WriteArray(x, v, n => x.Write(n ?? "")));
		}

		public string game_title;

		public int version_id;

		public int[] party_members;

		public string[] elements;

		public string[] switches;

		public string[] variables;

		public ShortTable[] passages;

		/// <summary>
		/// The sheet names of each tileset (Graphics/Tilesets), A1 to A5 then B to E, beside its
		/// passages table; an empty name for a sheet the tileset lacks.
		/// </summary>
		public string[][] tileset_names;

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

		/// <summary>
		/// A party member for battle tests: the actor, its level and equipment.
		/// </summary>
		public sealed class TestBattler
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public TestBattler(BinaryReader x) {
				actor_id = x.ReadInt32();
				level = x.ReadInt32();
				weapon_id = x.ReadInt32();
				armor1_id = x.ReadInt32();
				armor2_id = x.ReadInt32();
				armor3_id = x.ReadInt32();
				armor4_id = x.ReadInt32();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void binary_write(BinaryWriter x) {
				foreach (int v in new[] { actor_id, level, weapon_id, armor1_id, armor2_id, armor3_id, armor4_id })
					x.Write(v);
			}

			public int actor_id, level, weapon_id, armor1_id, armor2_id, armor3_id, armor4_id;
		}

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
				character_name = x.ReadString();
				character_index = x.ReadInt32();
				bgm = new BGM(x);
				start_map_id = x.ReadInt32();
				start_x = x.ReadInt32();
				start_y = x.ReadInt32();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public Vehicle() {
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void binary_write(BinaryWriter x) {
				x.Write(character_name ?? "");
				x.Write(character_index);
				if (bgm != null) bgm.binary_write(x); else AudioFile.WriteEmpty(x);
				x.Write(start_map_id);
				x.Write(start_x);
				x.Write(start_y);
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
				level = x.ReadString(); level_a = x.ReadString(); hp = x.ReadString(); hp_a = x.ReadString();
				mp = x.ReadString(); mp_a = x.ReadString(); atk = x.ReadString(); def = x.ReadString();
				spi = x.ReadString(); agi = x.ReadString(); weapon = x.ReadString(); armor1 = x.ReadString();
				armor2 = x.ReadString(); armor3 = x.ReadString(); armor4 = x.ReadString(); weapon1 = x.ReadString();
				weapon2 = x.ReadString(); attack = x.ReadString(); skill = x.ReadString(); guard = x.ReadString();
				item = x.ReadString(); equip = x.ReadString(); status = x.ReadString(); save = x.ReadString();
				game_end = x.ReadString(); fight = x.ReadString(); escape = x.ReadString(); new_game = x.ReadString();
				@continue = x.ReadString(); shutdown = x.ReadString(); to_title = x.ReadString(); cancel = x.ReadString();
				gold = x.ReadString();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public Terms() {
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void binary_write(BinaryWriter x) {
				foreach (string s in new[] { level, level_a, hp, hp_a, mp, mp_a, atk, def,
					spi, agi, weapon, armor1, armor2, armor3, armor4, weapon1,
					weapon2, attack, skill, guard, item, equip, status, save,
					game_end, fight, escape, new_game, @continue, shutdown, to_title, cancel, gold })
					x.Write(s ?? "");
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

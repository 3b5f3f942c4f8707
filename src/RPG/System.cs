/*
 * Holds the game-wide system record and moves it to and from a binary stream that has no field
 * tags, so binary_read and binary_write must visit the fields in exactly the same order and with
 * the same types. The nested TestBattler, Vehicle and Terms records follow the same pattern: they
 * read in a BinaryReader constructor and write through an internal binary_write that only this
 * record calls. On writing, null strings become empty strings and a null audio cue becomes a
 * default empty cue, so the reader always finds every value it expects.
 */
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
		public System(BinaryReader reader) {
			// The reader constructor fills every field at once, so the stream must be positioned
			// at the start of a system record.
			binary_read(reader);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader reader) {
			game_title = reader.ReadString();
			version_id = reader.ReadInt32();
			// Arrays go through RecordIO.ReadArray with a per-element reader, and the matching
			// WriteArray call below must write each element with the same type.
			party_members = RecordIO.ReadArray(reader, r => r.ReadInt32());
			elements = RecordIO.ReadArray(reader, r => r.ReadString());
			switches = RecordIO.ReadArray(reader, r => r.ReadString());
			variables = RecordIO.ReadArray(reader, r => r.ReadString());
			passages = RecordIO.ReadArray(reader, r => new ShortTable(r));
			// Each vehicle reads its own cue in the middle of its data, so one vehicle spans a
			// string, an Int32, a name-volume-pitch triple and three more Int32 values.
			boat = new Vehicle(reader);
			ship = new Vehicle(reader);
			airship = new Vehicle(reader);
			// The four cues are read in the fixed order title music, battle music, battle-end
			// effect, game-over effect, which is the order the write loop uses.
			title_bgm = new BGM(reader);
			battle_bgm = new BGM(reader);
			battle_end_me = new ME(reader);
			gameover_me = new ME(reader);
			// These cues are built as plain AudioFile, so playing one goes through AudioFile.play
			// and its sound-effect call.
			sounds = RecordIO.ReadArray(reader, r => new AudioFile(r));
			test_battlers = RecordIO.ReadArray(reader, r => new TestBattler(r));
			test_troop_id = reader.ReadInt32();
			start_map_id = reader.ReadInt32();
			start_x = reader.ReadInt32();
			start_y = reader.ReadInt32();
			terms = new Terms(reader);
			battler_name = reader.ReadString();
			battler_hue = reader.ReadInt32();
			edit_map_id = reader.ReadInt32();
			// This is an array of arrays: each inner string array is itself read through
			// ReadArray, so the write side nests WriteArray the same way.
			tileset_names = RecordIO.ReadArray(reader, r => RecordIO.ReadArray(r, q => q.ReadString()));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter writer) {
			writer.Write(game_title ?? "");
			writer.Write(version_id);
			// The method group binds to BinaryWriter.Write(int) because party_members is an int
			// array.
			RecordIO.WriteArray(writer, party_members, writer.Write);
			RecordIO.WriteArray(writer, elements, v => writer.Write(v ?? ""));
			RecordIO.WriteArray(writer, switches, v => writer.Write(v ?? ""));
			RecordIO.WriteArray(writer, variables, v => writer.Write(v ?? ""));
			RecordIO.WriteArray(writer, passages, v => v.binary_write(writer));
			boat.binary_write(writer);
			ship.binary_write(writer);
			airship.binary_write(writer);
			// A null cue is still written as an empty cue so the reader's three values stay in
			// place. For example, a null battle_bgm writes an empty name with volume 100 and pitch
			// 100, which reads back as a BGM whose play stops the music.
			foreach (AudioFile a in new AudioFile[] { title_bgm, battle_bgm, battle_end_me, gameover_me })
				if (a != null) a.binary_write(writer); else AudioFile.WriteEmpty(writer);
			RecordIO.WriteArray(writer, sounds, v => v.binary_write(writer));
			RecordIO.WriteArray(writer, test_battlers, v => v.binary_write(writer));
			writer.Write(test_troop_id);
			writer.Write(start_map_id);
			writer.Write(start_x);
			writer.Write(start_y);
			terms.binary_write(writer);
			writer.Write(battler_name ?? "");
			writer.Write(battler_hue);
			writer.Write(edit_map_id);
			// Null inner names are written as empty strings, which matches the string reader used
			// on load.
			RecordIO.WriteArray(writer, tileset_names, v => RecordIO.WriteArray(writer, v, n => writer.Write(n ?? "")));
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
			public TestBattler(BinaryReader reader) {
				actor_id = reader.ReadInt32();
				level = reader.ReadInt32();
				weapon_id = reader.ReadInt32();
				armor1_id = reader.ReadInt32();
				armor2_id = reader.ReadInt32();
				armor3_id = reader.ReadInt32();
				armor4_id = reader.ReadInt32();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void binary_write(BinaryWriter writer) {
				// The seven Int32 values are written in the constructor's read order, and
				// reordering this array changes the file layout.
				foreach (int v in new[] { actor_id, level, weapon_id, armor1_id, armor2_id, armor3_id, armor4_id })
					writer.Write(v);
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
			public Vehicle(BinaryReader reader) {
				character_name = reader.ReadString();
				character_index = reader.ReadInt32();
				bgm = new BGM(reader);
				start_map_id = reader.ReadInt32();
				start_x = reader.ReadInt32();
				start_y = reader.ReadInt32();
			}

			/// <summary>
			/// Leaves every field at its default, yet binary_write still emits a full record with
			/// an empty name and an empty cue.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public Vehicle() {
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void binary_write(BinaryWriter writer) {
				writer.Write(character_name ?? "");
				writer.Write(character_index);
				// A null bgm becomes an empty cue so the Vehicle constructor can still read its
				// triple before the start map and position.
				if (bgm != null) bgm.binary_write(writer); else AudioFile.WriteEmpty(writer);
				writer.Write(start_map_id);
				writer.Write(start_x);
				writer.Write(start_y);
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
			public Terms(BinaryReader reader) {
				// Reads 33 strings in a fixed order, which the list in binary_write repeats entry
				// for entry.
				level = reader.ReadString(); level_a = reader.ReadString(); hp = reader.ReadString(); hp_a = reader.ReadString();
				mp = reader.ReadString(); mp_a = reader.ReadString(); atk = reader.ReadString(); def = reader.ReadString();
				spi = reader.ReadString(); agi = reader.ReadString(); weapon = reader.ReadString(); armor1 = reader.ReadString();
				armor2 = reader.ReadString(); armor3 = reader.ReadString(); armor4 = reader.ReadString(); weapon1 = reader.ReadString();
				weapon2 = reader.ReadString(); attack = reader.ReadString(); skill = reader.ReadString(); guard = reader.ReadString();
				item = reader.ReadString(); equip = reader.ReadString(); status = reader.ReadString(); save = reader.ReadString();
				game_end = reader.ReadString(); fight = reader.ReadString(); escape = reader.ReadString(); new_game = reader.ReadString();
				@continue = reader.ReadString(); shutdown = reader.ReadString(); to_title = reader.ReadString(); cancel = reader.ReadString();
				gold = reader.ReadString();
			}

			/// <summary>
			/// With no data every term stays null, and binary_write then stores 33 empty strings.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public Terms() {
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void binary_write(BinaryWriter writer) {
				// A new term has to be added at the same position here and in the reading
				// constructor.
				foreach (string s in new[] { level, level_a, hp, hp_a, mp, mp_a, atk, def,
					spi, agi, weapon, armor1, armor2, armor3, armor4, weapon1,
					weapon2, attack, skill, guard, item, equip, status, save,
					game_end, fight, escape, new_game, @continue, shutdown, to_title, cancel, gold })
					writer.Write(s ?? "");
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

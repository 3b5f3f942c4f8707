/*
 * Reads the whole game database in one pass, the first time any table's GetData is called, and
 * keeps each table in a shared static holder. Every Data<T> holder calls the same load, so asking
 * for one table fills all of them. The records come off a single BinaryReader in a fixed order, so
 * each read relies on the one before it having used up exactly its own bytes. Most record lists
 * become id-keyed tables through by_id, while the EXP table, races and key item fields go into
 * static arrays on the RPG types.
 */
using System.IO;
using RPG;

namespace TallaLor
{
	/// <summary>
	/// The game database, read from Paths.data on first use: the system record, then the common events,
	/// maps, actors, enemies, troops and states, each an Int32 count and the records, kept by their ids,
	/// then the letters that tell apart enemies of the same name, then the skills, classes, items,
	/// weapons and armours, then the EXP table, the races and the key item fields.
	/// </summary>
	public static class Database
	{
		/// <summary>
		/// Holder of one table; value stays at its default until load has filled it.
		/// </summary>
		public sealed class Data<T>
		{
			internal T value;

			public T GetData()
			{
				// Loads every table, not only this one; once the load has succeeded, later calls
				// return at once.
				load();
				return value;
			}
		}

		public static readonly Data<RPG.System> system_data = new Data<RPG.System>();
		public static readonly Data<SDictionary<int, CommonEvent>> common_events_data = new Data<SDictionary<int, CommonEvent>>();
		internal static readonly Data<SDictionary<int, Map>> maps_data = new Data<SDictionary<int, Map>>();
		public static readonly Data<SDictionary<int, RPG.Actor>> actors_data = new Data<SDictionary<int, RPG.Actor>>();
		public static readonly Data<SDictionary<int, RPG.Enemy>> enemies_data = new Data<SDictionary<int, RPG.Enemy>>();
		public static readonly Data<SDictionary<int, RPG.Troop>> troops_data = new Data<SDictionary<int, RPG.Troop>>();
		public static readonly Data<SDictionary<int, RPG.State>> states_data = new Data<SDictionary<int, RPG.State>>();
		public static readonly Data<string[]> enemy_letters_data = new Data<string[]>();
		public static readonly Data<SDictionary<int, RPG.Skill>> skills_data = new Data<SDictionary<int, RPG.Skill>>();
		public static readonly Data<SDictionary<int, RPG.Class>> classes_data = new Data<SDictionary<int, RPG.Class>>();
		public static readonly Data<SDictionary<int, RPG.Item>> items_data = new Data<SDictionary<int, RPG.Item>>();
		public static readonly Data<SDictionary<int, RPG.Weapon>> weapons_data = new Data<SDictionary<int, RPG.Weapon>>();
		public static readonly Data<SDictionary<int, RPG.Armor>> armors_data = new Data<SDictionary<int, RPG.Armor>>();
		static bool loaded;

		static void load()
		{
			if (loaded)
				return;
			// The reads below must follow the order the data file was written in; moving one line
			// shifts every later read.
			using (BinaryReader r = new BinaryReader(FileTools.Content.OpenStreamRead(Paths.data))) {
				system_data.value = new RPG.System(r);
				// Handed to the sound manager at once, so system sounds play from this record.
				SoundManager.system_sound_data = system_data.value.sounds;
				common_events_data.value = by_id(RecordIO.ReadArray(r, x => new CommonEvent(x)), e => e.id);
				maps_data.value = by_id(RecordIO.ReadArray(r, x => new Map(x)), m => m.map_id);
				actors_data.value = by_id(RecordIO.ReadArray(r, x => new RPG.Actor(x)), a => a.id);
				enemies_data.value = by_id(RecordIO.ReadArray(r, x => { var e = new RPG.Enemy(); e.binary_read(x); return e; }), e => e.id);
				troops_data.value = by_id(RecordIO.ReadArray(r, x => new RPG.Troop(x)), t => t.id);
				states_data.value = by_id(RecordIO.ReadArray(r, x => new RPG.State(x)), st => st.id);
				enemy_letters_data.value = RecordIO.ReadArray(r, x => x.ReadString());
				skills_data.value = by_id(RecordIO.ReadArray(r, x => { var s = new RPG.Skill(); s.binary_read(x); return s; }), s => s.id);
				classes_data.value = by_id(RecordIO.ReadArray(r, x => new RPG.Class(x)), c => c.id);
				items_data.value = by_id(RecordIO.ReadArray(r, x => { var i = new RPG.Item(); i.binary_read(x); return i; }), i => i.id);
				weapons_data.value = by_id(RecordIO.ReadArray(r, x => { var w = new RPG.Weapon(); w.binary_read(x); return w; }), w => w.id);
				armors_data.value = by_id(RecordIO.ReadArray(r, x => { var a = new RPG.Armor(); a.binary_read(x); return a; }), a => a.id);
				// A null array read becomes an empty one, so later code finds no entries instead
				// of null.
				RPG.Rest.exp_table = RecordIO.ReadArray(r, x => x.ReadInt32()) ?? new int[0];
				RPG.Race[] races = RecordIO.ReadArray(r, x => new RPG.Race(x)) ?? new RPG.Race[0];
				// Races are stored at their own id: with ids 0, 2 and 5 the array gets length 6,
				// and slots 1, 3 and 4 stay null.
				int race_count = 0;
				foreach (RPG.Race race in races)
					race_count = System.Math.Max(race_count, race.id + 1);
				RPG.Race.data = new RPG.Race[race_count];
				foreach (RPG.Race race in races)
					RPG.Race.data[race.id] = race;
				// Key item ids count from 1, so key item 1 goes to slot 0.
				foreach (RPG.__Field__ field in RecordIO.ReadArray(r, x => new RPG.__Field__(x)) ?? new RPG.__Field__[0])
					RPG.__Field__.data[field.key_item_id - 1] = field;
			}
			// Set only after the whole read has succeeded; if reading throws, the next GetData
			// starts the load again.
			loaded = true;
		}

		/// <summary>
		/// Builds the table by putting each record under the key that id gives it, in the order the
		/// records were read.
		/// </summary>
		static SDictionary<int, T> by_id<T>(T[] records, System.Func<T, int> id)
		{
			var table = new SDictionary<int, T>();
			foreach (T record in records)
				table[id(record)] = record;
			return table;
		}

		public static string GetMapParallaxName(int map_id)
		{
			return maps_data.GetData()[map_id].parallax_name;
		}
	}
}

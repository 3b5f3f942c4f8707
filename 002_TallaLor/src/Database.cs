using System.IO;
using RPG;

namespace TallaLor
{
	/// <summary>
	/// The game database, read from Paths.data on first use: the system record, then the common events,
	/// maps, actors, enemies, troops and states, each an Int32 count and the records, kept by their ids,
	/// then the letters that tell apart enemies of the same name.
	/// </summary>
	public static class Database
	{
		public sealed class Data<T>
		{
			internal T value;

			public T GetData()
			{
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
		static bool loaded;

		static void load()
		{
			if (loaded)
				return;
			using (BinaryReader r = new BinaryReader(FileTools.Content.OpenStreamRead(Paths.data))) {
				system_data.value = new RPG.System(r);
				common_events_data.value = by_id(RecordIO.ReadArray(r, x => new CommonEvent(x)), e => e.id);
				maps_data.value = by_id(RecordIO.ReadArray(r, x => new Map(x)), m => m.map_id);
				actors_data.value = by_id(RecordIO.ReadArray(r, x => new RPG.Actor(x)), a => a.id);
				enemies_data.value = by_id(RecordIO.ReadArray(r, x => { var e = new RPG.Enemy(); e.binary_read(x); return e; }), e => e.id);
				troops_data.value = by_id(RecordIO.ReadArray(r, x => new RPG.Troop(x)), t => t.id);
				states_data.value = by_id(RecordIO.ReadArray(r, x => new RPG.State(x)), st => st.id);
				enemy_letters_data.value = RecordIO.ReadArray(r, x => x.ReadString());
			}
			loaded = true;
		}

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

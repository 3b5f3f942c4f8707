using System.IO;
using System.Runtime.CompilerServices;

namespace RPG
{
	/// <summary>
	/// A race that actors belong to: the skills it gives (one for each of its slots) where a key item
	/// with its tag opens a field.
	/// </summary>
	public sealed class Race : IBinarizable
	{
		/// <summary>
		/// The races by id (null where no race has the id); read with the database.
		/// </summary>
		public static Race[] data = new Race[0];

		public int id;

		public string name;

		/// <summary>
		/// Whether the race's skills can be had in the game at all.
		/// </summary>
		public bool valid_here;

		/// <summary>
		/// Tag of the fields that the race's key items open.
		/// </summary>
		public string key_item_tag;

		public int slot;

		public int[] skill_set;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Race() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Race(BinaryReader reader) {
			binary_read(reader);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader reader) {
			id = reader.ReadInt32();
			name = reader.ReadString();
			valid_here = reader.ReadBoolean();
			key_item_tag = reader.ReadString();
			slot = reader.ReadInt32();
			skill_set = RecordIO.ReadArray(reader, r => r.ReadInt32());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter writer) {
			writer.Write(id);
			writer.Write(name ?? "");
			writer.Write(valid_here);
			writer.Write(key_item_tag ?? "");
			writer.Write(slot);
			RecordIO.WriteArray(writer, skill_set, e => writer.Write(e));
		}
	}

	/// <summary>
	/// A field that a key item opens: the map it lies on and its tags.
	/// </summary>
	public sealed class __Field__ : IBinarizable
	{
		/// <summary>
		/// The fields by the id of the key item that opens them, less one; read with the database.
		/// </summary>
		public static readonly global::System.Collections.Generic.Dictionary<int, __Field__> data = new global::System.Collections.Generic.Dictionary<int, __Field__>();

		public int key_item_id;

		public int map_id;

		public string[] tags;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public __Field__() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public __Field__(BinaryReader reader) {
			binary_read(reader);
		}

		/// <summary>
		/// Whether the field has the tag.
		/// </summary>
		public bool this[string tag] {
			get { return tags != null && global::System.Array.IndexOf(tags, tag) >= 0; }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader reader) {
			key_item_id = reader.ReadInt32();
			map_id = reader.ReadInt32();
			tags = RecordIO.ReadArray(reader, r => r.ReadString());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter writer) {
			writer.Write(key_item_id);
			writer.Write(map_id);
			RecordIO.WriteArray(writer, tags, e => writer.Write(e ?? ""));
		}
	}

	/// <summary>
	/// A key item: its kind tells what it does when held in an equipment slot.
	/// </summary>
	public sealed class KeyItem : BaseItem
	{
		public enum KeyItemKind
		{
			None = 0,
			/// <summary>
			/// Lets the holder leave a place; the maps it works on are in its note.
			/// </summary>
			Escape = 1,
		}

		public KeyItemKind key_item;

		/// <summary>
		/// The numbers of the note line that starts with the name, e.g. "escape 3 5" gives 3 and 5.
		/// </summary>
		public global::System.Collections.Generic.List<int> feature(string name) {
			var values = new global::System.Collections.Generic.List<int>();
			if (note == null)
				return values;
			foreach (string line in note.Split('\n')) {
				string[] words = line.Trim().Split(' ');
				if (words[0] != name)
					continue;
				for (int i = 1; i < words.Length; i++) {
					int v;
					if (int.TryParse(words[i], out v))
						values.Add(v);
				}
			}
			return values;
		}
	}
}

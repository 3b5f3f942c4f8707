/*
 * Keeps actors in an array indexed by actor id and creates each one from the database the first
 * time its id is asked for. Slots for ids never requested stay null. The save format records each
 * slot with a presence flag, so those gaps survive a round trip. The static levelup_choice table
 * and the purchase check sit beside the array and share no state with it.
 */
namespace TallaLor
{
	using System;
	using System.IO;
	
	using System.Xml.XPath;
	using System.Xml.Serialization;
	
	
	
	/// <summary>
	/// Это массив, содержащий экземпляры актеров. Это происходит внутри класса GameActors.
	/// </summary>
	public sealed class Game_Actors : IBinarizable
	{
		/// <summary>
		/// Indexed by actor id, not by party position. It may hold null gaps and grows only through
		/// the indexer or binary_read.
		/// </summary>
		public	Game_Actor[] 				data;
		
		/// <summary>
		/// Three-level table of seven groups; each group is a list of entries, and each entry is a
		/// list of one to three ints. The first two groups are identical. The other five have five
		/// entries each, and each of those starts with a lone 0.
		/// </summary>
		internal static int[][][]			levelup_choice	=
		new int[][][]{
		new int[][]{ new int[]{ 0 }, new int[]{ 11 }, new int[]{ 8 }, new int[]{ 8, 13 }, new int[]{ 12 }, new int[]{ 12 }, new int[]{ 21, 24 }, new int[]{ 21 }, new int[]{ 20 }, new int[]{ 14 }, new int[]{ 9 }, new int[]{ 14 }, new int[]{ 10, 17, 18 }, new int[]{ 11 }, new int[]{ 17 }, new int[]{ 17 }, new int[]{ 10, 16 }, new int[]{ 10, 16 }, new int[]{ 21 }, new int[]{ 13 }, new int[]{ 16, 21 }, new int[]{ 16, 18 }, new int[]{ 15, 16 }, new int[]{ 19 }, new int[]{ 24 }, new int[]{ 9, 17, 19 }, new int[]{ 19 }, new int[]{ 16, 20 }, new int[]{ 21 }, new int[]{ 19 }, new int[]{ 24 }, new int[]{ 21 }, new int[]{ 20 }, new int[]{ 8, 10 }, new int[]{ 67, 98 }, new int[]{ 59, 90 }, new int[]{ 59, 90 }, new int[]{ 58, 89 }, new int[]{ 58, 89 }, new int[]{ 65, 96 }, new int[]{ 65, 96 }, new int[]{ 62, 93 }, new int[]{ 13 }, new int[]{ 22 }, new int[]{ 15 }, new int[]{ 19 }, new int[]{ 26 }, new int[]{ 23 }, new int[]{ 19 }, new int[]{ 60, 91 }, new int[]{ 61, 92 }, new int[]{ 68, 99 }, new int[]{ 56, 87 }, new int[]{ 10, 16 }, new int[]{ 23 }, new int[]{ 23 }, new int[]{ 24 }, new int[]{ 66, 97 }, new int[]{ 15, 24, 90 }, new int[]{ 59, 90 }, new int[]{ 57, 88 }, new int[]{ 19, 90 }, new int[]{ 12, 16 }, new int[]{ 18, 21 }, new int[]{ 19 }, new int[]{ 58, 89 }, new int[]{ 53, 84 }, new int[]{ 19 }, new int[]{ 0 }, new int[]{ 63, 94 }, new int[]{ 22 }, new int[]{ 22 }, new int[]{ 55, 86 }, new int[]{ 64, 95 }, new int[]{ 62, 93 }, new int[]{ 62, 93 }, new int[]{ 60, 91 }, new int[]{ 55, 86 }, new int[]{ 58, 89 }, new int[]{ 65, 96 }, new int[]{ 56, 87 }, new int[]{ 62, 93 }, new int[]{ 62, 93 }, new int[]{ 55, 86 }, new int[]{ 19, 90 }, new int[]{ 18 }, new int[]{ 60, 91 }, new int[]{ 62, 93 }, new int[]{ 59, 57, 87 }, new int[]{ 19 }, new int[]{ 54, 85 }, new int[]{ 56, 87 }, new int[]{ 19 }, new int[]{ 19 }, new int[]{ 62, 93 }, new int[]{ 65, 96 }, new int[]{ 59, 90 } },
		new int[][]{ new int[]{ 0 }, new int[]{ 11 }, new int[]{ 8 }, new int[]{ 8, 13 }, new int[]{ 12 }, new int[]{ 12 }, new int[]{ 21, 24 }, new int[]{ 21 }, new int[]{ 20 }, new int[]{ 14 }, new int[]{ 9 }, new int[]{ 14 }, new int[]{ 10, 17, 18 }, new int[]{ 11 }, new int[]{ 17 }, new int[]{ 17 }, new int[]{ 10, 16 }, new int[]{ 10, 16 }, new int[]{ 21 }, new int[]{ 13 }, new int[]{ 16, 21 }, new int[]{ 16, 18 }, new int[]{ 15, 16 }, new int[]{ 19 }, new int[]{ 24 }, new int[]{ 9, 17, 19 }, new int[]{ 19 }, new int[]{ 16, 20 }, new int[]{ 21 }, new int[]{ 19 }, new int[]{ 24 }, new int[]{ 21 }, new int[]{ 20 }, new int[]{ 8, 10 }, new int[]{ 67, 98 }, new int[]{ 59, 90 }, new int[]{ 59, 90 }, new int[]{ 58, 89 }, new int[]{ 58, 89 }, new int[]{ 65, 96 }, new int[]{ 65, 96 }, new int[]{ 62, 93 }, new int[]{ 13 }, new int[]{ 22 }, new int[]{ 15 }, new int[]{ 19 }, new int[]{ 26 }, new int[]{ 23 }, new int[]{ 19 }, new int[]{ 60, 91 }, new int[]{ 61, 92 }, new int[]{ 68, 99 }, new int[]{ 56, 87 }, new int[]{ 10, 16 }, new int[]{ 23 }, new int[]{ 23 }, new int[]{ 24 }, new int[]{ 66, 97 }, new int[]{ 15, 24, 90 }, new int[]{ 59, 90 }, new int[]{ 57, 88 }, new int[]{ 19, 90 }, new int[]{ 12, 16 }, new int[]{ 18, 21 }, new int[]{ 19 }, new int[]{ 58, 89 }, new int[]{ 53, 84 }, new int[]{ 19 }, new int[]{ 0 }, new int[]{ 63, 94 }, new int[]{ 22 }, new int[]{ 22 }, new int[]{ 55, 86 }, new int[]{ 64, 95 }, new int[]{ 62, 93 }, new int[]{ 62, 93 }, new int[]{ 60, 91 }, new int[]{ 55, 86 }, new int[]{ 58, 89 }, new int[]{ 65, 96 }, new int[]{ 56, 87 }, new int[]{ 62, 93 }, new int[]{ 62, 93 }, new int[]{ 55, 86 }, new int[]{ 19, 90 }, new int[]{ 18 }, new int[]{ 60, 91 }, new int[]{ 62, 93 }, new int[]{ 59, 57, 87 }, new int[]{ 19 }, new int[]{ 54, 85 }, new int[]{ 56, 87 }, new int[]{ 19 }, new int[]{ 19 }, new int[]{ 62, 93 }, new int[]{ 65, 96 }, new int[]{ 59, 90 } },
		new int[][]{ new int[]{ 0 }, new int[]{ 105 }, new int[]{ 34 }, new int[]{ 15, 23 }, new int[]{ 25 } },
		new int[][]{ new int[]{ 0 }, new int[]{ 105 }, new int[]{ 34 }, new int[]{ 15, 23 }, new int[]{ 113 } },
		new int[][]{ new int[]{ 0 }, new int[]{ 28 }, new int[]{ 30 }, new int[]{ 118 }, new int[]{ 44 } },
		new int[][]{ new int[]{ 0 }, new int[]{ 28 }, new int[]{ 30 }, new int[]{ 118 }, new int[]{ 44 } },
		new int[][]{ new int[]{ 0 }, new int[]{ 105 }, new int[]{ 34 }, new int[]{ 107 }, new int[]{ 104 } } };
		/// <summary>
		/// Initializes a new instance of the Game_Actors class.
		/// </summary>
		public Game_Actors()
		{
			// Starts empty so the indexer grows the array to fit the first id requested.
			data = new Game_Actor[0];
		}
		
		
		/// <summary>
		/// Returns the actor in slot id, made from its database record on first use; null when the
		/// database has no such actor.
		/// </summary>
		internal Game_Actor this[int id]
		{
			get
			{
				// Creates the actor only when its slot is missing or empty and the database has a
				// record for the id. Example: with data.Length 3 and a database actor 5, the array
				// grows to six slots and slot 5 gets a new Game_Actor(5). An id with no record
				// leaves the array as it is.
				if ((id >= data.Length || data[id] == null) && Database.actors_data.GetData().ContainsKey(id))
				{
					if (id >= data.Length)
						Array.Resize(ref data, id + 1);
					data[id] = new Game_Actor(id);
				}
				// An id past the end, which remains only when the database lacks it, gives null
				// instead of throwing.
				return id < data.Length ? data[id] : null;
			}
		}
		
		/// <summary>
		/// Whether the unlimited save was bought, which gives the actors unlimited credit.
		/// </summary>
		internal bool has_infinite_credit()
		{
			return IAPManager.IsPurchased(IAPManager.pids.UNLIMITED_SAVE);
		}
		
		
		
		#region IBinarizable
		public void binary_write(BinaryWriter writer)
		{
			// Format: the slot count, then for each slot either an int 1 followed by the id and
			// the actor's own data, or an int 0 for an empty slot.
			writer.Write(data.Length);
			
			for (int i = 0; i < data.Length; ++i)
			{
				if (data[i] != null)
				{
					writer.Write(1);
					
					writer.Write(i);
					
					data[i].binary_write(writer);
				}
				else
				{
					writer.Write(0);
				}
			}
		}
		
		public void binary_read(BinaryReader reader)
		{
			int				data_count	= reader.ReadInt32();
			
			data				= new Game_Actor[data_count];
			
			for (int i = 0; i < data_count; ++i)
			{
				// A zero flag marks a slot written as empty, which stays null.
				if (reader.ReadInt32() != 0)
				{
					int id				= reader.ReadInt32();
					// The stored id picks the slot, so it must be below the saved count. When
					// binary_write wrote the data, it equals the loop index.
					data[id]				= new Game_Actor(id);
					
					data[id].binary_read(reader);
				}
			}
		}
		#endregion
	}
}

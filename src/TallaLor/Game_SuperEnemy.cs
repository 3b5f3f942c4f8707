/*
 * Extends an enemy with actor-style data: a character sprite, four armor ids each with a property
 * list, a costume, level-up choices, a fixed maximum HP and MP, and its own element and
 * added-state lists that the base properties read. binary_write and binary_read save and restore
 * part of that data through IBinarizable, and both must keep one field order: name, index, four
 * armor ids, costume, four list counts, the four lists, the level-up choices with their length,
 * then actor_id. Eight stat setters override the base ones and store nothing.
 */
using System.Collections.Generic;
using System.IO;
using RPG;

namespace TallaLor
{
	public sealed class Game_SuperEnemy : Game_Enemy, IBinarizable
	{

		public string character_name;

		public int character_index;

		public int armor1_id;

		public int armor2_id;

		public int armor3_id;

		public int armor4_id;

		public int costume_id;

		/// <summary>
		/// Starts empty, so an enemy whose choices were never set writes a length of 0 and no
		/// values.
		/// </summary>
		public int[] levelup_choice = new int[0];

		/// <summary>
		/// Properties of the four armors, written and read with the record.
		/// </summary>
		public List<int> armor1_properties = new List<int>();

		public List<int> armor2_properties = new List<int>();

		public List<int> armor3_properties = new List<int>();

		public List<int> armor4_properties = new List<int>();

		/// <summary>
		/// Maximum HP and MP of the enemy, held like an actor's rather than drawn from the formula.
		/// </summary>
		public int _maxhp;

		public int _maxmp;

		public List<int> element_props = new List<int>();

		public List<int> plus_state_props = new List<int>();

		public Game_SuperEnemy(int i, int j, Game_Unit o)
			: base(i, j, o)
		{
		}

		
		/// <summary>
		/// Every list count is written before any list value, so binary_read knows how many
		/// integers belong to each list; for example armor1 [5, 7] with three empty lists gives
		/// counts 2, 0, 0, 0 followed by 5, 7.
		/// </summary>
		public void binary_write(BinaryWriter writer)
		{
			// BinaryWriter.Write(string) rejects null, so character_name must be set before
			// saving.
			writer.Write(this.character_name);
			writer.Write(this.character_index);
			writer.Write(this.armor1_id);
			writer.Write(this.armor2_id);
			writer.Write(this.armor3_id);
			writer.Write(this.armor4_id);
			writer.Write(this.costume_id);
			writer.Write(Utility.binary_length(this.armor1_properties));
			writer.Write(Utility.binary_length(this.armor2_properties));
			writer.Write(Utility.binary_length(this.armor3_properties));
			writer.Write(Utility.binary_length(this.armor4_properties));
			Utility.for_each<int>(this.armor1_properties, delegate(int _property)
			{
				writer.Write(_property);
			});
			Utility.for_each<int>(this.armor2_properties, delegate(int _property)
			{
				writer.Write(_property);
			});
			Utility.for_each<int>(this.armor3_properties, delegate(int _property)
			{
				writer.Write(_property);
			});
			Utility.for_each<int>(this.armor4_properties, delegate(int _property)
			{
				writer.Write(_property);
			});
			writer.Write(this.levelup_choice.Length);
			Utility.for_each<int>(this.levelup_choice, delegate(int __int)
			{
				writer.Write(__int);
			});
			writer.Write(this.actor_id);
		}

		/// <summary>
		/// Reads in exactly the write order; changing the order in either method misaligns every
		/// later value.
		/// </summary>
		public void binary_read(BinaryReader reader)
		{
			this.character_name = reader.ReadString();
			this.character_index = reader.ReadInt32();
			this.armor1_id = reader.ReadInt32();
			this.armor2_id = reader.ReadInt32();
			this.armor3_id = reader.ReadInt32();
			this.armor4_id = reader.ReadInt32();
			this.costume_id = reader.ReadInt32();
			int armor1_count = reader.ReadInt32();
			int armor2_count = reader.ReadInt32();
			int armor3_count = reader.ReadInt32();
			int armor4_count = reader.ReadInt32();
			// Each list is cleared before it is filled, so reading into an existing object
			// replaces its properties instead of appending to them.
			this.armor1_properties.Clear();
			for (int i = 0; i < armor1_count; i++)
			{
				this.armor1_properties.Add(reader.ReadInt32());
			}
			this.armor2_properties.Clear();
			for (int j = 0; j < armor2_count; j++)
			{
				this.armor2_properties.Add(reader.ReadInt32());
			}
			this.armor3_properties.Clear();
			for (int k = 0; k < armor3_count; k++)
			{
				this.armor3_properties.Add(reader.ReadInt32());
			}
			this.armor4_properties.Clear();
			for (int l = 0; l < armor4_count; l++)
			{
				this.armor4_properties.Add(reader.ReadInt32());
			}
			this.levelup_choice = new int[reader.ReadInt32()];
			for (int m = 0; m < this.levelup_choice.Length; m++)
			{
				this.levelup_choice[m] = reader.ReadInt32();
			}
			this.actor_id = reader.ReadInt32();
		}
        
		internal sealed override int base_maxhp
		{
			get
			{
				return this._maxhp;
			}
		}
        
		internal sealed override int base_maxmp
		{
			get
			{
				return this._maxmp;
			}
		}
        
		/// <summary>
		/// Returns the list itself, so changes made through element_set also change element_props.
		/// </summary>
		internal sealed override List<int> element_set
		{
			get
			{
				return this.element_props;
			}
		}
        
		internal sealed override List<int> plus_state_set
		{
			get
			{
				return this.plus_state_props;
			}
		}
        
		/// <summary>
		/// The overriding setters of this and the following stats keep no value.
		/// </summary>
		internal sealed override int mig
		{
			set
			{
			}
		}
        
		internal sealed override int luk
		{
			set
			{
			}
		}
        
		internal sealed override int cha
		{
			set
			{
			}
		}
        
		internal sealed override int ski
		{
			set
			{
			}
		}
        
		internal sealed override int hea
		{
			set
			{
			}
		}
        
		internal sealed override int cons
		{
			set
			{
			}
		}
        
		internal sealed override int rfx
		{
			set
			{
			}
		}
        
		internal sealed override int agi
		{
			set
			{
			}
		}
        
		internal List<Armor> armors  { get;}
	}
}

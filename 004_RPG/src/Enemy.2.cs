using System;
using System.Xml.Serialization;
using System.IO;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Runtime.CompilerServices;

namespace RPG
{
	// Troop
	[Serializable()]
	public sealed class Troop : IBinarizable
	{
		public int id;
		public string name;
		/// <summary>
		/// members and pages sit side by side in the troop record, and their order in the stream
		/// matters for reading.
		/// </summary>
		public Member[] members;
		public Page[] pages;
		/// <summary>
		/// Gold kept for an enemy id across a transform, so the new form drops the gold of the first.
		/// </summary>
		public static readonly global::System.Collections.Generic.Dictionary<int, int> gold_saver = new global::System.Collections.Generic.Dictionary<int, int>();

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Troop()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Troop(BinaryReader x)
		{
			binary_read(x);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader x)
		{
			id = x.ReadInt32();
			name = x.ReadString();
			members = RecordIO.ReadArray(x, r => new Member(r));
			pages = RecordIO.ReadArray(x, r => new Page(r));
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void DigestParameters()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter x)
		{
			x.Write(id);
			x.Write(name ?? "");
			RecordIO.WriteArray(x, members, e => e.binary_write(x));
			RecordIO.WriteArray(x, pages, e => e.binary_write(x));
		}
	}


	// Member
	[Serializable()]
	public sealed class Member
	{
		public int enemy_id;
		public int x;
		public int y;
		public bool hidden;
		public bool immortal;

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Member()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Member(BinaryReader ab)
		{
			enemy_id = ab.ReadInt32();
			x = ab.ReadInt32();
			y = ab.ReadInt32();
			hidden = ab.ReadBoolean();
			immortal = ab.ReadBoolean();
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		internal void binary_write(BinaryWriter ab)
		{
			ab.Write(enemy_id);
			ab.Write(x);
			ab.Write(y);
			ab.Write(hidden);
			ab.Write(immortal);
		}
	}


	// Page
	[Serializable()]
	public sealed class Page
	{
		public Page.Condition condition;
		/// <summary>
		/// span is stored as a plain int, next to the page's condition and command list.
		/// </summary>
		public int span;
		public EventCommand[] list;

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Page()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Page(BinaryReader x)
		{
			condition = new Page.Condition(x);
			span = x.ReadInt32();
			list = RecordIO.ReadArray(x, r => new EventCommand(r));
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		internal void binary_write(BinaryWriter x)
		{
			condition.binary_write(x);
			x.Write(span);
			RecordIO.WriteArray(x, list, e => e.binary_write(x));
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void DigestParameters()
		{
		}


		// Condition

		[Serializable()]
		public sealed class Condition
		{
			public bool turn_ending;
			public bool turn_valid;
			public bool enemy_valid;
			public bool actor_valid;
			public bool switch_valid;
			/// <summary>
			/// turn_a and turn_b are stored as separate ints. The turn_valid flag sits beside them.
			/// </summary>
			public int turn_a;
			public int turn_b;
			public int enemy_index;
			public int enemy_hp;
			public int actor_id;
			public int actor_hp;
			public int switch_id;

			[MethodImpl( MethodImplOptions.NoInlining )]
			public Condition()
			{
			}

			[MethodImpl( MethodImplOptions.NoInlining )]
			public Condition(BinaryReader x)
			{
				turn_ending = x.ReadBoolean();
				turn_valid = x.ReadBoolean();
				enemy_valid = x.ReadBoolean();
				actor_valid = x.ReadBoolean();
				switch_valid = x.ReadBoolean();
				turn_a = x.ReadInt32();
				turn_b = x.ReadInt32();
				enemy_index = x.ReadInt32();
				enemy_hp = x.ReadInt32();
				actor_id = x.ReadInt32();
				actor_hp = x.ReadInt32();
				switch_id = x.ReadInt32();
			}

			[MethodImpl( MethodImplOptions.NoInlining )]
			internal void binary_write(BinaryWriter x)
			{
				x.Write(turn_ending);
				x.Write(turn_valid);
				x.Write(enemy_valid);
				x.Write(actor_valid);
				x.Write(switch_valid);
				x.Write(turn_a);
				x.Write(turn_b);
				x.Write(enemy_index);
				x.Write(enemy_hp);
				x.Write(actor_id);
				x.Write(actor_hp);
				x.Write(switch_id);
			}
		}
	}
}

/*
 * Defines a troop record, its members and its battle pages, and each can read itself from a binary
 * stream and write itself back. Troop reads its id and name, then passes the reader to RecordIO
 * for the member array and then the page array. Each Page reads its Condition, its span and its
 * command list in the same way. Every reading constructor or binary_read takes fields in exactly
 * the order the matching binary_write puts them out. Reordering, adding or removing a field on one
 * side only breaks every stream written before.
 */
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
		public Troop(BinaryReader reader)
		{
			// Fills the object straight from the stream and leaves the reader just past this
			// troop's pages.
			binary_read(reader);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader reader)
		{
			id = reader.ReadInt32();
			// ReadString expects the length-prefixed form that BinaryWriter.Write(string)
			// produces, which binary_write uses.
			name = reader.ReadString();
			members = RecordIO.ReadArray(reader, r => new Member(r));
			pages = RecordIO.ReadArray(reader, r => new Page(r));
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void DigestParameters()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter writer)
		{
			writer.Write(id);
			// A null name is written as an empty string, so it reads back as "" rather than null.
			writer.Write(name ?? "");
			RecordIO.WriteArray(writer, members, e => e.binary_write(writer));
			RecordIO.WriteArray(writer, pages, e => e.binary_write(writer));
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
		public Member(BinaryReader reader)
		{
			// Each member takes 14 bytes: three 4-byte ints, then two 1-byte booleans.
			enemy_id = reader.ReadInt32();
			x = reader.ReadInt32();
			y = reader.ReadInt32();
			hidden = reader.ReadBoolean();
			immortal = reader.ReadBoolean();
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		internal void binary_write(BinaryWriter writer)
		{
			writer.Write(enemy_id);
			writer.Write(x);
			writer.Write(y);
			writer.Write(hidden);
			writer.Write(immortal);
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
		public Page(BinaryReader reader)
		{
			// The condition comes first and is read in place, with no count or marker before it.
			condition = new Page.Condition(reader);
			span = reader.ReadInt32();
			list = RecordIO.ReadArray(reader, r => new EventCommand(r));
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		internal void binary_write(BinaryWriter writer)
		{
			// The condition must be set before writing. The parameterless constructor leaves it
			// null, and this call then throws.
			condition.binary_write(writer);
			writer.Write(span);
			RecordIO.WriteArray(writer, list, e => e.binary_write(writer));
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
			public Condition(BinaryReader reader)
			{
				// A condition takes 33 bytes: five one-byte booleans, then seven 4-byte ints.
				// Flags and values are not interleaved.
				turn_ending = reader.ReadBoolean();
				turn_valid = reader.ReadBoolean();
				enemy_valid = reader.ReadBoolean();
				actor_valid = reader.ReadBoolean();
				switch_valid = reader.ReadBoolean();
				turn_a = reader.ReadInt32();
				turn_b = reader.ReadInt32();
				enemy_index = reader.ReadInt32();
				enemy_hp = reader.ReadInt32();
				actor_id = reader.ReadInt32();
				actor_hp = reader.ReadInt32();
				switch_id = reader.ReadInt32();
			}

			[MethodImpl( MethodImplOptions.NoInlining )]
			internal void binary_write(BinaryWriter writer)
			{
				// Writes the five flags before the seven ints, mirroring the reading constructor.
				writer.Write(turn_ending);
				writer.Write(turn_valid);
				writer.Write(enemy_valid);
				writer.Write(actor_valid);
				writer.Write(switch_valid);
				writer.Write(turn_a);
				writer.Write(turn_b);
				writer.Write(enemy_index);
				writer.Write(enemy_hp);
				writer.Write(actor_id);
				writer.Write(actor_hp);
				writer.Write(switch_id);
			}
		}
	}
}

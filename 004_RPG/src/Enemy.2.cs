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

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Troop()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Troop(BinaryReader x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void DigestParameters()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter x)
		{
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
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		internal void binary_write(BinaryWriter ab)
		{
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
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		internal void binary_write(BinaryWriter x)
		{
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
			}

			[MethodImpl( MethodImplOptions.NoInlining )]
			internal void binary_write(BinaryWriter x)
			{
			}
		}
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;


namespace RPG
{
	// CommonEvent
	public sealed class CommonEvent : IBinarizable
	{
		/// <summary>
		/// Fields are public so the binary and XML paths can reach them directly. Renaming one
		/// changes the XML element name.
		/// </summary>
		public int id;
		public string name;
		public int trigger;
		public int switch_id;
		/// <summary>
		/// A null list and an empty list are different states, and readers of this array must
		/// handle both.
		/// </summary>
		public EventCommand[] list;

		[MethodImpl( MethodImplOptions.NoInlining )]
		public CommonEvent(BinaryReader x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public CommonEvent()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void DigestParameters()
		{
		}
	}


	// EventCommand
	public sealed class EventCommand : IBinarizable
	{
		public int code;
		public int indent;
		/// <summary>
		/// An untyped parameter array kept next to the typed lists below. The typed lists give each
		/// parameter kind its own storage.
		/// </summary>
		public object[] parameters;

		public List<int> ints;
		public List<long> int64s;
		public List<string> strings;
		public List<bool> bools;
		public List<SE> sEs;
		public List<BGM> bGMs;
		public List<BGS> bGSs;
		public List<ME> mEs;
		public List<MoveCommand> moveCommands;
		public List<MoveRoute> moveRoutes;
		public List<string[]> arrays;
		public List<MyColor> colors;
		public List<MyTone> tones;

		/// <summary>
		/// An int per parameter, kept beside the typed lists. It must stay the same length as the
		/// parameters it describes.
		/// </summary>
		public int[] types;

		[MethodImpl( MethodImplOptions.NoInlining )]
		public EventCommand()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public EventCommand(BinaryReader x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void DigestParameters()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void ReverseDigest()
		{
		}
	}


	// MoveCommand
	[Serializable()]
	public sealed class MoveCommand : IBinarizable
	{
		public int code;
		/// <summary>
		/// Holds the same parameter scheme as EventCommand but with fewer typed lists: there are no
		/// BGS, ME, colour, tone or string-array slots.
		/// </summary>
		public object[] parameters;
		public List<int> ints;
		public List<long> int64s;
		public List<string> strings;
		public List<bool> bools;
		public List<SE> sEs;
		public List<BGM> bGMs;
		public List<MoveCommand> moveCommands;
		public List<MoveRoute> moveRoutes;
		/// <summary>
		/// An int per parameter, alongside the typed lists. Adding a parameter kind means adding
		/// both a list and a matching entry here.
		/// </summary>
		public int[] types;

		[MethodImpl( MethodImplOptions.NoInlining )]
		public MoveCommand(BinaryReader x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public MoveCommand()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void DigestParameters()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void ReverseDigest()
		{
		}
	}


	// Event
	[Serializable()]
	public sealed class Event : IBinarizable
	{
		public int id;
		public string name;
		public int x;
		public int y;
		/// <summary>
		/// Event.Page is nested inside Event. Troop pages use the separate top-level Page class, so
		/// the two must not be mixed up.
		/// </summary>
		public Event.Page[] pages;
		public bool isFixed;
		public bool toDraw;

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Event(BinaryReader ab)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader ab)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Event()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void DigestParameters()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void ReverseDigest()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter ab)
		{
		}


		// Page
		[Serializable()]
		public sealed class Page
		{
			public int trigger;
			public bool step_anime;
			public int move_frequency;
			public int priority_type;
			public bool walk_anime;
			public int move_speed;
			public bool through;
			public int move_type;
			public bool direction_fix;
			public EventCommand[] list;
			/// <summary>
			/// A page owns its own move route, separate from any route found inside its command
			/// list.
			/// </summary>
			public MoveRoute move_route;
			public Event.Page.Graphic graphic;
			public Event.Page.Condition condition;

			[MethodImpl( MethodImplOptions.NoInlining )]
			public Page()
			{
			}

			[MethodImpl( MethodImplOptions.NoInlining )]
			public Page(BinaryReader ab)
			{
			}

			[MethodImpl( MethodImplOptions.NoInlining )]
			public void binary_read(BinaryReader ab)
			{
			}

			[MethodImpl( MethodImplOptions.NoInlining )]
			public void DigestParameters()
			{
			}

			[MethodImpl( MethodImplOptions.NoInlining )]
			public void ReverseDigest()
			{
			}

			/// <summary>
			/// Internal, while Graphic.binary_write is public. Only code in this assembly can write
			/// a page directly.
			/// </summary>
			[MethodImpl( MethodImplOptions.NoInlining )]
			internal void binary_write(BinaryWriter ab)
			{
			}


			// Condition
			[Serializable()]
			public sealed class Condition
			{
				public bool switch1_valid;
				public bool switch2_valid;
				public bool variable_valid;
				public bool self_switch_valid;
				public bool item_valid;
				public bool actor_valid;
				public int switch1_id;
				public int switch2_id;
				public int variable_id;
				public int variable_value;
				/// <summary>
				/// A char rather than an int, so the binary form must use the same char encoding on
				/// write and read.
				/// </summary>
				public char self_switch_ch;
				public int item_id;
				public int actor_id;

				[MethodImpl( MethodImplOptions.NoInlining )]
				public Condition()
				{
				}

				[MethodImpl( MethodImplOptions.NoInlining )]
				public Condition(BinaryReader ab)
				{
				}

				/// <summary>
				/// Condition does not implement IBinarizable and has no binary_read. The reading
				/// constructor is its only input path.
				/// </summary>
				[MethodImpl( MethodImplOptions.NoInlining )]
				internal void binary_write(BinaryWriter ab)
				{
				}
			}


			// Graphic
			[Serializable()]
			public sealed class Graphic : IBinarizable
			{
				public int tile_id;
				public string character_name;
				public int character_index;
				public int direction;
				public int pattern;

				[MethodImpl( MethodImplOptions.NoInlining )]
				public Graphic()
				{
				}

				[MethodImpl( MethodImplOptions.NoInlining )]
				public Graphic(BinaryReader ab)
				{
				}

				[MethodImpl( MethodImplOptions.NoInlining )]
				public void binary_read(BinaryReader ab)
				{
				}

				[MethodImpl( MethodImplOptions.NoInlining )]
				public void binary_write(BinaryWriter ab)
				{
				}
			}
		}
	}


	// MoveRoute
	[Serializable()]
	public sealed class MoveRoute : IBinarizable
	{
		public bool repeat;
		public bool skippable;
		public bool wait;
		public MoveCommand[] list;

		[MethodImpl( MethodImplOptions.NoInlining )]
		public MoveRoute()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public MoveRoute(BinaryReader x)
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
		internal void ReverseDigest()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter x)
		{
		}
	}


	// Map
	[Serializable()]
	public sealed class Map : IBinarizable, IDisposable
	{
		public int width;
		public int height;
		public int scroll_type;
		public bool autoplay_bgm;
		public BGM bgm;
		public bool autoplay_bgs;
		public BGS bgs;
		public bool disable_dashing;
		public int[] encounter_list;
		public int encounter_step;
		public string parallax_name;
		public bool parallax_loop_x;
		public bool parallax_loop_y;
		public int parallax_sx;
		public int parallax_sy;
		public bool parallax_show;
		/// <summary>
		/// Table and the data property both have the type ShortTable. Keep track of which one a
		/// caller is using.
		/// </summary>
		public ShortTable Table;
		/// <summary>
		/// eventKeys and eventValues are parallel arrays: index i in one pairs with index i in the
		/// other. They must stay the same length.
		/// </summary>
		public int[] eventKeys;
		public Event[] eventValues;
		public List<RumblePoint> rumble_points;

		/// <summary>
		/// XmlSerializer cannot handle dictionaries, so this field is excluded from XML. The
		/// parallel key and value arrays above are the serializable form.
		/// </summary>
		[XmlIgnore]
		public SDictionary<int, Event> events;

		public ShortTable data{ [MethodImpl( MethodImplOptions.NoInlining )] get; }


		public int map_id;


		#region Serialization


		/// <summary>
		/// Map implements IDisposable, so owners should dispose it when it is no longer needed.
		/// </summary>
		[MethodImpl( MethodImplOptions.NoInlining )]
		public void Dispose()
		{
		}
		/// <summary>
		/// A private read-only property, so it cannot be set from outside the class.
		/// </summary>
		private bool digested{ [MethodImpl( MethodImplOptions.NoInlining )] get; }


		[MethodImpl( MethodImplOptions.NoInlining )]
		public void DigestParameters()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter x)
		{
		}
		#endregion


		[MethodImpl( MethodImplOptions.NoInlining )]
		public Map()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Map(BinaryReader x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader x)
		{
		}

		/// <summary>
		/// Overloads taking one or two ints sit beside the parameterless and reader constructors.
		/// Check which one callers expect before changing any of them.
		/// </summary>
		[MethodImpl( MethodImplOptions.NoInlining )]
		public Map(int x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Map(int x, int y)
		{
		}
	}


	// MapInfo
	public sealed class MapInfo : IBinarizable
	{
		public string name;
		public int parent_id;
		public int order;
		public bool expanded;
		public int scroll_x;
		public int scroll_y;

		[MethodImpl( MethodImplOptions.NoInlining )]
		public MapInfo()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader x)
		{
		}
	}


	// RumblePoint
	public sealed class RumblePoint
	{
		/// <summary>
		/// Kept as named. Its meaning is not spelled out here.
		/// </summary>
		public int F;
		public int event_id;

		[MethodImpl( MethodImplOptions.NoInlining )]
		public RumblePoint(BinaryReader x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		internal void binary_write(BinaryWriter x)
		{
		}
	}
}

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
			binary_read(x);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader x)
		{
			id = x.ReadInt32();
			name = x.ReadString();
			trigger = x.ReadInt32();
			switch_id = x.ReadInt32();
			list = RecordIO.ReadArray(x, r => new EventCommand(r));
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public CommonEvent()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter x)
		{
			x.Write(id);
			x.Write(name ?? "");
			x.Write(trigger);
			x.Write(switch_id);
			RecordIO.WriteArray(x, list, v => v.binary_write(x));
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
			binary_read(x);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader x)
		{
			code = x.ReadInt32();
			indent = x.ReadInt32();
			parameters = RecordIO.ReadArray(x, ReadParameter);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter x)
		{
			x.Write(code);
			x.Write(indent);
			RecordIO.WriteArray(x, parameters, v => WriteParameter(x, v));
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
		/// One parameter value: a byte tag for its type (0 for null), then the value.
		/// </summary>
		internal static void WriteParameter(BinaryWriter x, object v)
		{
			switch (v)
			{
				case null: x.Write((byte)0); break;
				case int i: x.Write((byte)1); x.Write(i); break;
				case long l: x.Write((byte)2); x.Write(l); break;
				case string s: x.Write((byte)3); x.Write(s); break;
				case bool b: x.Write((byte)4); x.Write(b); break;
				case SE se: x.Write((byte)5); se.binary_write(x); break;
				case BGM bgm: x.Write((byte)6); bgm.binary_write(x); break;
				case BGS bgs: x.Write((byte)7); bgs.binary_write(x); break;
				case ME me: x.Write((byte)8); me.binary_write(x); break;
				case MoveCommand mc: x.Write((byte)9); mc.binary_write(x); break;
				case MoveRoute mr: x.Write((byte)10); mr.binary_write(x); break;
				case string[] a: x.Write((byte)11); RecordIO.WriteArray(x, a, e => x.Write(e ?? "")); break;
				case MyColor c: x.Write((byte)12); c.binary_write(x); break;
				case MyTone t: x.Write((byte)13); t.binary_write(x); break;
				default: throw new InvalidDataException("Event parameter of type " + v.GetType().Name + " cannot be written");
			}
		}

		internal static object ReadParameter(BinaryReader x)
		{
			byte tag = x.ReadByte();
			switch (tag)
			{
				case 0: return null;
				case 1: return x.ReadInt32();
				case 2: return x.ReadInt64();
				case 3: return x.ReadString();
				case 4: return x.ReadBoolean();
				case 5: return new SE(x);
				case 6: return new BGM(x);
				case 7: return new BGS(x);
				case 8: return new ME(x);
				case 9: return new MoveCommand(x);
				case 10: return new MoveRoute(x);
				case 11: return RecordIO.ReadArray(x, r => r.ReadString());
				case 12: return new MyColor(x);
				case 13: return new MyTone(x);
				default: throw new InvalidDataException("Unknown event parameter tag " + tag);
			}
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
			binary_read(x);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader x)
		{
			code = x.ReadInt32();
			parameters = RecordIO.ReadArray(x, EventCommand.ReadParameter);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public MoveCommand()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter x)
		{
			x.Write(code);
			RecordIO.WriteArray(x, parameters, v => EventCommand.WriteParameter(x, v));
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
			binary_read(ab);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader ab)
		{
			id = ab.ReadInt32();
			name = ab.ReadString();
			x = ab.ReadInt32();
			y = ab.ReadInt32();
			pages = RecordIO.ReadArray(ab, r => new Page(r));
			isFixed = ab.ReadBoolean();
			toDraw = ab.ReadBoolean();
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
			ab.Write(id);
			ab.Write(name ?? "");
			ab.Write(x);
			ab.Write(y);
			RecordIO.WriteArray(ab, pages, v => v.binary_write(ab));
			ab.Write(isFixed);
			ab.Write(toDraw);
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
			/// <summary>
			/// Drawn above every other character and tile.
			/// </summary>
			public bool always_on_top;

			[MethodImpl( MethodImplOptions.NoInlining )]
			public Page()
			{
			}

			[MethodImpl( MethodImplOptions.NoInlining )]
			public Page(BinaryReader ab)
			{
				binary_read(ab);
			}

			[MethodImpl( MethodImplOptions.NoInlining )]
			public void binary_read(BinaryReader ab)
			{
				trigger = ab.ReadInt32();
				step_anime = ab.ReadBoolean();
				move_frequency = ab.ReadInt32();
				priority_type = ab.ReadInt32();
				walk_anime = ab.ReadBoolean();
				move_speed = ab.ReadInt32();
				through = ab.ReadBoolean();
				move_type = ab.ReadInt32();
				direction_fix = ab.ReadBoolean();
				list = RecordIO.ReadArray(ab, r => new EventCommand(r));
				move_route = new MoveRoute(ab);
				graphic = new Event.Page.Graphic(ab);
				condition = new Event.Page.Condition(ab);
				always_on_top = ab.ReadBoolean();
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
				ab.Write(trigger);
				ab.Write(step_anime);
				ab.Write(move_frequency);
				ab.Write(priority_type);
				ab.Write(walk_anime);
				ab.Write(move_speed);
				ab.Write(through);
				ab.Write(move_type);
				ab.Write(direction_fix);
				RecordIO.WriteArray(ab, list, v => v.binary_write(ab));
				move_route.binary_write(ab);
				graphic.binary_write(ab);
				condition.binary_write(ab);
				ab.Write(always_on_top);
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
					switch1_valid = ab.ReadBoolean();
					switch2_valid = ab.ReadBoolean();
					variable_valid = ab.ReadBoolean();
					self_switch_valid = ab.ReadBoolean();
					item_valid = ab.ReadBoolean();
					actor_valid = ab.ReadBoolean();
					switch1_id = ab.ReadInt32();
					switch2_id = ab.ReadInt32();
					variable_id = ab.ReadInt32();
					variable_value = ab.ReadInt32();
					self_switch_ch = ab.ReadChar();
					item_id = ab.ReadInt32();
					actor_id = ab.ReadInt32();
				}

				/// <summary>
				/// Condition does not implement IBinarizable and has no binary_read. The reading
				/// constructor is its only input path.
				/// </summary>
				[MethodImpl( MethodImplOptions.NoInlining )]
				internal void binary_write(BinaryWriter ab)
				{
					ab.Write(switch1_valid);
					ab.Write(switch2_valid);
					ab.Write(variable_valid);
					ab.Write(self_switch_valid);
					ab.Write(item_valid);
					ab.Write(actor_valid);
					ab.Write(switch1_id);
					ab.Write(switch2_id);
					ab.Write(variable_id);
					ab.Write(variable_value);
					ab.Write(self_switch_ch);
					ab.Write(item_id);
					ab.Write(actor_id);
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
				public byte opacity = 255;
				public int blend_type;

				[MethodImpl( MethodImplOptions.NoInlining )]
				public Graphic()
				{
				}

				[MethodImpl( MethodImplOptions.NoInlining )]
				public Graphic(BinaryReader ab)
				{
					binary_read(ab);
				}

				[MethodImpl( MethodImplOptions.NoInlining )]
				public void binary_read(BinaryReader ab)
				{
					tile_id = ab.ReadInt32();
					character_name = ab.ReadString();
					character_index = ab.ReadInt32();
					direction = ab.ReadInt32();
					pattern = ab.ReadInt32();
					opacity = ab.ReadByte();
					blend_type = ab.ReadInt32();
				}

				[MethodImpl( MethodImplOptions.NoInlining )]
				public void binary_write(BinaryWriter ab)
				{
					ab.Write(tile_id);
					ab.Write(character_name ?? "");
					ab.Write(character_index);
					ab.Write(direction);
					ab.Write(pattern);
					ab.Write(opacity);
					ab.Write(blend_type);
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
			binary_read(x);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader x)
		{
			repeat = x.ReadBoolean();
			skippable = x.ReadBoolean();
			wait = x.ReadBoolean();
			list = RecordIO.ReadArray(x, r => new MoveCommand(r));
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
			x.Write(repeat);
			x.Write(skippable);
			x.Write(wait);
			RecordIO.WriteArray(x, list, v => v.binary_write(x));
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

		public ShortTable data{ [MethodImpl( MethodImplOptions.NoInlining )] get { return Table; } }

		/// <summary>
		/// The data table's dimensions: width, height and layers.
		/// </summary>
		public int[] sizes{ [MethodImpl( MethodImplOptions.NoInlining )] get { return new[] { Table.sizex, Table.sizey, Table.sizez }; } }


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
			x.Write(width);
			x.Write(height);
			x.Write(scroll_type);
			x.Write(autoplay_bgm);
			if (bgm != null) bgm.binary_write(x); else AudioFile.WriteEmpty(x);
			x.Write(autoplay_bgs);
			if (bgs != null) bgs.binary_write(x); else AudioFile.WriteEmpty(x);
			x.Write(disable_dashing);
			RecordIO.WriteArray(x, encounter_list, x.Write);
			x.Write(encounter_step);
			x.Write(parallax_name ?? "");
			x.Write(parallax_loop_x);
			x.Write(parallax_loop_y);
			x.Write(parallax_sx);
			x.Write(parallax_sy);
			x.Write(parallax_show);
			Table.binary_write(x);
			events.binary_write(x);
			x.Write(rumble_points.Count);
			foreach (RumblePoint r in rumble_points)
				r.binary_write(x);
			x.Write(map_id);
		}
		#endregion


		[MethodImpl( MethodImplOptions.NoInlining )]
		public Map()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Map(BinaryReader x)
		{
			binary_read(x);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader x)
		{
			width = x.ReadInt32();
			height = x.ReadInt32();
			scroll_type = x.ReadInt32();
			autoplay_bgm = x.ReadBoolean();
			bgm = new BGM(x);
			autoplay_bgs = x.ReadBoolean();
			bgs = new BGS(x);
			disable_dashing = x.ReadBoolean();
			encounter_list = RecordIO.ReadArray(x, r => r.ReadInt32());
			encounter_step = x.ReadInt32();
			parallax_name = x.ReadString();
			parallax_loop_x = x.ReadBoolean();
			parallax_loop_y = x.ReadBoolean();
			parallax_sx = x.ReadInt32();
			parallax_sy = x.ReadInt32();
			parallax_show = x.ReadBoolean();
			Table = new ShortTable(x);
			events = x.binary_read(() => x.ReadInt32(), () => new Event(x));
			rumble_points = new List<RumblePoint>();
			for (int n = x.ReadInt32(); n > 0; --n)
				rumble_points.Add(new RumblePoint(x));
			map_id = x.ReadInt32();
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
			width = x;
			height = y;
			bgm = new BGM();
			bgs = new BGS();
			encounter_list = new int[0];
			Table = new ShortTable(x, y, 3);
			events = new SDictionary<int, Event>();
			rumble_points = new List<RumblePoint>();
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
			x.Write(name ?? "");
			x.Write(parent_id);
			x.Write(order);
			x.Write(expanded);
			x.Write(scroll_x);
			x.Write(scroll_y);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader x)
		{
			name = x.ReadString();
			parent_id = x.ReadInt32();
			order = x.ReadInt32();
			expanded = x.ReadBoolean();
			scroll_x = x.ReadInt32();
			scroll_y = x.ReadInt32();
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
			F = x.ReadInt32();
			event_id = x.ReadInt32();
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		internal void binary_write(BinaryWriter x)
		{
			x.Write(F);
			x.Write(event_id);
		}
	}
}

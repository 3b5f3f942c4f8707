/*
 * Defines the game database records and gives each one a binary form: common events, event
 * commands, move commands and routes, map events with their pages, maps, map infos and rumble
 * points. Each binary_write emits its fields in a fixed order, and binary_read or the reading
 * constructor consumes them in the same order, so the two must change together. Nested records are
 * written by calling the child's binary_write and read by building the child from the same reader.
 * Arrays go through RecordIO. Event and move command parameters share one tagged encoding,
 * WriteParameter and ReadParameter.
 */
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
		public int id;
		public string name;
		public int trigger;
		public int switch_id;
		/// <summary>
		/// The common event's commands; each element is built by the EventCommand reading
		/// constructor, in stream order.
		/// </summary>
		public EventCommand[] list;

		[MethodImpl( MethodImplOptions.NoInlining )]
		public CommonEvent(BinaryReader reader)
		{
			// The reading constructor only delegates, so the field order is defined once, in
			// binary_read.
			binary_read(reader);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader reader)
		{
			id = reader.ReadInt32();
			name = reader.ReadString();
			trigger = reader.ReadInt32();
			switch_id = reader.ReadInt32();
			// Read after the three int32 fields and the name, matching the last step of
			// binary_write.
			list = RecordIO.ReadArray(reader, r => new EventCommand(r));
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public CommonEvent()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter writer)
		{
			writer.Write(id);
			// A null name is written as "", so it reads back as "" rather than null.
			writer.Write(name ?? "");
			writer.Write(trigger);
			writer.Write(switch_id);
			RecordIO.WriteArray(writer, list, v => v.binary_write(writer));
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
		/// Boxed values limited to the types WriteParameter handles; storing any other type here
		/// makes binary_write throw.
		/// </summary>
		public object[] parameters;

		/// <summary>
		/// These typed lists and the types array are not part of the binary record: only code,
		/// indent and parameters are written and read below.
		/// </summary>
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

		public int[] types;

		[MethodImpl( MethodImplOptions.NoInlining )]
		public EventCommand()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public EventCommand(BinaryReader reader)
		{
			binary_read(reader);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader reader)
		{
			code = reader.ReadInt32();
			indent = reader.ReadInt32();
			// ReadParameter is passed as a method group; each element carries its own type tag, so
			// the array can mix types.
			parameters = RecordIO.ReadArray(reader, ReadParameter);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter writer)
		{
			writer.Write(code);
			writer.Write(indent);
			// Each parameter is written with its tag byte first, so ReadParameter can rebuild it
			// without knowing the command code.
			RecordIO.WriteArray(writer, parameters, v => WriteParameter(writer, v));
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
		internal static void WriteParameter(BinaryWriter writer, object v)
		{
			// null is tested first, so v.GetType() in the default branch cannot meet null.
			// Example: a boxed 7 writes tag 1 and then four bytes; "abc" writes tag 3 and then a
			// length-prefixed string. A boxed short or a float matches no case and throws.
			switch (v)
			{
				case null: writer.Write((byte)0); break;
				case int i: writer.Write((byte)1); writer.Write(i); break;
				case long l: writer.Write((byte)2); writer.Write(l); break;
				case string s: writer.Write((byte)3); writer.Write(s); break;
				case bool b: writer.Write((byte)4); writer.Write(b); break;
				case SE se: writer.Write((byte)5); se.binary_write(writer); break;
				case BGM bgm: writer.Write((byte)6); bgm.binary_write(writer); break;
				case BGS bgs: writer.Write((byte)7); bgs.binary_write(writer); break;
				case ME me: writer.Write((byte)8); me.binary_write(writer); break;
				case MoveCommand mc: writer.Write((byte)9); mc.binary_write(writer); break;
				case MoveRoute mr: writer.Write((byte)10); mr.binary_write(writer); break;
				// Null elements of a string array are written as "", so the array reads back with
				// no nulls.
				case string[] a: writer.Write((byte)11); RecordIO.WriteArray(writer, a, e => writer.Write(e ?? "")); break;
				case MyColor c: writer.Write((byte)12); c.binary_write(writer); break;
				case MyTone t: writer.Write((byte)13); t.binary_write(writer); break;
				default: throw new InvalidDataException("Event parameter of type " + v.GetType().Name + " cannot be written");
			}
		}

		internal static object ReadParameter(BinaryReader reader)
		{
			// The tag numbers here must match those in WriteParameter one for one; each case reads
			// exactly the bytes its writing case produced.
			byte tag = reader.ReadByte();
			switch (tag)
			{
				case 0: return null;
				case 1: return reader.ReadInt32();
				case 2: return reader.ReadInt64();
				case 3: return reader.ReadString();
				case 4: return reader.ReadBoolean();
				case 5: return new SE(reader);
				case 6: return new BGM(reader);
				case 7: return new BGS(reader);
				case 8: return new ME(reader);
				case 9: return new MoveCommand(reader);
				case 10: return new MoveRoute(reader);
				case 11: return RecordIO.ReadArray(reader, r => r.ReadString());
				case 12: return new MyColor(reader);
				case 13: return new MyTone(reader);
				// An unknown tag means the stream is out of step with the writer, so reading stops
				// with an exception instead of going on.
				default: throw new InvalidDataException("Unknown event parameter tag " + tag);
			}
		}
	}


	// MoveCommand
	[Serializable()]
	public sealed class MoveCommand : IBinarizable
	{
		public int code;
		public object[] parameters;
		public List<int> ints;
		public List<long> int64s;
		public List<string> strings;
		public List<bool> bools;
		public List<SE> sEs;
		public List<BGM> bGMs;
		public List<MoveCommand> moveCommands;
		public List<MoveRoute> moveRoutes;
		public int[] types;

		[MethodImpl( MethodImplOptions.NoInlining )]
		public MoveCommand(BinaryReader reader)
		{
			binary_read(reader);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader reader)
		{
			code = reader.ReadInt32();
			// Move commands use the same tagged parameter encoding as event commands but have no
			// indent field.
			parameters = RecordIO.ReadArray(reader, EventCommand.ReadParameter);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public MoveCommand()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter writer)
		{
			writer.Write(code);
			// Only code and the parameter array are written; the typed lists above are not part of
			// the record.
			RecordIO.WriteArray(writer, parameters, v => EventCommand.WriteParameter(writer, v));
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
		/// Read and written as an array before isFixed and toDraw; the same order is kept on both
		/// sides.
		/// </summary>
		public Event.Page[] pages;
		public bool isFixed;
		public bool toDraw;

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Event(BinaryReader reader)
		{
			binary_read(reader);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader reader)
		{
			id = reader.ReadInt32();
			name = reader.ReadString();
			x = reader.ReadInt32();
			y = reader.ReadInt32();
			// Each page is built by the Page reading constructor, which consumes its whole nested
			// record before the next page starts.
			pages = RecordIO.ReadArray(reader, r => new Page(r));
			isFixed = reader.ReadBoolean();
			toDraw = reader.ReadBoolean();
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
		public void binary_write(BinaryWriter writer)
		{
			writer.Write(id);
			writer.Write(name ?? "");
			writer.Write(x);
			writer.Write(y);
			// Writes each page with Page.binary_write, which is internal, inside the array that
			// RecordIO frames.
			RecordIO.WriteArray(writer, pages, v => v.binary_write(writer));
			writer.Write(isFixed);
			writer.Write(toDraw);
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
			public Page(BinaryReader reader)
			{
				binary_read(reader);
			}

			[MethodImpl( MethodImplOptions.NoInlining )]
			public void binary_read(BinaryReader reader)
			{
				trigger = reader.ReadInt32();
				step_anime = reader.ReadBoolean();
				move_frequency = reader.ReadInt32();
				priority_type = reader.ReadInt32();
				walk_anime = reader.ReadBoolean();
				move_speed = reader.ReadInt32();
				through = reader.ReadBoolean();
				move_type = reader.ReadInt32();
				direction_fix = reader.ReadBoolean();
				// The command list, move route, graphic and condition follow one another inline
				// with no presence marker, so reading always builds all three nested objects.
				list = RecordIO.ReadArray(reader, r => new EventCommand(r));
				move_route = new MoveRoute(reader);
				graphic = new Event.Page.Graphic(reader);
				condition = new Event.Page.Condition(reader);
				always_on_top = reader.ReadBoolean();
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
			internal void binary_write(BinaryWriter writer)
			{
				writer.Write(trigger);
				writer.Write(step_anime);
				writer.Write(move_frequency);
				writer.Write(priority_type);
				writer.Write(walk_anime);
				writer.Write(move_speed);
				writer.Write(through);
				writer.Write(move_type);
				writer.Write(direction_fix);
				RecordIO.WriteArray(writer, list, v => v.binary_write(writer));
				// move_route, graphic and condition must be non-null here: each is written with no
				// null check, and a null throws NullReferenceException partway through the record.
				move_route.binary_write(writer);
				graphic.binary_write(writer);
				condition.binary_write(writer);
				// always_on_top is the last field of the page, read last in binary_read as well.
				writer.Write(always_on_top);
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
				/// Written with BinaryWriter.Write(char), so its byte count depends on the writer's
				/// encoding; ReadChar must use the same encoding to stay in step.
				/// </summary>
				public char self_switch_ch;
				public int item_id;
				public int actor_id;

				[MethodImpl( MethodImplOptions.NoInlining )]
				public Condition()
				{
				}

				[MethodImpl( MethodImplOptions.NoInlining )]
				public Condition(BinaryReader reader)
				{
					// Condition reads its fields right in the constructor rather than through a
					// binary_read method; the order must still match binary_write below.
					switch1_valid = reader.ReadBoolean();
					switch2_valid = reader.ReadBoolean();
					variable_valid = reader.ReadBoolean();
					self_switch_valid = reader.ReadBoolean();
					item_valid = reader.ReadBoolean();
					actor_valid = reader.ReadBoolean();
					switch1_id = reader.ReadInt32();
					switch2_id = reader.ReadInt32();
					variable_id = reader.ReadInt32();
					variable_value = reader.ReadInt32();
					self_switch_ch = reader.ReadChar();
					item_id = reader.ReadInt32();
					actor_id = reader.ReadInt32();
				}

				[MethodImpl( MethodImplOptions.NoInlining )]
				internal void binary_write(BinaryWriter writer)
				{
					writer.Write(switch1_valid);
					writer.Write(switch2_valid);
					writer.Write(variable_valid);
					writer.Write(self_switch_valid);
					writer.Write(item_valid);
					writer.Write(actor_valid);
					writer.Write(switch1_id);
					writer.Write(switch2_id);
					writer.Write(variable_id);
					writer.Write(variable_value);
					writer.Write(self_switch_ch);
					writer.Write(item_id);
					writer.Write(actor_id);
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
				/// <summary>
				/// A new Graphic starts fully opaque at 255; binary_read overwrites it with the
				/// stored byte.
				/// </summary>
				public byte opacity = 255;
				public int blend_type;

				[MethodImpl( MethodImplOptions.NoInlining )]
				public Graphic()
				{
				}

				[MethodImpl( MethodImplOptions.NoInlining )]
				public Graphic(BinaryReader reader)
				{
					binary_read(reader);
				}

				[MethodImpl( MethodImplOptions.NoInlining )]
				public void binary_read(BinaryReader reader)
				{
					tile_id = reader.ReadInt32();
					character_name = reader.ReadString();
					character_index = reader.ReadInt32();
					direction = reader.ReadInt32();
					pattern = reader.ReadInt32();
					opacity = reader.ReadByte();
					blend_type = reader.ReadInt32();
				}

				[MethodImpl( MethodImplOptions.NoInlining )]
				public void binary_write(BinaryWriter writer)
				{
					writer.Write(tile_id);
					// A null character_name is written as "", so it reads back as "".
					writer.Write(character_name ?? "");
					writer.Write(character_index);
					writer.Write(direction);
					writer.Write(pattern);
					writer.Write(opacity);
					writer.Write(blend_type);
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
		public MoveRoute(BinaryReader reader)
		{
			binary_read(reader);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader reader)
		{
			repeat = reader.ReadBoolean();
			skippable = reader.ReadBoolean();
			wait = reader.ReadBoolean();
			// The route's commands come after the three flags, each read by the MoveCommand
			// reading constructor.
			list = RecordIO.ReadArray(reader, r => new MoveCommand(r));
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
		public void binary_write(BinaryWriter writer)
		{
			writer.Write(repeat);
			writer.Write(skippable);
			writer.Write(wait);
			RecordIO.WriteArray(writer, list, v => v.binary_write(writer));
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
		public ShortTable Table;
		/// <summary>
		/// eventKeys and eventValues are not written or read by binary_write or binary_read; the
		/// events dictionary is serialized instead.
		/// </summary>
		public int[] eventKeys;
		public Event[] eventValues;
		public List<RumblePoint> rumble_points;

		/// <summary>
		/// Left out of XML serialization; the binary form writes and reads it.
		/// </summary>
		[XmlIgnore]
		public SDictionary<int, Event> events;

		/// <summary>
		/// Returns the map's own ShortTable, so changes through data change Table.
		/// </summary>
		public ShortTable data{ [MethodImpl( MethodImplOptions.NoInlining )] get { return Table; } }

		/// <summary>
		/// The data table's dimensions: width, height and layers.
		/// </summary>
		public int[] sizes{ [MethodImpl( MethodImplOptions.NoInlining )] get { return new[] { Table.sizex, Table.sizey, Table.sizez }; } }


		public int map_id;


		#region Serialization


		[MethodImpl( MethodImplOptions.NoInlining )]
		public void Dispose()
		{
		}
		private bool digested{ [MethodImpl( MethodImplOptions.NoInlining )] get; }


		[MethodImpl( MethodImplOptions.NoInlining )]
		public void DigestParameters()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_write(BinaryWriter writer)
		{
			writer.Write(width);
			writer.Write(height);
			writer.Write(scroll_type);
			writer.Write(autoplay_bgm);
			// A null bgm is written as an empty audio record through AudioFile.WriteEmpty. Reading
			// always builds a BGM from those bytes, so a null bgm comes back as an object, not
			// null.
			if (bgm != null) bgm.binary_write(writer); else AudioFile.WriteEmpty(writer);
			writer.Write(autoplay_bgs);
			if (bgs != null) bgs.binary_write(writer); else AudioFile.WriteEmpty(writer);
			writer.Write(disable_dashing);
			RecordIO.WriteArray(writer, encounter_list, writer.Write);
			writer.Write(encounter_step);
			writer.Write(parallax_name ?? "");
			writer.Write(parallax_loop_x);
			writer.Write(parallax_loop_y);
			writer.Write(parallax_sx);
			writer.Write(parallax_sy);
			writer.Write(parallax_show);
			// Table must be set; it is written with no null check.
			Table.binary_write(writer);
			// Written by an SDictionary binary_write; binary_read reads it back with int32 keys
			// and Event values.
			events.binary_write(writer);
			// A count prefix followed by each point; rumble_points must not be null here.
			writer.Write(rumble_points.Count);
			foreach (RumblePoint r in rumble_points)
				r.binary_write(writer);
			writer.Write(map_id);
		}
		#endregion


		[MethodImpl( MethodImplOptions.NoInlining )]
		public Map()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Map(BinaryReader reader)
		{
			binary_read(reader);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader reader)
		{
			width = reader.ReadInt32();
			height = reader.ReadInt32();
			scroll_type = reader.ReadInt32();
			autoplay_bgm = reader.ReadBoolean();
			bgm = new BGM(reader);
			autoplay_bgs = reader.ReadBoolean();
			bgs = new BGS(reader);
			disable_dashing = reader.ReadBoolean();
			encounter_list = RecordIO.ReadArray(reader, r => r.ReadInt32());
			encounter_step = reader.ReadInt32();
			parallax_name = reader.ReadString();
			parallax_loop_x = reader.ReadBoolean();
			parallax_loop_y = reader.ReadBoolean();
			parallax_sx = reader.ReadInt32();
			parallax_sy = reader.ReadInt32();
			parallax_show = reader.ReadBoolean();
			Table = new ShortTable(reader);
			// Keys are read as int32 and values through the Event reading constructor, mirroring
			// events.binary_write.
			events = reader.binary_read(() => reader.ReadInt32(), () => new Event(reader));
			rumble_points = new List<RumblePoint>();
			// Counts down from the stored count, so zero or a negative count leaves the list
			// empty.
			for (int n = reader.ReadInt32(); n > 0; --n)
				rumble_points.Add(new RumblePoint(reader));
			// map_id is the last field of the record on both sides.
			map_id = reader.ReadInt32();
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Map(int x)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public Map(int width, int height)
		{
			this.width = width;
			this.height = height;
			bgm = new BGM();
			bgs = new BGS();
			// An empty array rather than null, so the encounter list can be written straight away.
			encounter_list = new int[0];
			// Three layers of width by height cells; for example, 20 by 15 gives 900 shorts, all
			// zero.
			Table = new ShortTable(width, height, 3);
			events = new SDictionary<int, Event>();
			// Setting events and rumble_points lets a newly made map go through binary_write.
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
		public void binary_write(BinaryWriter writer)
		{
			// A null name is written as "", so it reads back as "".
			writer.Write(name ?? "");
			writer.Write(parent_id);
			writer.Write(order);
			writer.Write(expanded);
			writer.Write(scroll_x);
			writer.Write(scroll_y);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public void binary_read(BinaryReader reader)
		{
			name = reader.ReadString();
			parent_id = reader.ReadInt32();
			order = reader.ReadInt32();
			expanded = reader.ReadBoolean();
			scroll_x = reader.ReadInt32();
			scroll_y = reader.ReadInt32();
		}
	}


	// RumblePoint
	public sealed class RumblePoint
	{
		public int F;
		public int event_id;

		[MethodImpl( MethodImplOptions.NoInlining )]
		public RumblePoint(BinaryReader reader)
		{
			// Two int32 values, F and then event_id; binary_write keeps the same order.
			F = reader.ReadInt32();
			event_id = reader.ReadInt32();
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		internal void binary_write(BinaryWriter writer)
		{
			writer.Write(F);
			writer.Write(event_id);
		}
	}
}

/*
 * Holds a class record and moves it to and from a binary stream. binary_read and binary_write keep
 * one fixed field order, which is not the same as the order the fields are declared in. The stream
 * layout is defined by these two methods alone, and they must stay in step. Two tables sit in the
 * middle of the stream and are read through the Table constructor. Learnings are read through the
 * Learning constructor, which reads a level and then a skill id.
 */
using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	public sealed class Class : IBinarizable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Class() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Class(BinaryReader reader) {
			binary_read(reader);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader reader) {
			id = reader.ReadInt32();
			name = reader.ReadString();
			position = reader.ReadInt32();
			weapon_set = RecordIO.ReadArray(reader, r => r.ReadInt32());
			armor_set = RecordIO.ReadArray(reader, r => r.ReadInt32());
			// The element table comes first and the state table second. Swapping them would mix
			// the two up without any error.
			element_ranks = new Table(reader);
			state_ranks = new Table(reader);
			learnings = RecordIO.ReadArray(reader, r => new Learning(r));
			skill_name_valid = reader.ReadBoolean();
			skill_name = reader.ReadString();
			exp = RecordIO.ReadArray(reader, r => r.ReadInt32());
			tags = RecordIO.ReadArray(reader, r => r.ReadString());
			character_name = reader.ReadString();
			character_index = reader.ReadInt32();
			face_name = reader.ReadString();
			face_index = reader.ReadInt32();
			// A costume list that comes back null is replaced with an empty array, so code that
			// reads costumes[n - 1] gets an empty array instead of null.
			costumes = RecordIO.ReadArray(reader, r => r.ReadString()) ?? new string[0];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter writer) {
			writer.Write(id);
			writer.Write(name ?? "");
			writer.Write(position);
			RecordIO.WriteArray(writer, weapon_set, e => writer.Write(e));
			RecordIO.WriteArray(writer, armor_set, e => writer.Write(e));
			// Both tables are written with their own binary_write, so they must not be null here,
			// or the call throws NullReferenceException.
			element_ranks.binary_write(writer);
			state_ranks.binary_write(writer);
			RecordIO.WriteArray(writer, learnings, e => e.binary_write(writer));
			writer.Write(skill_name_valid);
			writer.Write(skill_name ?? "");
			RecordIO.WriteArray(writer, exp, e => writer.Write(e));
			RecordIO.WriteArray(writer, tags, e => writer.Write(e ?? ""));
			writer.Write(character_name ?? "");
			writer.Write(character_index);
			writer.Write(face_name ?? "");
			writer.Write(face_index);
			// Null costume names are written as "", so they come back as empty strings after the
			// next read.
			RecordIO.WriteArray(writer, costumes, e => writer.Write(e ?? ""));
		}

		/// <summary>
		/// Graphic and face of an actor in this class.
		/// </summary>
		public string character_name;

		public int character_index;

		public string face_name;

		public int face_index;

		public int id;

		public string name;

		public int position;

		public int[] weapon_set;

		public int[] armor_set;

		public Table element_ranks;

		public Table state_ranks;

		public Learning[] learnings;

		public bool skill_name_valid;

		public string skill_name;

		/// <summary>
		/// The experience each class level asks for, from level 0 on.
		/// </summary>
		public int[] exp;

		public string[] tags;

		/// <summary>
		/// Character sheets of the costumes that an actor of the class can wear: costume n (from 1)
		/// is costumes[n - 1].
		/// </summary>
		public string[] costumes = new string[0];
	}
}

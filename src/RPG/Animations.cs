/*
 * Holds named battle clips and two static lookup tables. BattleClip serializes a name followed by
 * its module names. Animations.init fills one table with animation events keyed by keyname and the
 * other with clips keyed by name. AnimatiOne keeps a list of events, and AnimationSetting has no
 * members.
 */
using System.Collections.Generic;
using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	public sealed class BattleClip : IBinarizable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public BattleClip() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter writer) {
			writer.Write(name ?? "");
			// A null module name is written as "", so the matching ReadString in binary_read
			// always finds a string to read.
			RecordIO.WriteArray(writer, modules, v => writer.Write(v ?? ""));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader reader) {
			name = reader.ReadString();
			modules = RecordIO.ReadArray(reader, r => r.ReadString());
		}

		public string name;

		public string[] modules;
	}
	public sealed class Animations
	{

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void init(AnimationEvent[] elements, BattleClip[] clips) {
			// Assigning through the indexer replaces an earlier entry that has the same key, so
			// the last duplicate wins. A null key makes Dictionary throw.
			foreach (AnimationEvent e in elements)
				DefElement[e.keyname] = e;
			foreach (BattleClip c in clips)
				DefAanimation[c.name] = c;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static Animations() {
			// The static constructor creates both tables before any member of the class is used,
			// so init can run without any setup first.
			DefElement = new Dictionary<string, AnimationEvent>();
			DefAanimation = new Dictionary<string, BattleClip>();
		}

		public static Dictionary<string, AnimationEvent> DefElement;

		public static Dictionary<string, BattleClip> DefAanimation;
	}
	public sealed class AnimatiOne
	{

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AnimatiOne(List<AnimationEvent> events) {
			// Only the reference is stored, so changes the caller makes to the list are seen here
			// too.
			this.events = events;
		}

		public int[] parameters;

		public List<AnimationEvent> events;

		public AnimationSetting setting;
	}
	public sealed class AnimationSetting
	{

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AnimationSetting() {
		}
	}
}

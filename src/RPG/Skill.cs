using System;
using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	/// <summary>
	/// The final skill record. It adds costs, triggers, tags and animation data on top of
	/// UsableItem.
	/// </summary>
	public sealed class Skill : UsableItem, IBinarizable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Skill() {
		}

		/// <summary>
		/// Builds a skill from a string and an int instead of reading it from a stream.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Skill(string x, int y) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void binary_read(BinaryReader reader) {
			base.binary_read(reader);
			pp = reader.ReadInt32();
			mp_cost = reader.ReadInt32();
			hit = reader.ReadInt32();
			message1 = reader.ReadString();
			message2 = reader.ReadString();
			price = reader.ReadInt32();
			resource_type = reader.ReadInt32();
			resource_cost = reader.ReadInt32();
			slot = reader.ReadInt32();
			skill_test = reader.ReadInt32();
			trigger = RecordIO.ReadArray(reader, r => r.ReadInt32());
			tagtest = reader.ReadString();
			tags = RecordIO.ReadArray(reader, r => r.ReadString());
			animation_aperture = reader.ReadString();
			animation_effect = reader.ReadString();
			animation_type = (AnimationType)reader.ReadInt32();
			ranged_bullet_icon = reader.ReadInt32();
			SpecialEffect = (SkillSpecialEffect)reader.ReadInt32();
			effect_icons = RecordIO.ReadArray(reader, r => r.ReadInt32());
			auto_cast = reader.ReadBoolean() ? new Enemy.Action(reader) : null;
			effects = new EffectTable(RecordIO.ReadArray(reader, r => new Effect(r)));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void binary_write(BinaryWriter writer) {
			base.binary_write(writer);
			writer.Write(pp);
			writer.Write(mp_cost);
			writer.Write(hit);
			writer.Write(message1 ?? "");
			writer.Write(message2 ?? "");
			writer.Write(price);
			writer.Write(resource_type);
			writer.Write(resource_cost);
			writer.Write(slot);
			writer.Write(skill_test);
			RecordIO.WriteArray(writer, trigger, v => writer.Write(v));
			writer.Write(tagtest ?? "");
			RecordIO.WriteArray(writer, tags, v => writer.Write(v ?? ""));
			writer.Write(animation_aperture ?? "");
			writer.Write(animation_effect ?? "");
			writer.Write((int)animation_type);
			writer.Write(ranged_bullet_icon);
			writer.Write((int)SpecialEffect);
			RecordIO.WriteArray(writer, effect_icons, v => writer.Write(v));
			writer.Write(auto_cast != null);
			if (auto_cast != null)
				auto_cast.binary_write(writer);
			RecordIO.WriteArray(writer, effects.all.ToArray(), e => e.binary_write(writer));
		}

		public bool triggered_by_targeting {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public bool isPassive {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return slot == 2; }
		}

		/// <summary>
		/// A skill that goes in the item slot of a class (slot 3), held and used up like an item.
		/// </summary>
		public bool is_item_skill() {
			return slot == 3;
		}

		/// <summary>
		/// The ids of the items the skill is made from (its recipe features); empty when none.
		/// </summary>
		public global::System.Collections.Generic.List<int> recipe() {
			var ids = new global::System.Collections.Generic.List<int>();
			var parts = feature(Constants_Item.Feature_Code.Feature_Recipe);
			if (parts != null)
				foreach (int[] p in parts)
					ids.Add(p[0]);
			return ids;
		}

		public bool no_hate {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return (SpecialEffect & SkillSpecialEffect.NoHate) != 0; }
		}

		public int pp;

		/// <summary>
		/// Alignment of the skill's help text (0 left, 1 centre, 2 right); not in the data, so
		/// left unless set.
		/// </summary>
		public int text_align;

		public int mp_cost;

		public int hit;

		public string message1;

		public string message2;

		public int price;

		public int resource_type;

		public int resource_cost;

		public int slot;

		public int skill_test;

		public int[] trigger;

		public string tagtest;

		public string[] tags;

		public string animation_aperture;

		public string animation_effect;

		public AnimationType animation_type;

		public int ranged_bullet_icon;

		public SkillSpecialEffect SpecialEffect;

		public int[] effect_icons;

		/// <summary>
		/// Reuses the enemy Action shape to describe a skill that casts itself.
		/// </summary>
		public Enemy.Action auto_cast;

		/// <summary>
		/// What the skill does outside battle: who learns it and at which level, and the leader
		/// bonuses it gives.
		/// </summary>
		public EffectTable effects = new EffectTable(null);

		/// <summary>
		/// An effect of a skill: its type and two values (for Learning: the actor id and the level).
		/// </summary>
		public sealed class Effect
		{
			public enum Type
			{
				Learning = 0,
				AdvancedLearning = 1,
				Leader = 2,
				LeaderBonusSkill = 3,
			}

			public Type code;

			public int value1;

			public int value2;

			public Effect(Type code, int value1, int value2) {
				this.code = code;
				this.value1 = value1;
				this.value2 = value2;
			}

			public Effect(BinaryReader reader) {
				code = (Type)reader.ReadInt32();
				value1 = reader.ReadInt32();
				value2 = reader.ReadInt32();
			}

			internal void binary_write(BinaryWriter writer) {
				writer.Write((int)code);
				writer.Write(value1);
				writer.Write(value2);
			}

			/// <summary>
			/// Value 0 is value1, value 1 is value2.
			/// </summary>
			public int get(int i) {
				return i == 0 ? value1 : value2;
			}
		}

		/// <summary>
		/// The effects of one type, in order.
		/// </summary>
		public sealed class EffectList : global::System.Collections.Generic.List<Effect>
		{
			/// <summary>
			/// Value i of the first effect; -1 when there is none.
			/// </summary>
			public int get(int i) {
				return Count == 0 ? -1 : this[0].get(i);
			}

			/// <summary>
			/// The first effect that matches, or an effect whose values are the fallback.
			/// </summary>
			public Effect detect(int fallback, global::System.Func<Effect, bool> predicate) {
				foreach (Effect e in this)
					if (predicate(e))
						return e;
				return new Effect(Effect.Type.Learning, fallback, fallback);
			}
		}

		/// <summary>
		/// The effects of a skill, looked up by type.
		/// </summary>
		public sealed class EffectTable
		{
			public readonly global::System.Collections.Generic.List<Effect> all = new global::System.Collections.Generic.List<Effect>();

			public EffectTable(Effect[] effects) {
				if (effects != null)
					all.AddRange(effects);
			}

			public bool TryGetValue(Effect.Type type, out Effect effect) {
				effect = all.Find(e => e.code == type);
				return effect != null;
			}

			public EffectList get(Effect.Type type) {
				EffectList list = new EffectList();
				list.AddRange(all.FindAll(e => e.code == type));
				return list;
			}
		}
	}
}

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
		public sealed override void binary_read(BinaryReader x) {
			base.binary_read(x);
			pp = x.ReadInt32();
			mp_cost = x.ReadInt32();
			hit = x.ReadInt32();
			message1 = x.ReadString();
			message2 = x.ReadString();
			price = x.ReadInt32();
			resource_type = x.ReadInt32();
			resource_cost = x.ReadInt32();
			slot = x.ReadInt32();
			skill_test = x.ReadInt32();
			trigger = RecordIO.ReadArray(x, r => r.ReadInt32());
			tagtest = x.ReadString();
			tags = RecordIO.ReadArray(x, r => r.ReadString());
			animation_aperture = x.ReadString();
			animation_effect = x.ReadString();
			animation_type = (AnimationType)x.ReadInt32();
			ranged_bullet_icon = x.ReadInt32();
			SpecialEffect = (SkillSpecialEffect)x.ReadInt32();
			effect_icons = RecordIO.ReadArray(x, r => r.ReadInt32());
			auto_cast = x.ReadBoolean() ? new Enemy.Action(x) : null;
			effects = new EffectTable(RecordIO.ReadArray(x, r => new Effect(r)));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void binary_write(BinaryWriter x) {
			base.binary_write(x);
			x.Write(pp);
			x.Write(mp_cost);
			x.Write(hit);
			x.Write(message1 ?? "");
			x.Write(message2 ?? "");
			x.Write(price);
			x.Write(resource_type);
			x.Write(resource_cost);
			x.Write(slot);
			x.Write(skill_test);
			RecordIO.WriteArray(x, trigger, v => x.Write(v));
			x.Write(tagtest ?? "");
			RecordIO.WriteArray(x, tags, v => x.Write(v ?? ""));
			x.Write(animation_aperture ?? "");
			x.Write(animation_effect ?? "");
			x.Write((int)animation_type);
			x.Write(ranged_bullet_icon);
			x.Write((int)SpecialEffect);
			RecordIO.WriteArray(x, effect_icons, v => x.Write(v));
			x.Write(auto_cast != null);
			if (auto_cast != null)
				auto_cast.binary_write(x);
			RecordIO.WriteArray(x, effects.all.ToArray(), e => e.binary_write(x));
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

			public Effect(BinaryReader x) {
				code = (Type)x.ReadInt32();
				value1 = x.ReadInt32();
				value2 = x.ReadInt32();
			}

			internal void binary_write(BinaryWriter x) {
				x.Write((int)code);
				x.Write(value1);
				x.Write(value2);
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

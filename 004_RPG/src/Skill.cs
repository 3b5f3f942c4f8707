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
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void binary_write(BinaryWriter x) {
		}

		public bool triggered_by_targeting {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public bool isPassive {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public bool no_hate {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public int pp;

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
	}
}

namespace RPG
{
	/// <summary>
	/// The damage a battler deals, split in parts (hits): for each part its HP damage, MP damage
	/// and element.
	/// </summary>
	public sealed class Damage
	{
		public enum Attribute
		{
			Hp_damage = 0,
			Mp_damage = 1,
			Element = 2,
		}

		public readonly int Realizing_parts;

		private readonly int[,] values;

		public Damage() : this(1)
		{
		}

		public Damage(int parts)
		{
			Realizing_parts = parts;
			values = new int[3, parts];
		}

		public int this[Attribute attribute, int part]
		{
			get { return values[(int)attribute, part]; }
			set { values[(int)attribute, part] = value; }
		}
	}
}

namespace RPG
{
	/// <summary>
	/// Codes of the items' conditions and features.
	/// </summary>
	public static class Constants_Item
	{
		public static class Condition
		{
			public const int None = 0;
			/// <summary>
			/// The item only supports others; its features do not apply to the one who holds it.
			/// </summary>
			public const int Support = 1;
		}

		public static class Feature_Code
		{
			/// <summary>
			/// A feature that turns a skill into another: its values are the old and the new skill id.
			/// </summary>
			public const int Feature_Skill_Change = 1;
			/// <summary>
			/// An ingredient of the item: its value is the id of an item it is made from.
			/// </summary>
			public const int Feature_Recipe = 2;
		}
	}
}

namespace RPG
{
	/// <summary>
	/// The kinds of equipment, in the order of an actor's equipment slots: the weapon, then the
	/// shield, helmet, body armour and accessory (an armour's kind + 1).
	/// </summary>
	public enum EquipType
	{
		WEAPON,
		SHIELD,
		HEAD,
		CHEST,
		ACCESSORY,
	}
}

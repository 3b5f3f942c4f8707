namespace RPG
{
	/// <summary>
	/// One equipment slot of an actor: the item in it (None when empty), the kind of item it takes,
	/// and whether it is blocked against changes.
	/// </summary>
	public sealed class EquipSlot
	{
		/// <summary>
		/// Kind of item a slot holds; a slot kind is also the index of the slot it names (the weapon
		/// slot 0, the armor slots from 1).
		/// </summary>
		public enum IDKind
		{
			Weapon = 0,
			Armor = 1,
			Shield = 2,
			Helmet = 3,
			Body = 4,
		}

		/// <summary>
		/// The slots of the equipment set up last.
		/// </summary>
		public static EquipSlot[] All = new EquipSlot[0];

		public IDKind id_kind;

		public BaseItem item = None.Empty;

		public bool blocked;

		public EquipSlot(IDKind kind) {
			id_kind = kind;
		}

		public int id {
			get { return item.id; }
		}

		/// <summary>
		/// Puts the item (None for null) in the slot, unless the slot is blocked.
		/// </summary>
		public void set_item(BaseItem value) {
			if (!blocked)
				item = value ?? None.Empty;
		}

		/// <summary>
		/// Whether a slot or item of the kind takes armour (anything but the weapon).
		/// </summary>
		public static bool isArmor(EquipType type) {
			return type != EquipType.WEAPON;
		}

		public static bool isWeapon(EquipType type) {
			return type == EquipType.WEAPON;
		}

		public void block() {
			blocked = true;
		}

		public static implicit operator BaseItem(EquipSlot slot) {
			return slot.item;
		}
	}

	/// <summary>
	/// The item of an empty equipment slot.
	/// </summary>
	public sealed class None : BaseItem
	{
		public static readonly None Empty = new None();
	}
}

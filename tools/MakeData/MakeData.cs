// Generator of the game's data files (Content/Data): builds the records and writes them with their own binary_write.
// Compiled only by MakeData.csproj (MAKEDATA), so the tree of the game keeps a single entry point.
#if MAKEDATA
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using RPG;

namespace MakeData
{
	/// <summary>
	/// Writes Data/en/data.bin in the order that Database.load reads it, Data/en/Credits.bin, the
	/// English dictionary Data/en.lcf and the blank pictures that the dictionary and the UI name. The one
	/// argument is the content folder (Content by default).
	/// </summary>
	static class MakeDataProgram
	{
		static void Main(string[] args)
		{
			string content = args.Length > 0 ? args[0] : "Content";
			string data = Path.Combine(content, "Data", "en");
			Directory.CreateDirectory(data);
			using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(data, "data.bin"))))
				WriteDatabase(w);
			using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(data, "Credits.bin"))))
				w.Write(Credits);
			using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(content, "Data", "en.lcf"))))
				EnglishDictionary().binary_write(w);
			foreach (string scope in Scopes)
				WriteBlankPng(content, "Graphics/Emoji/" + scope, 25, 25);
			foreach (KeyValuePair<string, int[]> picture in Pictures)
				WriteBlankPng(content, picture.Key, picture.Value[0], picture.Value[1], picture.Key == "Windowskin_Std" ? (byte)255 : (byte)0);
			Console.WriteLine("Data written to " + Path.GetFullPath(content));
		}

		#region data.bin

		static void WriteDatabase(BinaryWriter w)
		{
			MakeSystem().binary_write(w);
			RecordIO.WriteArray(w, new[] { MakeCommonEvent() }, v => v.binary_write(w));
			RecordIO.WriteArray(w, new[] { MakeVillage(), MakeField() }, v => v.binary_write(w));
			RecordIO.WriteArray(w, MakeActors(), v => v.binary_write(w));
			RecordIO.WriteArray(w, MakeEnemies(), v => v.binary_write(w));
			RecordIO.WriteArray(w, new[] { MakeTroop() }, v => v.binary_write(w));
			RecordIO.WriteArray(w, MakeStates(), v => v.binary_write(w));
			RecordIO.WriteArray(w, new[] { "A", "B", "C", "D" }, v => w.Write(v));
			RecordIO.WriteArray(w, MakeSkills(), v => v.binary_write(w));
			RecordIO.WriteArray(w, MakeClasses(), v => v.binary_write(w));
			RecordIO.WriteArray(w, MakeItems(), v => v.binary_write(w));
			RecordIO.WriteArray(w, MakeWeapons(), v => v.binary_write(w));
			RecordIO.WriteArray(w, MakeArmors(), v => v.binary_write(w));
			// EXP needed for each level, level 0 to 10.
			RecordIO.WriteArray(w, new[] { 0, 0, 30, 80, 150, 240, 360, 510, 690, 900, 1150 }, v => w.Write(v));
			RecordIO.WriteArray(w, new[] { new Race { id = 0, name = "Human", valid_here = true, key_item_tag = "", slot = 0, skill_set = new int[0] } }, v => v.binary_write(w));
			RecordIO.WriteArray(w, new __Field__[0], v => v.binary_write(w));
		}

		/// <summary>
		/// Tile ids of the one tileset: 1 grass, 2 wall (blocks every way), 3 tree top (drawn over
		/// the characters), 4 path, all on its B sheet. Their passage flags are the system's passages
		/// table.
		/// </summary>
		const short GRASS = 1, WALL = 2, TREE_TOP = 3, PATH = 4;

		static ShortTable MakePassages()
		{
			ShortTable t = new ShortTable(8);
			t[WALL, 0, 0] = 0x0f;
			t[TREE_TOP, 0, 0] = 0x10;
			return t;
		}

		static RPG.System MakeSystem()
		{
			RPG.System s = new RPG.System();
			s.game_title = "TallaLor";
			s.version_id = 1;
			s.party_members = new[] { 1, 2 };
			s.elements = new[] { "", "Fire", "Ice", "Thunder" };
			s.switches = new[] { "", "Met the elder", "Counter on", "", "", "", "", "", "", "", "" };
			s.variables = new[] { "", "Talks with the elder", "Counter", "", "", "", "", "", "", "", "" };
			s.passages = new[] { MakePassages() };
			s.tileset_names = new[] { new[] { "", "", "", "", "", "World_B", "", "", "" } };
			s.boat = new RPG.System.Vehicle { character_name = "", bgm = new BGM() };
			s.ship = new RPG.System.Vehicle { character_name = "", bgm = new BGM() };
			s.airship = new RPG.System.Vehicle { character_name = "", bgm = new BGM() };
			s.title_bgm = new BGM("Title", 100, 100);
			s.battle_bgm = new BGM("Battle", 100, 100);
			s.battle_end_me = new ME();
			s.gameover_me = new ME();
			s.sounds = Array.ConvertAll(new[] { "Cursor", "Decision", "Cancel", "Buzzer", "Equip", "Save", "Load", "BattleStart", "Escape", "EnemyAttack", "EnemyDamage", "EnemyCollapse", "ActorDamage", "ActorCollapse", "Recovery", "Miss", "Evasion", "Shop", "UseItem", "UseSkill" }, n => new AudioFile(n, 80, 100));
			s.test_battlers = new RPG.System.TestBattler[0];
			s.test_troop_id = 1;
			s.start_map_id = 1;
			s.start_x = 5;
			s.start_y = 5;
			s.terms = new RPG.System.Terms {
				level = "Level", level_a = "Lv", hp = "HP", hp_a = "HP", mp = "MP", mp_a = "MP",
				atk = "Attack", def = "Defense", spi = "Spirit", agi = "Agility",
				weapon = "Weapon", armor1 = "Shield", armor2 = "Helmet", armor3 = "Armor", armor4 = "Accessory",
				weapon1 = "Weapon 1", weapon2 = "Weapon 2", attack = "Attack", skill = "Skill", guard = "Guard",
				item = "Item", equip = "Equip", status = "Status", save = "Save", game_end = "Game End",
				fight = "Fight", escape = "Escape", new_game = "New Game", @continue = "Continue",
				shutdown = "Shutdown", to_title = "To Title", cancel = "Cancel", gold = "Gold"
			};
			s.battler_name = "";
			s.edit_map_id = 1;
			return s;
		}

		/// <summary>
		/// A parallel common event: while switch 2 is on it counts in variable 2, then turns the
		/// switch off.
		/// </summary>
		static CommonEvent MakeCommonEvent()
		{
			return new CommonEvent {
				id = 1, name = "Counter", trigger = 2, switch_id = 2,
				list = new[] {
					Command(122, 0, 2, 2, 1, 0, 1),
					Command(121, 0, 2, 2, 1),
					Command(0, 0)
				}
			};
		}

		static EventCommand Command(int code, int indent, params object[] parameters)
		{
			return new EventCommand { code = code, indent = indent, parameters = parameters };
		}

		static MoveCommand Move(int code, params object[] parameters)
		{
			return new MoveCommand { code = code, parameters = parameters };
		}

		static MoveRoute Route(bool repeat, bool wait, params MoveCommand[] list)
		{
			return new MoveRoute { repeat = repeat, skippable = true, wait = wait, list = list };
		}

		static Event.Page Page(int trigger, string character, int move_type, MoveRoute route, Event.Page.Condition condition, params EventCommand[] list)
		{
			return new Event.Page {
				trigger = trigger, step_anime = false, move_frequency = 3, priority_type = 1, walk_anime = true,
				move_speed = 3, through = false, move_type = move_type, direction_fix = false, list = list,
				move_route = route ?? Route(true, false, Move(0)),
				graphic = new Event.Page.Graphic { tile_id = 0, character_name = character, character_index = 0, direction = 2, pattern = 0, opacity = 255, blend_type = 0 },
				condition = condition ?? new Event.Page.Condition(), always_on_top = false
			};
		}

		static Event NewEvent(int id, string name, int x, int y, params Event.Page[] pages)
		{
			return new Event { id = id, name = name, x = x, y = y, pages = pages, isFixed = false, toDraw = true };
		}

		/// <summary>
		/// A map with grass on layer 0 and walls around its edge on layer 1.
		/// </summary>
		static Map NewMap(int id, int width, int height)
		{
			Map m = new Map(width, height);
			m.map_id = id;
			m.parallax_name = "";
			for (int x = 0; x < width; x++)
				for (int y = 0; y < height; y++) {
					m.Table[x, y, 0] = GRASS;
					if (x == 0 || y == 0 || x == width - 1 || y == height - 1)
						m.Table[x, y, 1] = WALL;
				}
			return m;
		}

		/// <summary>
		/// Map 1, the village: the elder talks, sets a switch, a variable and his self switch and
		/// then says something else; a sign shows once the switch is on; a villager walks a route;
		/// the gate walks the player a step and takes him to the field.
		/// </summary>
		static Map MakeVillage()
		{
			Map m = NewMap(1, 14, 10);
			m.autoplay_bgm = true;
			m.bgm = new BGM("Village", 100, 100);
			for (int y = 1; y < 9; y++)
				m.Table[7, y, 0] = PATH;
			m.Table[2, 2, 2] = TREE_TOP;
			m.Table[13, 5, 1] = 0;
			m.events[1] = NewEvent(1, "Elder", 4, 3,
				Page(0, "People", 0, null, null,
					Command(101, 0, "", 0, 0, 2),
					Command(401, 0, "Welcome to TallaLor, traveller."),
					Command(401, 0, "The field lies east, past the gate."),
					Command(121, 0, 1, 1, 0),
					Command(122, 0, 1, 1, 1, 0, 1),
					Command(123, 0, "A", 0),
					Command(0, 0)),
				Page(0, "People", 0, null, new Event.Page.Condition { self_switch_valid = true, self_switch_ch = 'A' },
					Command(101, 0, "", 0, 0, 2),
					Command(401, 0, "Good luck on your journey."),
					Command(122, 0, 1, 1, 1, 0, 1),
					Command(0, 0)));
			m.events[2] = NewEvent(2, "Sign", 9, 2,
				Page(0, "", 0, null, new Event.Page.Condition { switch1_valid = true, switch1_id = 1 },
					Command(101, 0, "", 0, 0, 2),
					Command(401, 0, "East: the field. Beware of slimes."),
					Command(0, 0)));
			m.events[3] = NewEvent(3, "Villager", 3, 7,
				Page(0, "People", 3, Route(true, false, Move(3), Move(3), Move(15, 2), Move(2), Move(2), Move(15, 2), Move(0)), null,
					Command(101, 0, "", 0, 0, 2),
					Command(401, 0, "Nice weather today."),
					Command(0, 0)));
			m.events[4] = NewEvent(4, "Gate", 13, 5,
				Page(1, "", 0, null, null,
					Command(205, 0, -1, Route(false, true, Move(12), Move(0))),
					Command(201, 0, 0, 2, 1, 4, 6),
					Command(0, 0)));
			return m;
		}

		/// <summary>
		/// Map 2, the field, where troop 1 is met; the way back takes the player to the village and
		/// turns on the counting common event.
		/// </summary>
		static Map MakeField()
		{
			Map m = NewMap(2, 12, 10);
			m.encounter_list = new[] { 1 };
			m.encounter_step = 30;
			m.Table[0, 4, 1] = 0;
			m.events[1] = NewEvent(1, "Way back", 0, 4,
				Page(1, "", 0, null, null,
					Command(121, 0, 2, 2, 0),
					Command(201, 0, 0, 1, 12, 5, 4),
					Command(0, 0)));
			m.events[2] = NewEvent(2, "Slime", 6, 6,
				Page(0, "Monster", 1, null, null,
					Command(101, 0, "", 0, 0, 2),
					Command(401, 0, "The slime wobbles at you."),
					Command(214, 0),
					Command(0, 0)));
			return m;
		}

		/// <summary>
		/// An actor's parameters by level 0 to 10, in the rows that its stats read (maxhp, maxsp, mig,
		/// luk, cha, ski, hea, cons, rfx, agi, mag, spd): HP, MP, might, agility and magic grow by a
		/// tenth a level, the others stay at 5 (speed at 0).
		/// </summary>
		static Table Parameters(int hp, int mp, int mig, int agi, int mag)
		{
			int[] base_values = { hp, mp, mig, 5, 5, 5, 5, 5, 5, agi, mag, 0 };
			Table t = new Table(base_values.Length, 11);
			for (int p = 0; p < base_values.Length; p++)
				for (int level = 0; level < 11; level++)
					t[p, level, 0] = p < 3 || p > 8 ? base_values[p] + base_values[p] * level / 10 : base_values[p];
			return t;
		}

		static RPG.Actor[] MakeActors()
		{
			return new[] {
				new RPG.Actor { id = 1, name = "Aldo", class_id = 1, initial_level = 1, exp_basis = 25, exp_inflation = 35,
					character_name = "Actor1", character_index = 0, face_name = "Actor1", face_index = 0,
					parameters = Parameters(120, 20, 14, 10, 8), weapon_id = 1, armor1_id = 0, armor2_id = 0, armor3_id = 1, armor4_id = 0,
					skills_set = new List<int> { 1 }, races = new[] { 0 }, exp_accel_a = 1f, exp_accel_b = 1f, exp_base = 1f, rest = LevelUpPoints() },
				new RPG.Actor { id = 2, name = "Lia", class_id = 2, initial_level = 1, exp_basis = 25, exp_inflation = 35,
					character_name = "Actor1", character_index = 1, face_name = "Actor1", face_index = 1,
					parameters = Parameters(90, 45, 9, 12, 15), weapon_id = 2, armor1_id = 0, armor2_id = 2, armor3_id = 0, armor4_id = 0,
					skills_set = new List<int> { 2 }, races = new[] { 0 }, exp_accel_a = 1f, exp_accel_b = 1f, exp_base = 1f, rest = LevelUpPoints() }
			};
		}

		/// <summary>
		/// Levels that EXP raises: no level-up points to spend (none for a one-level gain, none for more).
		/// </summary>
		static Rest LevelUpPoints()
		{
			return new Rest { param_plus = new[] { 0, 0 }, chosen_leveling = new int[0] };
		}

		/// <summary>
		/// A record that only has a reading constructor, made by reading the values written.
		/// </summary>
		static T Read<T>(Func<BinaryReader, T> read, Action<BinaryWriter> write)
		{
			MemoryStream s = new MemoryStream();
			BinaryWriter w = new BinaryWriter(s);
			write(w);
			w.Flush();
			s.Position = 0;
			return read(new BinaryReader(s));
		}

		static RPG.Enemy.Action Attack()
		{
			return new RPG.Enemy.Action { kind = 0, basic = 0, skill_id = 0, rating = 5 };
		}

		/// <summary>
		/// An enemy of level 1 whose HP and MP are about its health: the formula (mod + 4 + 4 * level)
		/// / 4 * 2 * basic gives 4 * basic at level 1 with no modifier.
		/// </summary>
		static RPG.Enemy MakeEnemy(int id, string name, int might, int health, int agility, int exp, int gold)
		{
			return new RPG.Enemy {
				id = id, name = name, battler_name = name, loc_name = name, battler_hue = 0,
				might = might, luck = 5, charisma = 5, skill = 5, health = health, constitution = 5, reflex = 5, agility = agility,
				exp = exp, gold = gold,
				drop_items = new[] { Read(r => new RPG.Enemy.DropItem(r), w => { w.Write(1); w.Write(1); w.Write(1); w.Write(50); w.Write(1); }) },
				element_ranks = new Table(4), state_resists = new int[0], actions = new[] { Attack() },
				note = "", weapon = 0, priority = 0, tags = new List<string>(), level = 1f, basic = health / 4,
				ratio_no_in_party = 0f, odds = 0, hp_mod = 0, mp_mod = 0, Traits = EnemyTraits(), Element_set = new List<int>()
			};
		}

		/// <summary>
		/// Four traits; the fourth names the element (Fire) that raises an enemy's threat more.
		/// </summary>
		static RPG.Enemy.Trait[] EnemyTraits()
		{
			return new[] { new RPG.Enemy.Trait(), new RPG.Enemy.Trait(), new RPG.Enemy.Trait(), new RPG.Enemy.Trait { dataID = 1 } };
		}

		static RPG.Enemy[] MakeEnemies()
		{
			return new[] { MakeEnemy(1, "Slime", 8, 40, 6, 12, 10), MakeEnemy(2, "Bat", 10, 30, 14, 15, 12) };
		}

		static RPG.Troop MakeTroop()
		{
			return new RPG.Troop {
				id = 1, name = "Slimes and a bat",
				members = new[] {
					new RPG.Member { enemy_id = 1, x = 120, y = 160 },
					new RPG.Member { enemy_id = 1, x = 220, y = 160 },
					new RPG.Member { enemy_id = 2, x = 170, y = 100 }
				},
				pages = new[] { new RPG.Page { condition = new RPG.Page.Condition(), span = 0, list = new[] { Command(0, 0) } } }
			};
		}

		static RPG.State MakeState(int id, string name, int restriction, bool slip, string message1, string message2, string message3, string message4)
		{
			return new RPG.State {
				id = id, name = name, icon_index = 16 + id, restriction = restriction, priority = 10, loc_name = name,
				parameters = new int[0], slip_damage = slip, battle_only = !slip, hold_turn = slip ? 0 : 3, auto_release_prob = slip ? 0 : 100,
				message1 = message1, message2 = message2, message3 = message3, message4 = message4,
				element_set = new int[0], state_set = new int[0], note = "", slip_damage_ratio = slip ? 10 : 0
			};
		}

		static RPG.State[] MakeStates()
		{
			return new[] {
				MakeState(1, "Knocked out", 4, false, " falls!", " is slain!", "", " revives!"),
				MakeState(2, "Poison", 0, true, " is poisoned!", " is poisoned!", "", " is no longer poisoned.")
			};
		}

		static void Usable(UsableItem u, int id, string name, string description, int icon, int scope, int occasion, int base_damage)
		{
			u.id = id; u.name = name; u.loc_name = name; u.loc_name_short = name; u.icon_index = icon;
			u.description = description; u.note = ""; u.category = ""; u.features = new int[0][];
			u.scope = scope; u.occasion = occasion; u.speed = 0; u.animation_id = 0; u.base_damage = base_damage;
			u.variance = 20f; u.atk_f = 0f; u.element_set = new int[0]; u.plus_state_set = new int[0]; u.minus_state_set = new int[0];
		}

		static RPG.Skill[] MakeSkills()
		{
			RPG.Skill strike = new RPG.Skill { mp_cost = 4, hit = 95, message1 = " strikes hard!", message2 = "", physical_attack = true,
				trigger = new int[0], tagtest = "", tags = new string[0], animation_aperture = "", animation_effect = "", effect_icons = new int[0],
				effects = new RPG.Skill.EffectTable(null) };
			Usable(strike, 1, "Strike", "A heavy blow to one enemy.", 1, 1, 1, 30);
			strike.atk_f = 1f;
			RPG.Skill heal = new RPG.Skill { mp_cost = 6, hit = 100, message1 = " casts Heal!", message2 = "",
				trigger = new int[0], tagtest = "", tags = new string[0], animation_aperture = "", animation_effect = "", effect_icons = new int[0],
				effects = new RPG.Skill.EffectTable(null) };
			Usable(heal, 2, "Heal", "Restores the HP of one ally.", 2, 7, 0, -40);
			return new[] { strike, heal };
		}

		static RPG.Class MakeClass(int id, string name, int[] weapons, int[] armors, int skill_id)
		{
			return new RPG.Class {
				id = id, name = name, position = 0, weapon_set = weapons, armor_set = armors,
				element_ranks = new Table(4), state_ranks = new Table(3),
				learnings = new[] { Read(r => new Learning(r), w => { w.Write(1); w.Write(skill_id); }) },
				skill_name_valid = false, skill_name = "", exp = Array.ConvertAll(new int[31], level => 40), tags = new string[0],
				character_name = "Actor1", character_index = id - 1, face_name = "Actor1", face_index = id - 1
			};
		}

		static RPG.Class[] MakeClasses()
		{
			return new[] { MakeClass(1, "Warrior", new[] { 1 }, new[] { 1 }, 1), MakeClass(2, "Mage", new[] { 2 }, new[] { 2 }, 2) };
		}

		static RPG.Item MakeItem(int id, string name, string description, int price, int hp, int mp)
		{
			RPG.Item i = new RPG.Item { price = price, consumable = true, hp_recovery = hp, mp_recovery = mp };
			Usable(i, id, name, description, 64 + id, 7, 0, 0);
			return i;
		}

		static RPG.Item[] MakeItems()
		{
			return new[] { MakeItem(1, "Potion", "Restores 50 HP.", 20, 50, 0), MakeItem(2, "Ether", "Restores 20 MP.", 40, 0, 20) };
		}

		static void Equipment(Equip e, int id, string name, string description, int kind, int price, int param_index, int param_change)
		{
			e.id = id; e.name = name; e.loc_name = name; e.loc_name_short = name; e.icon_index = 96 + id;
			e.description = description; e.note = ""; e.category = ""; e.kind = kind; e.features = new int[0][];
			e.price = price; e.param_index = param_index; e.param_change = param_change;
			e.element_set = new int[0]; e.state_set = new int[0];
		}

		static RPG.Weapon[] MakeWeapons()
		{
			RPG.Weapon sword = new RPG.Weapon { animation_effect = "" };
			Equipment(sword, 1, "Short Sword", "A plain iron blade.", 0, 50, 2, 6);
			RPG.Weapon staff = new RPG.Weapon { animation_effect = "" };
			Equipment(staff, 2, "Oak Staff", "A staff that helps spells.", 0, 40, 4, 5);
			return new[] { sword, staff };
		}

		static RPG.Armor[] MakeArmors()
		{
			RPG.Armor vest = new RPG.Armor();
			Equipment(vest, 1, "Leather Vest", "Light body armour.", 2, 40, 3, 4);
			RPG.Armor cap = new RPG.Armor();
			Equipment(cap, 2, "Cloth Cap", "A soft cap.", 1, 20, 3, 2);
			return new[] { vest, cap };
		}

		#endregion

		const string Credits =
			"TallaLor\n" +
			"\n" +
			"Game design and programming\n" +
			"The TallaLor team\n" +
			"\n" +
			"Linux port\n" +
			"The TallaLor team\n" +
			"\n" +
			"Font\n" +
			"DejaVu Sans (DejaVu fonts team)\n" +
			"\n" +
			"Libraries\n" +
			"MonoGame, SharpZipLib\n" +
			"\n" +
			"Thank you for playing!";

		#region en.lcf

		/// <summary>
		/// The emoji that the text box offers (Graphics/Emoji/NAME.png).
		/// </summary>
		static readonly string[] Scopes = { "smile", "sad", "angry" };

		/// <summary>
		/// The keys that Vocab and Strings look up, with their English texts.
		/// </summary>
		static Common.LocalDictionary EnglishDictionary()
		{
			Common.LocalDictionary d = new Common.LocalDictionary();
			Action<string, string[]> add = (key, texts) => d[key] = texts;
			Action<string, string> one = (key, text) => d[key] = new[] { text };

			one("game_service", "Game Center");
			one("map_equips_format", "{0} equips {1}");
			one("shop_now_has", "Now has");
			one("shop_equip", "Equip");
			one("shop_you_own_this_already", "You own this already.");
			one("shop_you_own_better_already", "You own a better one already.");
			one("shop_how_can_i_help_you", "How can I help you?");
			one("shop_buy_format", "Buy {0} for {1}?");
			one("pow_healing_skill", "Healing skill");
			one("master_selection2", "Choose a master");
			one("pow_special_attack", "Special attack");
			one("clchange_unlocked_powers", "Unlocked powers");
			one("clchange_equipped", "Equipped");
			one("clchange_class_locked", "This class is locked.");
			one("clchange_equipped_format", "Equipped: {0}");
			one("clchange_current_cristals", "Current crystals");
			one("clchange_required_cristals", "Required crystals");
			one("clchange_levelup", "Level up");
			one("clchange_equip", "Equip");
			one("pow_use_on_everyone", "Use on everyone");
			one("pow_use_on_target", "Use on target");
			one("pow_unequip", "Unequip");
			one("pow_equip", "Equip");
			one("pow_desc_passive", "Passive");
			one("pow_desc_cost_format", "Cost: {0}");
			one("pow_desc_mod_format", "Modifier: {0}");
			one("pow_desc_basedmg_format", "Base damage: {0}");
			one("pow_desc_states", "States");
			one("pow_desc_specials", "Specials");
			one("pow_desc_targets_mp", "Targets MP");
			one("soc_account_create_plus", "Create an account");
			one("soc_fri_send_new_request", "Send a new request");
			one("soc_friend_list", "Friend list");
			one("soc_INCOMING_REQUESTS", "INCOMING REQUESTS");
			one("soc_fri_accept", "Accept");
			one("soc_fri_refuse", "Refuse");
			one("soc_fri_refuse_ban", "Refuse and ban");
			one("soc_FRIEND_LIST", "FRIEND LIST");
			one("soc_fri_remove", "Remove");
			one("soc_REQUESTS_SENT", "REQUESTS SENT");
			one("soc_fri_unban_user", "Unban user");
			one("soc_register", "Register");
			one("soc_link_to_account", "Link to account");
			one("soc_change_password", "Change password");
			one("soc_recover_password", "Recover password");
			one("soc_affinity_format", "Affinity: {0}");
			one("item_found_for", "Item found for");
			one("resources_drop_format", "{0} x{1}");
			one("bset_items", "Items");
			one("bset_active", "Active");
			one("bset_passive", "Passive");
			one("bset_available", "Available");
			one("mm_battle_setup", "Battle setup");
			one("account_recover", "Recover account");
			one("account_create", "Create account");
			one("account_password_change", "Change password");
			one("account_login", "Log in");
			one("account_unregister", "Unregister");
			one("account_delete", "Delete account");
			one("account_register", "Register");
			one("inv_resources", "Resources");
			one("inv_keyitems", "Key items");
			one("inv_gems", "Gems");
			one("inv_urns", "Urns");
			one("opt_performances", "Performance");
			one("opt_low_memory", "Low memory");
			one("opt_buffered_scaling", "Buffered scaling");
			one("opt_menu_background", "Menu background");
			one("opt_lighting", "Lighting");
			one("opt_tile_buffering", "Tile buffering");
			one("opt_advanced", "Advanced");
			one("opt_reset", "Reset");
			one("mm_social", "Social");
			one("soc_manage_account", "Manage account");
			one("soc_manage_game", "Manage game");
			one("soc_change_account", "Change account");
			one("soc_friends", "Friends");
			one("soc_refresh", "Refresh");
			one("soc_message", "Message");
			one("soc_message_create", "New message");
			one("soc_message_pattern", "{0}: {1}");
			one("soc_message_sentence1", "Good game!");
			one("soc_message_sentence2", "Well played!");
			one("soc_message_sentence3", "Let's play again!");
			one("soc_manage_messages", "Manage messages");
			one("credits", "Credits");
			one("shutdown", "Shutdown");
			one("to_title", "To Title");
			one("resume", "Resume");
			one("File", "Save");
			one("SaveMessage", "Save to which file?");
			one("LoadMessage", "Load which file?");
			one("LevelUp", "Level up!");
			one("gold", "Gold");

			add("Scopes", Scopes);
			add("achi", new[] { "First steps", "Elder's word", "Slime hunter" });
			add("achi_descr", new[] { "Start a new game.", "Talk to the elder.", "Win a battle against slimes." });
			add("charName", new[] { "Aldo", "Lia" });
			add("stringhe_efficacia", new[] { "Weak", "Normal", "Strong" });
			one("affinity", "Affinity");
			add("soc_report_problem", new[] { "Report a problem", "Describe the problem", "Send" });
			add("matchmaking_versusWindow", new[] { "Versus", "Waiting for an opponent", "Cancel" });
			add("adv_description", new[] { "Get the full game", "More quests and heroes" });
			one("tags", "Tags");
			add("ladder", new[] { "Ladder", "Rank", "Name", "Points" });
			add("register_message", new[] { "Registration", "Choose a name and a password." });
			add("feedback", new[] { "Feedback", "Write your feedback", "Send", "Thank you for your feedback!" });
			add("perkArray", new[] { "Perks", "Active perks", "No perk" });
			one("Causes", "Causes");
			add("recover", new[] { "Recover", "Recover the account", "Cancel" });
			add("deleteConfirm", new[] { "Delete this file?", "Yes", "No" });
			add("class_slot_types", new[] { "Active", "Passive", "Special" });
			add("ResignDefeat", new[] { "Resign?", "Yes", "No" });
			add("new_season", new[] { "A new season has begun!", "Your rank has been reset." });
			add("mail_options", new[] { "Read", "Delete", "Close" });
			add("menu_commands", new[] { "Items", "Skills", "Equip", "Status", "Options", "Save", "Quit" });
			add("beta_language_notice", new[] { "This language is in beta.", "Some texts may be missing." });
			add("actionCondition", new[] { "Always", "HP below", "MP below", "Turn" });
			add("selectOpponentOptions", new[] { "Random opponent", "Friend", "Cancel" });
			add("scene_content_states", new[] { "Checking content", "Downloading", "Extracting", "Done", "Failed" });
			add("matchmaking_options", new[] { "Find a match", "Settings", "Back" });
			add("userscreen_options", new[] { "Profile", "Friends", "Messages", "Back" });
			add("soc_chat", new[] { "Chat", "Write a message", "Send" });
			add("option_cats", new[] { "Game", "Sound", "Display", "Account" });
			one("class_newslot_format", "New slot at level {0}");
			add("categorie_perks", new[] { "Attack", "Defense", "Support" });
			add("MightDesc", new[] { "Might", "Raises the damage of physical attacks." });
			add("LuckDesc", new[] { "Luck", "Raises the chance of critical hits and drops." });
			add("CharismaDesc", new[] { "Charisma", "Improves prices and the mood of allies." });
			add("SkillDesc", new[] { "Skill", "Raises the accuracy of attacks." });
			add("HealthDesc", new[] { "Health", "Raises the maximum HP." });
			add("ConstitutionDesc", new[] { "Constitution", "Lowers the damage taken." });
			add("ReflexDesc", new[] { "Reflex", "Raises the chance to dodge." });
			add("AgilityDesc", new[] { "Agility", "Lets the character act sooner." });
			add("loading_dots", new[] { "Loading", "Loading.", "Loading..", "Loading..." });
			add("feedback_fail", new[] { "The feedback could not be sent.", "Try again later." });
			add("battleResult_manage", new[] { "Continue", "Replay", "Back" });
			add("animations", new[] { "Animations on", "Animations off" });
			add("scene_content_downloading", new[] { "Downloading content", "Please wait" });
			add("input_options", new[] { "Touch", "Buttons", "Keyboard" });
			add("account_options", new[] { "Log in", "Register", "Log out" });
			add("socialDetail_manage", new[] { "Challenge", "Send a message", "Remove friend", "Back" });
			add("cloud_save_options", new[] { "Upload", "Download", "Cancel" });

			one("overwrite_with_local_saves_confirmation_message", "Overwrite the cloud saves with the saves on this device?");
			one("instruction_overwrite_with_local_saves", "Keep the saves on this device");
			one("overwrite_with_cloud_saves_confirmation_message", "Overwrite the saves on this device with the cloud saves?");
			one("instruction_overwrite_with_cloud_saves", "Keep the cloud saves");
			one("cloud_saves_time", "Cloud saves: {0}");
			one("local_saves_time", "Saves on this device: {0}");
			one("save_file_not_exists", "The save file does not exist.");
			one("create_a_new_save_file", "Create a new save file");
			one("text_sheet_will_not_be_updated_automatically", "The text sheet will not be updated automatically.");
			one("upload_bad_data", "The save data could not be uploaded.");
			one("previous_slots_may_have_suffered_from_the_same_episode", "Previous slots may have suffered from the same problem.");
			one("I_Is_John_Or_Jane_", "Are you John or Jane?");
			one("Im_John_", "I'm John.");
			one("Im_Jane_", "I'm Jane.");
			one("I_See", "I see.");
			one("Cancel", "Cancel");
			one("Yes", "Yes");
			one("No", "No");
			one("Saved", "Saved");
			return d;
		}

		#endregion

		#region blank pictures

		/// <summary>
		/// The pictures that the UI loads by a fixed name and cannot do without, with their sizes:
		/// window skins (32-pixel parts), the icon sheet (32-pixel icons, 16 a row), the number
		/// sheet (30 digits of 19 x 14 a row), the online status icons (24 pixels), the arrow and the
		/// tileset's B sheet (32-pixel tiles, two halves of 8 x 16).
		/// </summary>
		static readonly Dictionary<string, int[]> Pictures = new Dictionary<string, int[]> {
			{ "Windowskin_Std", new[] { 128, 128 } },
			{ "Graphics/System/WindowMessage", new[] { 128, 128 } },
			{ "Graphics/System/Message/WindowMessage", new[] { 128, 128 } },
			{ "Graphics/System/IconSet", new[] { 512, 512 } },
			{ "Graphics/System/ExtendedArrow", new[] { 32, 32 } },
			{ "Graphics/Icons/OnlineStatus", new[] { 96, 24 } },
			{ "Graphics/Tilesets/World_B", new[] { 512, 512 } },
			{ "Manager/BPG_Icon_Numero", new[] { 570, 56 } }
		};

		/// <summary>
		/// A fully transparent RGBA PNG of the given size, at name + ".png" in the content folder; with
		/// fill 255 it is white instead, as the standard window skin, whose parts (cursor, border,
		/// background) the windows draw tinted.
		/// </summary>
		static void WriteBlankPng(string content, string name, int width, int height, byte fill = 0)
		{
			string path = Path.Combine(content, name + ".png");
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			using (BinaryWriter w = new BinaryWriter(File.Create(path))) {
				w.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
				MemoryStream header = new MemoryStream();
				WriteBigEndian(header, width);
				WriteBigEndian(header, height);
				header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
				Chunk(w, "IHDR", header.ToArray());
				MemoryStream pixels = new MemoryStream();
				using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
					for (int y = 0; y < height; y++) {
						z.WriteByte(0);
						z.Write(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Repeat(fill, width * 4)), 0, width * 4);
					}
				Chunk(w, "IDAT", pixels.ToArray());
				Chunk(w, "IEND", new byte[0]);
			}
		}

		static void WriteBigEndian(Stream s, int v)
		{
			s.WriteByte((byte)(v >> 24));
			s.WriteByte((byte)(v >> 16));
			s.WriteByte((byte)(v >> 8));
			s.WriteByte((byte)v);
		}

		static void Chunk(BinaryWriter w, string type, byte[] data)
		{
			MemoryStream s = new MemoryStream();
			WriteBigEndian(s, data.Length);
			byte[] typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
			s.Write(typeBytes, 0, 4);
			s.Write(data, 0, data.Length);
			byte[] crcInput = new byte[4 + data.Length];
			Array.Copy(typeBytes, crcInput, 4);
			Array.Copy(data, 0, crcInput, 4, data.Length);
			WriteBigEndian(s, (int)Crc32(crcInput));
			w.Write(s.ToArray());
		}

		static uint Crc32(byte[] data)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in data) {
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return ~crc;
		}

		#endregion
	}
}
#endif

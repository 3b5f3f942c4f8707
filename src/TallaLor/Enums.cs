namespace TallaLor
{
	/// <summary>
	/// The kind of event that can trigger an achievement check.
	/// </summary>
	public enum AchievementContext
	{
		EnemyCount,
		Escape,
		Online_battles_win,
		SidequestStateChanged,
		SkillLearnt,
	}

	public enum BattleEvent_Type
	{
		Battler_Turn,
		State_Removal,
		Escape,
		Skill_Effect,
		Return_Animation,
		Skill_CastingInterrupt,
		Battler_Turn_Preview,
		Battler_Target_Preview,
		Slip_Damage,
		Return_From_Interrupt,
		Forced_Action,
		Forced_Death,
	}

	/// <summary>
	/// How a battle ended, and why.
	/// </summary>
	public sealed class BattleResult
	{
	public enum Outcome
	{
		Win,
		Escape,
		Defeat,
		Draw,
	}
		public enum Reasons
		{
			NONE,
			ACTORS_FLED,
		}
		public Reasons reason;
		public BattleResult(Reasons reason)
		{
			this.reason = reason;
		}

		/// <summary>
		/// Of a ranked battle: seconds until the server's answer to the result is expected, the
		/// opponent, the opponent's difficulty rank and the rank points won.
		/// </summary>
		public float expected_message;
		public Opponent oppo;
		public int difficulty_rank;
		public int ranking_points;

		/// <summary>
		/// Of a ranked battle sent to the server: the file it is kept in, the battle's spin-up id,
		/// the damage dealt, the actor that represented the player and the opponent's name.
		/// </summary>
		public string save_filename;
		public string hashSpinUpId;
		public int damageDealt;
		public int representative;
		public string opponent;

		public BattleResult Clone()
		{
			return (BattleResult)MemberwiseClone();
		}

		/// <summary>
		/// The opponent of a ranked battle.
		/// </summary>
		public sealed class Opponent
		{
			/// <summary>
			/// Rank points that beating this opponent gives.
			/// </summary>
			public int rp_on_victory;

			public int victory_RP()
			{
				return rp_on_victory;
			}
		}
	}

	/// <summary>
	/// What the frame is drawn into: Menu, Map or Null (none). Reset leaves the current one;
	/// ForceScreenDrawContext also points drawing back at the screen.
	/// </summary>
	public sealed class DrawContext
	{
		public static readonly DrawContext Menu = new DrawContext(), Map = new DrawContext(), Null = new DrawContext();
		public static DrawContext Current = Null;

		public static void Reset()
		{
			Current = Null;
		}

		public static void ForceScreenDrawContext()
		{
			Reset();
			Game1.Instance1.GraphicsDevice.SetRenderTarget(null);
		}
	}

	/// <summary>
	/// None means no file error happened.
	/// </summary>
	public enum FileError
	{
		Load,
		Generic,
		None,
	}

	/// <summary>
	/// The player's gender, told to the analytics.
	/// </summary>
	public enum Gender
	{
		MALE,
		FEMALE,
		OTHER,
	}

	/// <summary>
	/// Where the game was resumed from; NotSet means no scene was recorded, and load_complete
	/// restores navigation from it.
	/// </summary>
	public enum FromScene
	{
		Title,
		Menu,
		Pause,
		Event,
		NotSet,
	}

	internal enum MessageBehaviour
	{
		StayExplosion,
		ExitTop,
		StayFade,
		ThrowBounceLeft,
		ThrowBounceRight,
		Stay,
	}

	internal enum MovementType
	{
		Uniform,
		Curves,
		FOLLOW_PARENT,
		SURROUND,
	}

	internal enum PositionType
	{
		Relative,
		Absolute,
		TOP,
		WALK,
	}

	public enum Scene_Type
	{
		Map,
		Battle,
		Shop,
		Menu,
		BATTLE = Battle,
		LADDER,
		SWITCH,
		CHAT,
		CREDITS,
		File,
		Gameover,
		Log,
		NULL,
		D2_NewVictory,
		Startup,
		TITLE,
		Victory_Online,
		Messages,
		SocialResult,
		THREE_OPP_SELECTION,
	}

	public enum Screen_Type
	{
		FullScreen,
		MenuScreen,
		GamePlayScreen,
		FullResolution,
		MENU,
		CHAT,
		Codex,
		FullMenu,
		SaveLoad,
		World,
		SCREEN_UP,
		SCREEN_DOWN,
	}

	public enum SpecialEffect
	{
		NONE,
		HEAT,
	}

	/// <summary>
	/// False stands for no stick direction.
	/// </summary>
	public enum Sticks
	{
		LeftStickLeft,
		LeftStickRight,
		LeftStickUp,
		LeftStickDown,
		LeftStickResting,
		LeftStickActive,
		LeftStickHolding,
		RightStickLeft,
		RightStickRight,
		RightStickUp,
		RightStickDown,
		RightStickResting,
		RightStickActive,
		False,
		LEFT_BUTTON,
		RIGHT_BUTTON,
		UP_BUTTON,
		DOWN_BUTTON,
		LEFT_BUTTON2,
		RIGHT_BUTTON2,
		UP_BUTTON2,
	}

	public enum TransitionBehaviour
	{
		none,
		left,
		top,
		right,
		bottom,
		topleft,
		topright,
		bottomright,
		bottomleft,
		Normal,
	}

	public enum Unit_Type
	{
		Party,
		Troop,
		Local_Unit,
		Remote_Unit,
		Custom,
	}

	public enum Patch_Type
	{
		poptype,
	}

	public delegate void dealDamageDelegate(Game_Battler battler);
}

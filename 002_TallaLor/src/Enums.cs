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

	public enum BattleResult
	{
		Win,
		Escape,
		Defeat,
		Draw,
	}

	public enum DrawContext
	{
		Menu,
		Map,
		Null,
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
	}

	internal enum PositionType
	{
		Relative,
		Absolute,
	}

	public enum Scene_Type
	{
		Map,
		Battle,
		Shop,
		Menu,
	}

	public enum Screen_Type
	{
		FullScreen,
		MenuScreen,
		GamePlayScreen,
		FullResolution,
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
	}

	public enum Unit_Type
	{
		Party,
		Troop,
		Local_Unit,
		Remote_Unit,
		Custom,
	}

	public delegate void dealDamageDelegate(Game_Battler battler);
}

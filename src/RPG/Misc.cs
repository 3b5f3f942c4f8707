namespace RPG
{
	/// <summary>
	/// Event helpers the actor's level-up and skill code uses.
	/// </summary>
	internal static class Misc
	{
		/// <summary>
		/// Raised when the party's gear or its stats changed (after battle recovery), so what
		/// shows them is drawn anew.
		/// </summary>
		internal static bool gearChanged;

		/// <summary>
		/// Sets how the queued message texts close: by the player (true) or by themselves (false).
		/// </summary>
		internal static void apply_messages(bool user_close)
		{
			TallaLor.Globals.game_message.close_mode = user_close ? TallaLor.Messages_Manager.CloseMode.UserClose : TallaLor.Messages_Manager.CloseMode.AutoClose;
		}

		/// <summary>
		/// A condition on a place: param[0] the slot, param[1] the skill, param[2] the map id.
		/// </summary>
		internal sealed class ConditionalBranch
		{
			public int[] param = new int[3];

			/// <summary>
			/// The map the condition names.
			/// </summary>
			public int map_id
			{
				get { return param[2]; }
			}
		}
	}
}

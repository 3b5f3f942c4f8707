namespace TallaLor
{
	/// <summary>
	/// The achievement service Globals.AchiProvider talks to; CreateInstance gives the Game Center one.
	/// </summary>
	public abstract class AchievementProviderBase
	{
		public abstract bool CanDisconnect { get; }
		public abstract bool Connected { get; }
		public abstract void Connect();
		public abstract void publish_steps(int achi_id, int steps, int max_steps);
		public abstract void reset_achievements();

		public static AchievementProviderBase CreateInstance(Game1 game)
		{
			return new AchievementProvider(game);
		}
	}
}

namespace TallaLor
{
	/// <summary>
	/// The ad slot Globals.AdProvider holds. Nothing in the game shows an ad through it.
	/// </summary>
	public class AdProviderBase
	{
		public static AdProviderBase CreateInstance(Game1 game)
		{
			return new AdProviderBase();
		}
	}
}

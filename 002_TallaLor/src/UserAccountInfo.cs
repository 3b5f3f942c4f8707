namespace TallaLor
{
	/// <summary>
	/// The account the player is logged in with on the game's server.
	/// </summary>
	internal static class UserAccountInfo
	{
		public static bool UserLogged;
		public static string UserName;
		public static bool IsGuest;
	}
}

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
		/// <summary>
		/// "R" for a registered account, "G" for a guest; the encrypted character and password; the
		/// role-play class; the currency won online.
		/// </summary>
		public static string UserType;
		public static string UserCharacter;
		public static int UserRoleplayClass;
		public static string UserEncryptedPassword;
		public static int SoftCurrency;
		/// <summary>
		/// The name the other players see.
		/// </summary>
		public static string DisplayName;
	}
}

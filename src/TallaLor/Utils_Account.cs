namespace TallaLor
{
	internal static partial class Utils
	{
		/// <summary>
		/// Key of the user defaults that keeps the name of the account last logged in.
		/// </summary>
		internal const string Username = "Username";
	}
}

namespace TallaLor
{
	/// <summary>
	/// Texts of the online screens.
	/// </summary>
	internal static partial class GameTexts
	{
		public const string CHAT_FAIL_POST = "The message could not be sent.";
		public const string CHAT_WAIT_NEWMESSAGES = "Waiting for new messages...";
	}
}

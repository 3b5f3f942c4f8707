namespace TallaLor
{
	/// <summary>
	/// Texts of the online screens.
	/// </summary>
	internal static partial class GameTexts
	{
		public const string CHAT_FAIL_POST = "The message could not be sent.";
		public const string CHAT_WAIT_NEWMESSAGES = "Waiting for new messages...";
		public const string VICTORY_ON_ARENA_ATTACK = "Victory in the arena against an opponent of rank ";
		/// <summary>
		/// _AS_ is replaced by the rank points before the battle, _AA_ by the points won.
		/// </summary>
		public const string VICTORY_ON_ARENA_RP_MESSAGE = "Rank points: _AS_ + _AA_";
		public const string VICTORY_ON_LEADER = "Ladder position: ";
		/// <summary>
		/// Heading of the popup that shows a new mail.
		/// </summary>
		public const string MESSAGE_NEW = "New message";
	}
}

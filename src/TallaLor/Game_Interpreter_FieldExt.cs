namespace TallaLor
{
	/// <summary>
	/// Move codes that the field (map) side of the interpreter queues in a move list.
	/// </summary>
	internal static class Game_Interpreter_FieldExt
	{
		internal enum MoveTypes
		{
			/// <summary>
			/// Code 0 ends a route: a queued move that does nothing.
			/// </summary>
			Nothing = 0,
		}
	}
}

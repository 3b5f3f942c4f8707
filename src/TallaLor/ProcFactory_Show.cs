namespace TallaLor
{
	static partial class ProcFactory
	{
		/// <summary>
		/// Shows the error of a step to the player; the step fails once the box is closed.
		/// </summary>
		private static void e_showstuff(string msg, ProcedureNodeCallback callback)
		{
			new QuestionBoxProcedureNode(msg, (int answer) => callback(false)).execute();
		}

		/// <summary>
		/// After a step that mends an error: success when it was mended, else the error is shown
		/// and the step fails.
		/// </summary>
		private static void e_showstuff_pre(string msg, bool mended, ProcedureNodeCallback callback)
		{
			if (mended)
			{
				callback(true);
				return;
			}
			e_showstuff(msg, callback);
		}
	}
}

namespace TallaLor
{
	/// <summary>
	/// The message font's character effect: while on (the \a text code), letters are drawn as a
	/// character's words, in the system colour.
	/// </summary>
	internal static class EDFont
	{
		public static bool NCcharacterEffect;
	}
}

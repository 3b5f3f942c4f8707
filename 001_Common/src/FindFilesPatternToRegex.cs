using System.IO;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;

internal static class FindFilesPatternToRegex
{
	private static Regex HasQuestionMarkRegEx = new Regex("\\?", RegexOptions.Compiled);

	private static Regex IlegalCharactersRegex = new Regex("[" + Regex.Escape(new string(Path.GetInvalidPathChars())) + "]", RegexOptions.Compiled);

	private static Regex CatchExtentionRegex = new Regex("^\\s*.+\\.([^\\.]+)\\s*$", RegexOptions.Compiled);

	private static string NonDotCharacters = "[^.]*";

	[MethodImpl(MethodImplOptions.NoInlining)]
	static FindFilesPatternToRegex()
	{
	}
}

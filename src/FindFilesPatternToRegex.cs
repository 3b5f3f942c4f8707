/*
 * Converts a file search pattern with * and ? wildcards into an anchored, case-insensitive Regex,
 * and throws ArgumentException when the trimmed pattern holds an invalid path character.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;

internal static class FindFilesPatternToRegex
{
	private static Regex HasQuestionMarkRegEx = new Regex("\\?", RegexOptions.Compiled);

	private static Regex IlegalCharactersRegex = new Regex("[" + Regex.Escape(new string(Path.GetInvalidPathChars())) + "]", RegexOptions.Compiled);

	/// <summary>
	/// Group 1 is the text after the last dot, because .+ is greedy: "a.b.txt" gives "txt".
	/// </summary>
	private static Regex CatchExtentionRegex = new Regex("^\\s*.+\\.([^\\.]+)\\s*$", RegexOptions.Compiled);

	private static string NonDotCharacters = "[^.]*";

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static Regex Convert(string pattern)
	{
		pattern = pattern.Trim();
		if (IlegalCharactersRegex.IsMatch(pattern))
		{
			throw new ArgumentException("Pattern contains illegal characters: " + pattern);
		}
		bool hasExtension = CatchExtentionRegex.IsMatch(pattern);
		// Exact matching applies when there is a ?, or when the last extension is not exactly
		// three characters. Otherwise a three-character extension also matches longer ones:
		// "*.htm" becomes ^.*\.htm[^.]*$, which matches "page.html" but not "page.htm.bak".
		bool matchExact = HasQuestionMarkRegEx.IsMatch(pattern) || (hasExtension && CatchExtentionRegex.Match(pattern).Groups[1].Length != 3);
		// Escape turns * and ? into \* and \?, which are then swapped for .* and a single dot.
		string regexString = "^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".");
		if (!matchExact && hasExtension)
		{
			regexString += NonDotCharacters;
		}
		return new Regex(regexString + "$", RegexOptions.IgnoreCase);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	static FindFilesPatternToRegex()
	{
	}
}

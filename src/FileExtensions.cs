/*
 * Turns every backslash in a path into a forward slash and leaves all other characters as they
 * are.
 */
using System.Runtime.CompilerServices;

public static class FileExtensions
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static string WindowsSafePath(string path)
	{
		return path.Replace('\\', '/');
	}
}

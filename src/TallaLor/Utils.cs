using System.Globalization;

namespace TallaLor
{
	/// <summary>
	/// Formatting helpers for the numbers the windows show.
	/// </summary>
	internal static partial class Utils
	{
		/// <summary>
		/// The number with a comma between thousands, e.g. 1234567 as "1,234,567".
		/// </summary>
		internal static string format_thousand_comma(int value)
		{
			return value.ToString("N0", CultureInfo.InvariantCulture);
		}
	}
}

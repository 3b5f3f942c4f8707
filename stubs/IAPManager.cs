// Stand-in for the App Store in-app purchase manager: there is no store here, so no product is bought; purchases are only what was recorded in memory.
using System.Collections.Generic;

namespace TallaLor
{
	public static class IAPManager
	{
		/// <summary>
		/// Product ids of the in-app purchases.
		/// </summary>
		public static class pids
		{
			public const string UNLIMITED_SAVE = "unlimited_save";
		}

		/// <summary>
		/// Products whose purchase the store confirmed.
		/// </summary>
		public static readonly HashSet<string> purchased = new HashSet<string>();

		public static bool IsPurchased(string pid)
		{
			return purchased.Contains(pid);
		}
	}
}

using System;
using System.IO;

namespace RPG
{
	public static class OPTIONS
	{
		/// <summary>
		/// Writable folder for ShutDownDetect's crash markers.
		/// </summary>
		public static string SpecialDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TallaLor", "SpecialData");
	}
}

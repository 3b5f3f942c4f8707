namespace Common
{
	public static class File
	{
		// The app's output folder (downloads, tmp/, unzipped/), with a trailing slash.
		public static string outputPath =
			System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "/TallaLor/";
	}
}

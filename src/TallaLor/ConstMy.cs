using System;

namespace TallaLor
{
	/// <summary>
	/// Back-buffer size and mode Game1 asks for, and the store page the buy screen opens (setting TALLALOR_APP_URL).
	/// </summary>
	public static class ConstMy
	{
		public const int PIXEL_WIDTH = 854;
		public const int PIXEL_HEIGHT = 480;
		public const bool FULLSCREEN = false;
		public static readonly string App_URL = Environment.GetEnvironmentVariable("TALLALOR_APP_URL") ?? "";
	}
}

using System;

namespace JalraDex
{
	public static class LogExtensions
	{
		// Common.Log cannot hold a member named Log; this is its log(format, args).
		public static void Log(this Common.Log log, string format, params object[] args)
		{
			log.log(format, args);
		}

		public static void Log(this Exception ex)
		{
			CloudSync.log.error("Exception:", ex);
		}
	}
}

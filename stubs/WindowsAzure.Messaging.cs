// Stand-in for the Azure Notification Hubs iOS binding (SBNotificationHub, registrations kept in memory) and its hub connection data (read from Azure_Notification_Hubs/<platform>.<status>.txt beside the program).
using System;
using System.Collections.Generic;
using System.IO;
using Foundation;

namespace WindowsAzure.Messaging
{
	public class SBNotificationHub : NSObject
	{
		public readonly string ConnectionString;
		public readonly string NotificationHubPath;
		// One native registration per device token; registering again replaces its tags.
		public readonly Dictionary<string, NSSet> Registrations = new Dictionary<string, NSSet>();

		public SBNotificationHub(string connectionString, string notificationHubPath)
		{
			ConnectionString = connectionString;
			NotificationHubPath = notificationHubPath;
		}

		public void RegisterNativeAsync(NSData deviceToken, NSSet tags, Action<NSError> completion)
		{
			Registrations[deviceToken.Description] = tags;
			completion(null);
		}
	}

	public static class Azure_Notification_Hubs
	{
		public const string iOS = "iOS";

		public enum Status
		{
			Sandbox,
			Live,
		}

		public static string[] data_extract(string platform, Status status)
		{
			string path = Path.Combine(AppContext.BaseDirectory, "Azure_Notification_Hubs", platform + "." + status + ".txt");
			return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
		}
	}
}

namespace TallaLor
{
	public static class DeviceUtility
	{
		/// <summary>
		/// Whether the player allowed notifications, read by Game1.Init_Notifications.
		/// </summary>
		public static bool notification_granted;
	}
}

namespace TallaLor
{
	/// <summary>
	/// Sound effects by name (RGSS Audio), played through the shared sound manager.
	/// </summary>
	internal static class Audio
	{
		public static void se_play(string name)
		{
			se_play(name, 100, 100);
		}

		/// <summary>
		/// The sound of a cancel.
		/// </summary>
		public static void onCancelEvent()
		{
			se_play("Cancel");
		}

		public static void se_play(string name, int volume, int pitch)
		{
			new RPG.AudioFile(name, volume, pitch).play();
		}
	}
}

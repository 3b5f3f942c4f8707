namespace TallaLor
{
	/// <summary>
	/// Sound effects by name (RGSS Audio), played through the shared sound manager.
	/// </summary>
	internal static class Audio
	{
		/// <summary>
		/// The cancel sound, played when something is cancelled.
		/// </summary>
		public static void onCancelEvent()
		{
			se_play("Cancel");
		}

		public static void se_play(string name)
		{
			se_play(name, 100, 100);
		}

		/// <summary>
		/// The name may be given as a path ("Audio/SE/Cursor.wav"); the sound manager looks the
		/// bare name up in Audio/SE.
		/// </summary>
		public static void se_play(string name, int volume, int pitch)
		{
			new RPG.AudioFile(System.IO.Path.GetFileNameWithoutExtension(name), volume, pitch).play();
		}
	}
}

namespace TallaLor
{
	/// <summary>
	/// What the map shows behind a dimmed message: a plain scene, or (EventScene_CustomMapBackdrop)
	/// a picture of its own.
	/// </summary>
	internal class EventScene
	{
	}

	/// <summary>
	/// A backdrop picture: its content path, whether it repeats across the screen, and how fast it
	/// scrolls when it does.
	/// </summary>
	internal sealed class EventScene_CustomMapBackdrop : EventScene
	{
		public string asset_name;
		public bool repeat;
		public int scroll_mod;
	}
}

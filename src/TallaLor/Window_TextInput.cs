namespace TallaLor
{
	/// <summary>
	/// A window where the player types a text; its handlers get the typed text.
	/// </summary>
	internal class Window_TextInput : Window_Base
	{
		public delegate void VoidFuncHandler(string text);
	}
}

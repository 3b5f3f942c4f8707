using System;

namespace TallaLor
{
	internal partial class Scene_MainMenu
	{
		/// <summary>
		/// Shows an error that the frame caught and went on past, in the error output.
		/// </summary>
		public static void display_error(Exception exc)
		{
			Console.Error.WriteLine(exc);
		}
	}
}

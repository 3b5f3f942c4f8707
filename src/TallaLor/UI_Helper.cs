using Microsoft.Xna.Framework;

namespace TallaLor
{
	/// <summary>
	/// Texts shown to the player over the battle.
	/// </summary>
	internal static class UI_Helper
	{
		/// <summary>
		/// The battle spriteset the texts go to.
		/// </summary>
		internal static Spriteset_Battle battle_spriteset;

		/// <summary>
		/// Shows the text for a second at the top middle of the screen.
		/// </summary>
		public static void displayMessage(string text)
		{
			battle_spriteset.addMessage(new GameplayMessage(text, 0, 1f, Color.White, new Vector2(Globals.Graphics.width / 2, 32)));
		}
	}
}

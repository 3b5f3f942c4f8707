using Microsoft.Xna.Framework.Graphics;

namespace TallaLor
{
	/// <summary>
	/// Main menu entry with an icon index into its icon texture.
	/// </summary>
	class Node_Menu_MainMenu : Node_Menu
	{
		private Texture2D menuIcons;
		private int icon_id;
	}
}

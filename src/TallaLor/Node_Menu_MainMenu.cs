using Microsoft.Xna.Framework;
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

		/// <summary>
		/// A page of the main menu: its icon, then its name.
		/// </summary>
		public Node_Menu_MainMenu(string name, int icon_id)
		{
			SetValue(name);
			SetDraw(draw_entry);
			this.icon_id = icon_id;
		}

		void draw_entry(int x, int y, ThreeNode node)
		{
			Window_Smart.current.draw_icon(icon_id, x, y);
			Window_Smart.current.draw_text(x + 28, y, 300, Window_Base.WLH, name, enabled ? Color.White : Color.Gray);
		}
	}
}

/*
 * Shows one ladder row (position, name, points) in a box, with an optional line of party level and
 * win/loss ratio under it. The row is set through the write-only item_classifica and the table
 * through the public field.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TallaLor
{
	internal sealed class Window_LadderInfo : Window_Base
	{
		public Game_PublicTable user_public_table;
		private Item_Classifica _item_classifica;

		public Item_Classifica item_classifica
		{
			set
			{
				_item_classifica = value;
			}
		}

		/// <summary>
		/// The same string feeds both parsers, so it must suit a public table and a ';' row with at
		/// least six fields.
		/// </summary>
		private void show_data(string data)
		{
			this.user_public_table =  new Game_PublicTable(data);
			this.item_classifica = new Item_Classifica(data);
		}

		public Window_LadderInfo(Rectangle rectangle) : base(rectangle)
		{
		}

		public sealed override void Draw()
		{
			// Over the window, the row's position, name and points, and under them the player's
			// party level and wins to losses.
			this.contents.clear();
			// Contents are cleared first, so text from a previous row does not stay under the new
			// one.
			base.Draw();
			// Until a row has been set, its line is left blank.
			if (_item_classifica != null)
			{
				this.contents.draw_text(0, 0, 48, WLH, _item_classifica.posizione.ToString(), RGSS_VAChar.Right);
				this.contents.draw_text(56, 0, this.contents.width - 136, WLH, _item_classifica.display_name);
				this.contents.draw_text(this.contents.width - 80, 0, 80, WLH, _item_classifica.punti.ToString(), RGSS_VAChar.Right);
			}
			// The invariant culture with "0.00" always gives a dot and two decimals, whatever the
			// system's culture.
			if (user_public_table != null)
				this.contents.draw_text(0, WLH, this.contents.width, WLH, "Lv " + user_public_table.party_level + "   W/L " + user_public_table.win_loss_ratio.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
		}
	}
}

using System;
using 
Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TallaLor
{
	internal sealed class Window_Ladder : Window_Selectable
	{
		internal object[] items;

		public int ladderId;

		/// <summary>
		/// The colours are listed from the highest league to the lowest and match leagueNames index
		/// by index.
		/// </summary>
		public static Color[] leagueColors = new[]
		{
			new Color(216, 72, 32), //Legend
			Color.Gold, //Gold
			Color.Silver, //silver
			new Color(0xB5, 0x65, 0x1D) //Bronz
		};

		private string[] leagueNames = {"Legend", "Tournament League", "Selection League", "Boot Camp League"};

		public int num_compLadderSilver;
		public int num_compLadderGold;

		/// <summary>
		/// The point of the ladder's texts put at their positions.
		/// </summary>
		public ReferencePoint Align;

		/// <summary>
		/// The frame of the window: its border, the margin of the skin inside it, and the gap
		/// left at the middle between the position and the name columns.
		/// </summary>
		private int border_size = 16;
		private int windowskin_margin = 4;
		private int CenterMargin = 32;

		/// <summary>
		/// The middle of the window, where the name column starts.
		/// </summary>
		private int x_middle
		{
			get { return this.width / 2; }
		}

		/// <summary>
		/// The window on the screen.
		/// </summary>
		private Rectangle pageWnd
		{
			get { return new Rectangle(this.x, this.y, this.width, this.height); }
		}

		/// <summary>
		/// Draws the rows again.
		/// </summary>
		private void refresh()
		{
			this.contents.clear();
			for (int i = 0; i < item_max; i++)
				draw_item(i);
		}

		/// <summary>
		/// The frame of the skin's cursor around a box of the contents.
		/// </summary>
		private void draw_wnd_sel(Rectangle r)
		{
			this.contents.blt(r.X, r.Y, Window.windowskin, new Rectangle(64, 32, 32, 32), this.layer_cursor, Globals.tone_neutral);
		}

		/// <summary>
		/// Text in the contents with its reference point at position: Up, MidUp and Down centre it
		/// there, Right ends it there; Down and Right end its line at position's y, so that a row's
		/// rank and points stand beside its name, which begins there.
		/// </summary>
		private void draw_xly(string text, Vector2 position, ReferencePoint reference, Color tint)
		{
			int w = (int)this.contents.MeasureString(text).X;
			int h = WLH;
			int left = (int)position.X;
			int top = (int)position.Y;
			switch (reference)
			{
			case ReferencePoint.Up:
			case ReferencePoint.MidUp:
			case ReferencePoint.Down:
				left -= w / 2;
				break;
			case ReferencePoint.Right:
				left -= w;
				break;
			}
			if (reference == ReferencePoint.Down || reference == ReferencePoint.Right)
				top -= h;
			this.contents.draw_text(left, top, w + 1, h, text, RGSS_VAChar.Left, tint);
		}

		/// <summary>
		/// Text as draw_xly puts it, cut to end before x limit; with ellipsis a cut text ends in
		/// "...".
		/// </summary>
		private void draw_up_to(string text, Vector2 position, ReferencePoint reference, Color tint, float limit, bool ellipsis)
		{
			string shown = text ?? "";
			float room = reference == ReferencePoint.Right ? limit : limit - position.X;
			while (shown.Length > 0 && this.contents.MeasureString(shown + (ellipsis && shown != text ? "..." : "")).X > room)
				shown = shown.Substring(0, shown.Length - 1);
			draw_xly(ellipsis && shown != text ? shown + "..." : shown, position, reference, tint);
		}

		public Window_Ladder(int ladderId, Item_Classifica[] ladder, int contextualIndex)
		{
			Align = ReferencePoint.MidUp;
			initialize(ladderId,ladder);
			// Keeps the selected row in view by starting the page six rows above it, once the
			// index is past 6.
			if (contextualIndex > 6) top_row = contextualIndex - 6;
			else top_row = 0;
			index = contextualIndex;
			refresh();
		}

		public void initialize(int ladderId, Item_Classifica[] ladder)
		{
			this.ladderId = ladderId;
			
			setup(ladder);
			// initialize sets Index to 10, and the constructor then replaces it with
			// contextualIndex.
			index = 10;
		}

		/// <summary>
		/// Rows that fit in the window under the headers.
		/// </summary>
		public sealed override int page_row_max
		{
			get { return Math.Max(1, (this.height - 52) / Configuration.SocialWindowGridItemHeight); }
		}

		public sealed override void Update()
		{
			// The cursor moves over the rows; a row off the page scrolls the list to it.
			base.Update();
			int top = top_row;
			if (index >= 0 && index < top_row)
				top_row = index;
			else if (index > bottom_row)
				bottom_row = index;
			if (top != top_row)
				refresh();
		}

		/// <summary>
		/// The cursor covers the selected row.
		/// </summary>
		public sealed override void update_cursor()
		{
			base.update_cursor();
			if (index < 0)
				return;
			cursor_rect.x = 0;
			cursor_rect.y = 48 + (index - top_row) * Configuration.SocialWindowGridItemHeight;
			cursor_rect.width = this.width - 32;
			cursor_rect.height = Configuration.SocialWindowGridItemHeight;
		}

		public sealed override void Draw()
		{
			// The window with its rows, then the column headers over them.
			base.Draw();
			draw_headers();
		}


		private void draw_headers()
		{
			var cX = x_middle;
			float y1 = border_size + windowskin_margin;
			float y2 = border_size + windowskin_margin;

			// When renderMenusToggle is 256, the headers move 14 px down and the name header
			// another 16.
			if (GeneralUtilities.renderMenusToggle == 256)
			{
				y2 += 14;
				y1 += 14;
			}

			// The headers stand on their points, over the rows; "Position" is centred far enough in
			// to be seen whole, left of the name header.
			GraphicsProvider.draw_xly_color("Position", new Vector2(pageWnd.Left + 66f, pageWnd.Top + y1 + 12f), ReferencePoint.Down, new Vector2(0f, 0f), Color.LightGoldenrodYellow);
			if (GeneralUtilities.renderMenusToggle == 256)
			{
				GraphicsProvider.draw_xly_color("Adventurer Name", new Vector2(cX + 32f, pageWnd.Top + y1 + 28f), ReferencePoint.Down, new Vector2(0f, 0f), Color.LightGoldenrodYellow);
			}
			else
			{
				GraphicsProvider.draw_xly_color("Adventurer Name", new Vector2(cX + 32f, pageWnd.Top + y1 + 12f), ReferencePoint.Down, new Vector2(0f, 0f), Color.LightGoldenrodYellow);
			}
			GraphicsProvider.draw_xly_color("Rank Points", new Vector2(pageWnd.Right - 130f, pageWnd.Top + y2 + 28f), ReferencePoint.Down, new Vector2(0f, 0f), Color.LightGoldenrodYellow);
		}

		public void draw_item(int index)
		{
			// Indexes past the end of the list, and rows off the page, are ignored.
			if (index >= items.Length || index < top_row || index >= top_row + page_row_max)
				return;
			
			// The rows start under the lower line of the headers, which ends at 48.
			int y = 48 + 4 + (index - top_row) * Configuration.SocialWindowGridItemHeight + (int) oy;
			int x = border_size + windowskin_margin;
			Rectangle r = new Rectangle(x, y, Configuration.SocialWindowGridItemHeight, Configuration.SocialWindowGridItemHeight);
			var itemData = (Item_Classifica) items[index];

			// The player's own row is matched by ladder position, and only that row gets the
			// highlight frame.
			int faceIndex = itemData.posizione == SocialUtilities.posInLadder ? 0 : 1;

			if (index == this.index)
			{
				DebugLogger.Log("drawing the selecter:" + index.ToStringInvariant());
			}
			
			// Border over the people face (hilighted)
			if (faceIndex == 0)
				draw_wnd_sel(r);
			
			int y2 = y + Configuration.SocialWindowGridItemHeight / 2 - 12;
			
			var tint = new Color(200, 200, 50);

			draw_xly(itemData.posizione.ToString(), new Vector2(CenterMargin / 2 + 150, y2+24), ReferencePoint.Right, tint);
			draw_up_to(itemData.display_name, new Vector2(x_middle - 16, y2-6), ReferencePoint.MidLeft, tint, pageWnd.Right - 16, true);
			draw_up_to(itemData.punti.ToString(), new Vector2(pageWnd.Right - 16, y2+12), ReferencePoint.Right, tint, pageWnd.Right - 16, true);
			drawUpDownIcon(itemData, (int) (pageWnd.Right - x_middle + 48f), y + 14);
		}
		
		private void drawUpDownIcon(Item_Classifica itemData, int x, int y)
		{
			// Returns early for the player's own row.
			if (itemData != null && SocialUtilities.posInLadder == itemData.posizione)
			{
				return;
			}
		}

		public sealed override void Dispose()
		{
			base.Dispose();
		}

		internal void setup(Item_Classifica[] rows)
		{
			items = rows;
			item_max = items.Length;
			// The list keeps its opacity and its cursor moves: Window_Selectable fades a list
			// longer than its page unless it is live, and fixes the cursor of a live one that fits.
			live_form = row_max > page_row_max;
			// The rows of the new page are drawn at once.
			refresh();
		}
	}
}

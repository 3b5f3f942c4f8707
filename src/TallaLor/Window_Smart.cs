using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RPG;

namespace TallaLor
{
	internal sealed class Window_Smart : Window_Base
	{
		public float content_layer { get; }

		/// <summary>
		/// What the smart windows share: the header text and the switch picture.
		/// </summary>
		internal sealed class CommonData
		{
			public string poortext = "";
			public Toggle texture_toggle = new Toggle();
		}

		private CommonData common_data = new CommonData();

		/// <summary>
		/// The menus' fading: no menu is drawn darker than PREFERRED_FADE_VALUE.
		/// </summary>
		private static class config
		{
			public const int PREFERRED_FADE_VALUE = 96;
		}

		/// <summary>
		/// The frame and the text places of the window; vertical_simple lays the stat line out
		/// beside the text instead of under it.
		/// </summary>
		private int screen_tile;
		private int border_size = 16;
		private int windowskin_margin = 4;
		private int left_text_margin = 8;
		private int width_margin = 12;
		private int y_margin = 8;
		private int default_font_size = 16;
		private bool vertical_simple;

		/// <summary>
		/// Icons of the frames of the equipment kinds.
		/// </summary>
		private const int icon_frame_weapon = 18, icon_frame_shield = 19, icon_frame_head_pinkie = 20, icon_frame_chest = 21, icon_frame_accessory = 22;

		/// <summary>
		/// The window's top on the screen, where its lines start.
		/// </summary>
		private int global_wnd_y0
		{
			get { return this.y; }
		}

		/// <summary>
		/// Places the window and keeps the screen tile it is for.
		/// </summary>
		public void initialize(Rectangle r, int screen_tile)
		{
			this.screen_tile = screen_tile;
			this.initialize(r);
		}

		/// <summary>
		/// The skin's background over the window less the outer margins (left, top, right,
		/// bottom), tinted; inner gives the margins of its border inside that.
		/// </summary>
		private void draw_wnd(Vector4 outer, Vector4 inner, Color tint)
		{
			Rectangle box = new Rectangle(this.x + (int)outer.X, this.y + (int)outer.Y, this.width - (int)(outer.X + outer.Z), this.height - (int)(outer.Y + outer.W));
			Globals.Graphics.spriteBatch.Draw(Window.windowskin, box, new Rectangle(0, 0, 64, 64), tint, 0, Vector2.Zero, SpriteEffects.None, this.layer_gradient);
			Rectangle border = new Rectangle(box.X + (int)inner.X, box.Y + (int)inner.Y, box.Width - (int)(inner.X + inner.Z), box.Height - (int)(inner.Y + inner.W));
			Globals.Graphics.spriteBatch.Draw(Window.windowskin, border, new Rectangle(64, 0, 32, 32), tint, 0, Vector2.Zero, SpriteEffects.None, this.layer_border);
		}

		/// <summary>
		/// A box inside the window (outer margins), in the colour, with the icon at its left
		/// and the text after it (inner margins).
		/// </summary>
		private void draw_inner_wnd(string text, int icon, Vector4 outer, Vector4 inner, Color color)
		{
			int w = this.contents.width - (int)(outer.X + outer.Z);
			int h = Configuration.SmartWindowTextHeight + (int)(inner.Y + inner.W);
			this.contents.fill_rect((int)outer.X, (int)outer.Y, w, h, color * 0.5f);
			this.draw_icon(icon, (int)(outer.X + inner.X), (int)(outer.Y + inner.Y));
			this.contents.draw_text((int)(outer.X + inner.X) + 24, (int)(outer.Y + inner.Y), w - (int)(inner.X + inner.Z) - 24, Configuration.SmartWindowTextHeight, text);
		}

		/// <summary>
		/// Puts one of two words into the text: the first when the condition holds.
		/// </summary>
		private void draw_contextual_word(string when_true, string when_false, bool condition, ref string text)
		{
			text = condition ? when_true : when_false;
		}

		/// <summary>
		/// The item's icon at the left of the text line, over a box in the colour.
		/// </summary>
		private void draw_contextual_icon(BaseItem item, Color color)
		{
			this.contents.fill_rect(left_text_margin - 2, 0, 28, 28, color * 0.5f);
			this.draw_icon(item.icon_index, left_text_margin, 2);
		}

		/// <summary>
		/// Text of the window, as GraphicsProvider puts it, from the window's place.
		/// </summary>
		private void draw_xly_color(string text, Vector2 position, ReferencePoint reference, Vector2 offset, Color color, Color shadow)
		{
			GraphicsProvider.draw_xly_color(text, position + new Vector2(this.x, this.y), reference, offset, color, shadow);
		}

		/// <summary>
		/// A picture (with face_index -1 the whole of it, else face face_index of 96x96 faces
		/// four a row) at position of the window, scaled, turned by rotation degrees, tinted,
		/// mirrored with flip, drawn on layer (0 the faces' layer).
		/// </summary>
		private void draw_face(string faces_dir, Texture2D picture, int face_index, float scale, int rotation, Color tint, Vector2 position, bool flip, int layer)
		{
			if (picture == null)
				return;
			Rectangle? src = face_index < 0 ? (Rectangle?)null : new Rectangle(face_index % 4 * 96, face_index / 4 * 96, 96, 96);
			Globals.Graphics.spriteBatch.Draw(picture, position + new Vector2(this.x, this.y), src, tint, MathHelper.ToRadians(rotation), Vector2.Zero, scale, flip ? SpriteEffects.FlipHorizontally : SpriteEffects.None, layer == 0 ? this.layer_faces : layer);
		}

		public Window_Smart()
		{

		}

		public Window_Smart(int screen_tile)
		{
			this.initialize(screen_tile);
		}
    
		public void initialize(int screen_tile)
		{
			// The window begins to the right of the gold window. X = 10 + gold width + 10, and the
			// width leaves room for the gold window plus margins.
			this.initialize(new Rectangle(10+Window_Gold.width_window_gold+10, 10, GeneralUtilities.core_width - 40-(Window_Gold.width_window_gold+30), Configuration.DefaultWindowHeight), screen_tile);
		}

		/// <summary>
		/// The node whose children the window lists, under the node's name; null lists nothing.
		/// </summary>
		internal ThreeNode node;

		/// <summary>
		/// The window drawing its rows now: the nodes' draw handlers draw into it.
		/// </summary>
		internal static Window_Smart current;

		/// <summary>
		/// Top of the first row, under the header.
		/// </summary>
		private const int header_height = 44;

		/// <summary>
		/// Height of a child's row: its own item height, else a text line.
		/// </summary>
		private static int row_height(ThreeNode child)
		{
			return child.sub_menu_item_height > 0 ? child.sub_menu_item_height : Window_Base.WLH + 4;
		}

		/// <summary>
		/// Keeps the selected row in view (scrolling the node's top row) and puts the cursor on it.
		/// </summary>
		public sealed override void Update()
		{
			base.Update();
			if (node == null)
				return;
			int index = node.sub_menu_index;
			node.sub_menu_content_height = 0;
			node.sub_menu_above_height = 0;
			for (int i = 0; i < node.children.Count; i++)
			{
				if (i < index)
					node.sub_menu_above_height += row_height(node.children[i]);
				node.sub_menu_content_height += row_height(node.children[i]);
			}
			if (index < node.sub_menu_top_row)
				node.sub_menu_top_row = Math.Max(0, index);
			int view = this.height - header_height - border_size;
			ThreeNode selected = node.sub_menu_selected_node;
			while (selected != null && node.sub_menu_top_row < index && node.sub_menu_above_height - above(node.sub_menu_top_row) + row_height(selected) > view)
				node.sub_menu_top_row++;
			node.sub_menu_depth = 0;
			for (int i = node.sub_menu_top_row, y = 0; i < node.children.Count && y + row_height(node.children[i]) <= view; y += row_height(node.children[i++]))
				node.sub_menu_depth++;
			this.cursor_rect = selected == null ? new Rect() : new Rect(border_size, header_height + node.sub_menu_above_height - above(node.sub_menu_top_row), this.width - border_size * 2, row_height(selected));
		}

		/// <summary>
		/// Height of the node's rows before the index.
		/// </summary>
		private int above(int index)
		{
			int y = 0;
			for (int i = 0; i < index && i < node.children.Count; i++)
				y += row_height(node.children[i]);
			return y;
		}

		/// <summary>
		/// The window, then the node's header and the rows in view: each child drawn by its draw
		/// handler, or as its name (grey when it cannot be chosen).
		/// </summary>
		public sealed override void Draw()
		{
			base.Draw();
			if (node == null)
				return;
			common_data.poortext = node.name;
			if (node.children.Count > 0)
				this.Draw(0, 0, node);
			else
				GraphicsProvider.DrawText(common_data.poortext, new Vector2(border_size + 50 * 0.675f, 10 + global_wnd_y0), ReferencePoint.UpLeft, Color.White);
			// The rows lie on a dark panel under the header, over the frame, with the cursor.
			this.contents.fill_rect(border_size / 2, header_height - 4, this.width - border_size, this.height - header_height - border_size / 2, new Color(0, 0, 0, 200));
			this.Draw_Cursor(0);
			current = this;
			int y = header_height;
			for (int i = node.sub_menu_top_row; i < node.sub_menu_top_row + node.sub_menu_depth && i < node.children.Count; i++)
			{
				ThreeNode child = node.children[i];
				int x = border_size + left_text_margin + (child is Node_Menu ? ((Node_Menu)child).padding : 0);
				if (child.draw_method != null)
					child.draw_method(x, y, child);
				else
					this.draw_text(x, y, this.contents_width - x, Window_Base.WLH, child.name, child.enabled ? this.normal_color : Color.Gray);
				y += row_height(child);
			}
			current = null;
		}

		public sealed override void Dispose()
		{
			base.Dispose();
			this.common_data = null;
		}

		internal void Draw(int x, int y, ThreeNode node)
		{
			// The face tint scales white by the node's opacity over 100.
			Color facetint = Color.White * ((node.get_node(0).opacit(150)) / 100f);
			// this is the tint for menus are fading
			var convopacity = node.get_node(0).opacity;
			
			// Below 200 the opacity is raised by 55; above 205 it becomes 255. For example, 150
			// becomes 205 and 210 becomes 255, while 200 to 205 stay as they are.
			if (convopacity < 200)
			{
				// ok now the opacity is si much lower, tint only a few rgb
				convopacity += 55;
			}
			else if (convopacity > 205)
			{
				convopacity = 255;
			}
			
			// Never goes below PREFERRED_FADE_VALUE.
			if (convopacity < config.PREFERRED_FADE_VALUE) convopacity = (byte)(config.PREFERRED_FADE_VALUE);
			Color tint = new Color(convopacity , convopacity, convopacity);
			

			if (node.get_node(0).leaf || node.get_node(0).children.Count == 0)
			{
				// The window frame is drawn only for a leaf node or one with no children.
				this.draw_wnd(new Vector4(0f, 0f, 0f, 0f), new Vector4(0f, 0f, 0f, 0f), tint);
			}
			GraphicsProvider.DrawText(common_data.poortext, new Vector2(border_size + 50 * 0.675f, 10 + global_wnd_y0), ReferencePoint.UpLeft, tint);
			this.draw_extended_arrow(new Vector2(width - 225, 10), facetint);
			this.draw_extended_arrow(new Vector2(95, 10), facetint);
		}
		
		public void draw_extended_arrow(Vector2 position, Color tint)
		{
			this.draw_face(Configuration.boy_portrait_faces_dir, EmbeddedResources.Load(Configuration.ExtendedArrow), -1, 0.675f, 0, tint, position, true, 0);
			// A second arrow is drawn 32 px right of and 32 px below the first.
			this.draw_face(Configuration.boy_portrait_faces_dir, EmbeddedResources.Load(Configuration.ExtendedArrow), -1, 0.675f, 0, tint, position + new Vector2(32f, 32f), true, 0);
		}
		
		internal void draw_actor_equip_change(Game_Actor actor, BaseItem item, BaseItem equipped, int attack, int magic, int defence)
		{
			string contextual_string = "";
			string contextual_string2 = item.name;
			this.draw_contextual_word("Equip Selected ", "Remove ", equipped != null, ref contextual_string);
			int attack_change = attack - actor.attackattribute(EquipType.WEAPON);
			int magic_change = magic - actor.magicattribute(EquipType.WEAPON);
			int defence_change = defence - actor.defenceattribute();
			// The sign prefix is "+" for a gain, empty for a loss (the number itself is not shown)
			// and "-" when there is no change.
			string attack_sign = (attack_change != 0) ? ((attack_change > 0) ? "+" : "") : "-";
			string magic_sign = (magic_change != 0) ? ((magic_change > 0) ? "+" : "") : "-";
			string defence_sign = (defence_change != 0) ? ((defence_change > 0) ? "+" : "") : "-";
			int small_font_size = this.default_font_size - 6;
			Vector4 v = new Vector4(10f, 10f, 10f, 10f);
			Vector4 v2 = new Vector4(10f, 10f, 10f, 10f);
			// The font text and size are saved here and restored at the end, because this method
			// changes them.
			string poortext = GraphicsProvider.DefaultFont.PoorText;
			GraphicsProvider.DefaultFont.SizePoorText = small_font_size;
			string text = attack_sign + " ATK        " + magic_sign + " MAG        " + defence_sign + " DEF";
			if (item.Type == EquipType.WEAPON)
			{
				int margins_dot = (int)Vector4.Dot(v, v2);
				int x = left_text_margin + actor.IconWidth + base.text_width(contextual_string + contextual_string2);
				int y = 0;
				if (!vertical_simple)
				{
					x = width_margin;
					// In the non-vertical layout the stat line sits near the bottom: the window
					// height minus the margins, four 16 px rows, the borders, and the dot product
					// of v and v2.
					y = this.height - y_margin * 2 - 16 * 4 - (border_size + windowskin_margin) * 2 - margins_dot;
				}
				this.draw_xly_color(text, new Vector2(x, y), ReferencePoint.UpLeft, new Vector2(0f, 0f), (actor.attackattribute() > actor.magicattribute()) ? Color.LightGreen : Color.LightPink, new Color(0, 0, 50, 255));
			}
			GraphicsProvider.DefaultFont.SizePoorText = this.default_font_size;
			if (equipped != null)
			{
				this.draw_contextual_icon(equipped, Configuration.EquipChangeColor);
				contextual_string += "| " + equipped.name + " ->  ";
			}
			contextual_string += contextual_string2;
			switch (item.Type)
			{
			case EquipType.WEAPON:
			{
				if (!vertical_simple)
				{
					v = new Vector4(10f, 10f, 10f, 18f);
					v2 = new Vector4(10f, 10f, 10f, 18f);
				}
				this.draw_inner_wnd(contextual_string, icon_frame_weapon, v, v2, Configuration.weapon_color);
				break;
			}
			case EquipType.SHIELD:
				this.draw_inner_wnd(contextual_string, icon_frame_shield, new Vector4(border_size + 10, border_size + 10, border_size + 10, border_size + 10), new Vector4(border_size + 10, border_size + 10, border_size + 10, border_size + 10), Configuration.shield_color);
				break;
			case EquipType.HEAD:
				this.draw_inner_wnd(contextual_string, icon_frame_head_pinkie, new Vector4(border_size + 10, border_size + 10, border_size + 10, border_size + 10), new Vector4(border_size + 10, border_size + 10, border_size + 10, border_size + 10), Configuration.head_color);
				break;
			case EquipType.CHEST:
				this.draw_inner_wnd(contextual_string, icon_frame_chest, new Vector4(border_size + 10, border_size + 10, border_size + 10, border_size + 10), new Vector4(border_size + 10, border_size + 10, border_size + 10, border_size + 10), Configuration.chest_color);
				break;
			case EquipType.ACCESSORY:
				this.draw_inner_wnd(contextual_string, icon_frame_accessory, new Vector4(border_size + 10, border_size + 10, border_size + 10, border_size + 10), new Vector4(border_size + 10, border_size + 10, border_size + 10, border_size + 10), Configuration.accessory_color);
				break;
			}
			GraphicsProvider.DefaultFont.PoorText = poortext;
		}

		internal void draw_toggle(int x, int y, bool isOn)
		{
			// The shared toggle texture is cloned so that setting its state does not change
			// common_data.
			Toggle texture = this.common_data.texture_toggle.Clone();
			if (isOn)
				texture.SetToggled();
			else
				texture.SetUntoggled();

			// Centres the toggle vertically in a text row.
			texture.draw(new Vector2(x, y + Configuration.SmartWindowTextHeight / 2 - Toggle.pump_arrow_height / 2));
		}
	}
}

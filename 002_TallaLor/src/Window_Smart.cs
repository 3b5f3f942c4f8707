using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RPG;

namespace TallaLor
{
	internal sealed class Window_Smart : Window_Base
	{
		public float content_layer { get; }

		public Window_Smart()
		{

		}

		public Window_Smart(int pscreen_tile)
		{
			this.initialize(pscreen_tile);
		}
    
		public void initialize(int pscreen_tile)
		{
			// The window begins to the right of the gold window. X = 10 + gold width + 10, and the
			// width leaves room for the gold window plus margins.
			this.initialize(new Rectangle(10+Window_Gold.width_window_gold+10, 10, GeneralUtilities.core_width - 40-(Window_Gold.width_window_gold+30), Configuration.DefaultWindowHeight), pscreen_tile);
		}

		public sealed override void Update()
		{
			base.Update();
		}

		public sealed override void Dispose()
		{
			base.Dispose();
			this.common_data = null;
		}

		internal void Draw(int p0, int p1, ThreeNode p2)
		{
			// The face tint scales white by the node's opacity over 100.
			Color facetint = Color.White * ((p2.get_node(0).opacit(150)) / 100f);
			// this is the tint for menus are fading
			var convopacity = p2.get_node(0).opacity;
			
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
			

			if (p2.get_node(0).leaf || p2.get_node(0).children.Count == 0)
			{
				// The window frame is drawn only for a leaf node or one with no children.
				this.draw_wnd(new Vector4(0f, 0f, 0f, 0f), new Vector4(0f, 0f, 0f, 0f), tint);
			}
			GraphicsProvider.DrawText(common_data.poortext, new Vector2(border_size + 50 * 0.675f, 10 + global_wnd_y0), ReferencePoint.UpLeft, tint);
			this.draw_extended_arrow(new Vector2(width - 225, 10), facetint);
			this.draw_extended_arrow(new Vector2(95, 10), facetint);
		}
		
		public void draw_extended_arrow(Vector2 p0, Color p1)
		{
			this.draw_face(Configuration.boy_portrait_faces_dir, EmbeddedResources.Load(Configuration.ExtendedArrow), -1, 0.675f, 0, p1, p0, true, 0);
			// A second arrow is drawn 32 px right of and 32 px below the first.
			this.draw_face(Configuration.boy_portrait_faces_dir, EmbeddedResources.Load(Configuration.ExtendedArrow), -1, 0.675f, 0, p1, p0 + new Vector2(32f, 32f), true, 0);
		}
		
		internal void draw_actor_equip_change(Game_Actor p0, BaseItem p1, BaseItem p2, int p3, int p4, int p5)
		{
			string contextual_string = "";
			string contextual_string2 = p1.name;
			this.draw_contextual_word("Equip Selected ", "Remove ", p2 != null, ref contextual_string);
			int num = p3 - p0.attackattribute(EquipType.WEAPON);
			int num2 = p4 - p0.magicattribute(EquipType.WEAPON);
			int num3 = p5 - p0.defenceattribute();
			// The sign prefix is "+" for a gain, empty for a loss (the number itself is not shown)
			// and "-" when there is no change.
			string p6 = (num != 0) ? ((num > 0) ? "+" : "") : "-";
			string p7 = (num2 != 0) ? ((num2 > 0) ? "+" : "") : "-";
			string p8 = (num3 != 0) ? ((num3 > 0) ? "+" : "") : "-";
			int num4 = this.default_font_size - 6;
			Vector4 v = new Vector4(10f, 10f, 10f, 10f);
			Vector4 v2 = new Vector4(10f, 10f, 10f, 10f);
			// The font text and size are saved here and restored at the end, because this method
			// changes them.
			string poortext = GraphicsProvider.DefaultFont.PoorText;
			GraphicsProvider.DefaultFont.SizePoorText = num4;
			string text = p6 + " ATK        " + p7 + " MAG        " + p8 + " DEF";
			if (p1.Type == EquipType.WEAPON)
			{
				int num5 = (int)Utility.dot(v, v2);
				int x = left_text_margin + p0.IconWidth + base.text_width(contextual_string + contextual_string2);
				int y = 0;
				if (!vertical_simple)
				{
					x = width_margin;
					// In the non-vertical layout the stat line sits near the bottom: the window
					// height minus the margins, four 16 px rows, the borders, and the dot product
					// of v and v2.
					y = this.height - y_margin * 2 - 16 * 4 - (border_size + windowskin_margin) * 2 - num5;
				}
				this.draw_xly_color(text, new Vector2(x, y), ReferencePoint.UpLeft, new Vector2(0f, 0f), (p0.attackattribute() > p0.magicattribute()) ? Color.LightGreen : Color.LightPink, new Color(0, 0, 50, 255));
			}
			GraphicsProvider.DefaultFont.SizePoorText = this.default_font_size;
			if (contextual_string.Length > 0)
			{
				this.draw_contextual_icon(p2, Configuration.EquipChangeColor);
				contextual_string += "| " + p2.name + " ->  ";
			}
			contextual_string += contextual_string2;
			switch (p1.Type)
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

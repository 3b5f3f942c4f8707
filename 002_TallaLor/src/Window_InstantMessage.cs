using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using RPG;
using SsgLibrary;

namespace TallaLor
{
	sealed class Window_InstantMessage : Window_Base
    {
		private int time_Max;
		public int timeTemp;
		public bool haveToStop;
		protected string text;
        protected int align;
        protected int icon;

		public int scrolling_time;

		static int max_drawable_length = 51;

		private Texture2D online_icons;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Window_InstantMessage()
		{
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void initialize()
        {
            Data_System data = Flags.data_system;
			windowskin = Paths.get_project_grx(Paths.SYSTEM + "/Message/" + Globals.message_windowskin);
			online_icons = Paths.get_project_grx(Paths.ICONS + "/OnlineStatus");

			haveToStop = false;
			time_Max = 30;
			timeTemp = time_Max;
			frame_count = 2;
            Curfew.reset(this);
			position = new Vector2(576, 130);
			Size = new XY(128, 64);
            set_text("Console Created", 0);
            Opacity = 0;
			Arrows_Visible = false;
			Back_Opacity = 255;
			timeTemp = 30;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void set_text(string _text, int _icon)
        {
            if (Utility.is_same(_text, text, _icon, icon))
                return;
            haveToStop = false;
            timeTemp = time_Max;
            text = _text;
            icon = _icon;
            align = 0;

            scrolling_time = 60;
            if (text.Length > max_drawable_length)
                scrolling_time *= text.Length / max_drawable_length;
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override void Update()
        {
            base.Update();
            refresh();
            Curfew.update(this);
			if (!(timeTemp <= 0))
                timeTemp--;
			else if (haveToStop == false)
                Curfew.close();
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override void Draw()
        {
            if (Opacity > 0)
            {
				Rect rect = new Rect(0, 0, width - standard_padding * 2, height - standard_padding * 2);
				Contents.FillPartPicture(text, rect, scrolling_time);
            }

			Rect cursor_rect = new Rect(0 + 2, Contents.height - line_height() - 2, Contents.width, line_height()
#if FOR_IOS
			+ 8
#endif
			);
			cursor_rect.width = line_height();

			Contents.draw_no_clear(online_icons, cursor_rect, new Rect(0, 0, 24, 24), new Color(255, 255, 255, Contents.opacity));

			Gradient_Setting gs= new Gradient_Setting(Color.White, Color.White, true, false);
			switch (Globals.selected_controlstheme)
			{
				case ControlsTheme.heroines:
					gs.from = new Color(160, 61, 37);
					gs.to = new Color(179, 125, 46);
#if IOS
					Contents.drawText(12, cursor_rect.y + 4, cursor_rect.Width - 36, cursor_rect.Height, "TecTile:HBON", TallaLor.Strings.Library.Controls_Menu.heroines, TextAlignment.Right, false, gs);
#endif
					break;
			}

			base.gui_Draw_Frame();
		}
	}
}

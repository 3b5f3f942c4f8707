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

		/// <summary>
		/// The popup's own skin, drawn in place of the shared one.
		/// </summary>
		private new Texture2D windowskin;
		private int frame_count;
		public bool Arrows_Visible;
		/// <summary>
		/// The window the popup belongs to, and the line shown over its text (the sender).
		/// </summary>
		private Window_Base parent;
		private string heading = "";

		/// <summary>
		/// Raised with the popup's text when the player accepts it.
		/// </summary>
		public event Window_TextInput.VoidFuncHandler onAccept;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Window_InstantMessage()
		{
		}

		/// <summary>
		/// A popup with the text, shown for the parent window.
		/// </summary>
		public Window_InstantMessage(string text, Window_Base parent)
		{
			this.parent = parent;
			initialize();
			set_text(text, 0);
		}

		private Vector2 position
		{
			set
			{
				this.x = (int)value.X;
				this.y = (int)value.Y;
			}
		}

		/// <summary>
		/// The popup's size; its contents are made again for it.
		/// </summary>
		private Point Size
		{
			set
			{
				this.width = value.X;
				this.height = value.Y;
				this.create_contents();
			}
		}

		private int standard_padding
		{
			get { return 12; }
		}

		private int line_height()
		{
			return WLH;
		}

		public void change_heading_text_options(string text)
		{
			heading = text ?? "";
		}

		public void change_MAIN_text_options(string text)
		{
			set_text(text ?? "", icon);
		}

		/// <summary>
		/// Fades the popup in while it shows and out once it closes; a confirm while it shows
		/// accepts it.
		/// </summary>
		private void refresh()
		{
			if (this.closing || !this.visible)
				this.opacity = (byte)Math.Max(0, this.opacity - 32);
			else
				this.opacity = (byte)Math.Min(255, this.opacity + 32);
			if (this.opacity > 0 && !this.closing && Input.trigger(RGSS_Keys.C))
			{
				haveToStop = true;
				if (onAccept != null)
					onAccept(text);
				Curfew.close();
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void initialize()
        {
            RPG.System data = Database.system_data.GetData();
			windowskin = Paths.get_project_grx(Paths.SYSTEM + "/Message/" + Globals.message_windowskin);
			online_icons = Paths.get_project_grx(Paths.ICONS + "/OnlineStatus");

			haveToStop = false;
			time_Max = 30;
			timeTemp = time_Max;
			frame_count = 2;
            Curfew.reset(this);
			position = new Vector2(576, 130);
			Size = new Point(128, 64);
            set_text("Console Created", 0);
            opacity = 0;
			Arrows_Visible = false;
			back_opacity = 255;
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
            if (opacity > 0)
            {
				Rect rect = new Rect(0, 0, width - standard_padding * 2, height - standard_padding * 2);
				contents.clear();
				contents.draw_text(0, 0, rect.width, line_height(), heading);
				contents.FillPartPicture(text, rect, scrolling_time);
            }

			Rect icon_rect = new Rect(0 + 2, contents.height - line_height() - 2, contents.width, line_height()
#if FOR_IOS
			+ 8
#endif
			);
			icon_rect.width = line_height();

			contents.draw_no_clear(online_icons, icon_rect, new Rect(0, 0, 24, 24), new Color(255, 255, 255, contents.opacity));

			Gradient_Setting text_gradient= new Gradient_Setting(Color.White, Color.White, true, false);
			switch (Globals.selected_controlstheme)
			{
				case ControlsTheme.heroines:
					text_gradient.from = new Color(160, 61, 37);
					text_gradient.to = new Color(179, 125, 46);
#if IOS
					Contents.drawText(12, icon_rect.y + 4, icon_rect.Width - 36, icon_rect.Height, "TecTile:HBON", TallaLor.Strings.Library.Controls_Menu.heroines, TextAlignment.Right, false, text_gradient);
#endif
					break;
			}

			// The popup's own skin stands in for the shared one while its frame is drawn.
			Texture2D shared = Window.windowskin;
			if (this.windowskin != null && !this.windowskin.IsDisposed)
				Window.windowskin = this.windowskin;
			base.Draw();
			Window.windowskin = shared;
		}
	}
}

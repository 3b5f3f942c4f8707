using Microsoft.Xna.Framework;

namespace TallaLor
{
	/// <summary>
	/// The progress line of the content download screen.
	/// </summary>
	internal sealed class Window_DownloadInfo : Window_Help
	{
		/// <summary>
		/// Set by the screen once the download has ended, well or badly.
		/// </summary>
		public bool state_done { get; set; }

		public Window_DownloadInfo(Rectangle rectangle) : base(rectangle)
		{
			set_text("");
		}

		public void update_info(string info)
		{
			// The last line stays once the download has ended.
			if (!state_done)
				set_text(info);
		}

		/// <summary>
		/// Shows the window with its last line, the end of the download.
		/// </summary>
		public void display_done()
		{
			this.visible = true;
			this.active = false;
		}

		public bool is_done()
		{
			return state_done;
		}
	}
}

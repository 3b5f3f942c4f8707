using Microsoft.Xna.Framework;

namespace TallaLor
{
	/// <summary>
	/// Base of the start-up screens (content download, change log): full-screen scenes that go on
	/// to the next start-up step by themselves.
	/// </summary>
	internal abstract class Scene_StartupBase : Scene_Base
	{
		/// <summary>
		/// Text lines handed from a worker thread to the scene, e.g. the change-log entries to show.
		/// </summary>
		protected string[] text_lines = new string[0];

		/// <summary>
		/// Set for the frame in which the confirm button is pressed.
		/// </summary>
		protected bool a_was_pressed;

		public override Scene_Type scene_type
		{
			get
			{
				return Scene_Type.Startup;
			}
		}

		public override Screen_Type screen_type
		{
			get
			{
				return Screen_Type.FullScreen;
			}
		}

		/// <summary>
		/// A start-up screen has no scene to go back to: it leaves only through its own next step.
		/// </summary>
		protected override void returnScene()
		{
		}

		public override void Update()
		{
			base.Update();
			a_was_pressed = !paused && Input.trigger(RGSS_Keys.C);
			// The loading begins in post_start.
			if (post_started)
				UpdateLoadingStatus();
		}

		/// <summary>
		/// Shows how far the start-up step has got; called every frame.
		/// </summary>
		protected virtual void UpdateLoadingStatus()
		{
		}

		/// <summary>
		/// Lets the command windows of the screen draw past their text (padded) or fit it exactly.
		/// </summary>
		protected void resize_overdraw(bool overdraw)
		{
			foreach (Window win in all_windows)
			{
				Window_Command command = win as Window_Command;
				if (command != null)
					command.force_resize = overdraw;
			}
		}
	}
}

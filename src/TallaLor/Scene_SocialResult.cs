using Microsoft.Xna.Framework;

namespace TallaLor
{
	/// <summary>
	/// The result of a ranked battle sent to the server: the currency and rank points gained and
	/// the ladder position; it goes on to the ladder.
	/// </summary>
	internal sealed class Scene_SocialResult : Scene_Base
	{
		/// <summary>
		/// The ladder position to show, -1 for the one the server last sent.
		/// </summary>
		readonly int position;
		Window_Help result_window;

		public Scene_SocialResult(int position)
		{
			this.position = position;
		}

		public sealed override Scene_Type scene_type
		{
			get
			{
				return Scene_Type.SocialResult;
			}
		}

		public sealed override Screen_Type screen_type
		{
			get
			{
				return Screen_Type.MENU;
			}
		}

		public sealed override void start()
		{
			base.start();
			int shown_position = position >= 0 ? position : SocialUtilities.posInLadder;
			result_window = new Window_Help(new Rectangle(0, h / 2 - 32, w, 64));
			result_window.set_text("+" + SocialUtilities.doomstonesGained + " doomstones   +" + SocialUtilities.pointGained + " RP   " + CommonMethods.getOrdinalIndicator(shown_position), 1);
			all_windows.Add(result_window);
		}

		public sealed override void Update()
		{
			base.Update();
			result_window.Update();
			if (Input.trigger(RGSS_Keys.C))
				returnScene();
			else
				update_return_scene();
		}

		protected sealed override void returnScene()
		{
			Globals.new_scene = new Scene_Ladder();
		}
	}
}

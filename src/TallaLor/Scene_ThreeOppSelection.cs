using Microsoft.Xna.Framework;

namespace TallaLor
{
	/// <summary>
	/// The choice of the opponent among the three the server offered; the challenge of the one
	/// chosen begins.
	/// </summary>
	internal sealed class Scene_ThreeOppSelection : Scene_Base
	{
		Window_Command opponents_window;
		/// <summary>
		/// Shows the boxes of the challenge (the opponent faced, the server's errors).
		/// </summary>
		Window_Message message_window;

		public sealed override Scene_Type scene_type
		{
			get
			{
				return Scene_Type.THREE_OPP_SELECTION;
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
			string[] names = SocialUtilities.opponentNameList == null ? new string[0] : SocialUtilities.opponentNameList.ToArray();
			opponents_window = new Window_Command(new Rectangle(w / 2 - 160, h / 2 - 64, 320, 128), names, 0, 0, 1);
			all_windows.Add(opponents_window);
			message_window = new Window_Message();
			all_windows.Add(message_window);
		}

		public sealed override void Update()
		{
			base.Update();
			// a box on screen takes the keys until it is answered
			bool box = Globals.game_message.busy;
			message_window.Update();
			if (box)
				return;
			opponents_window.Update();
			// a decision leaves the window's index at -(1 + the row chosen)
			if (Input.trigger(RGSS_Keys.C) && opponents_window.index < 0)
				opponents_window.index = -(1 + opponents_window.index);
			int index = opponents_window.index;
			if (Input.trigger(RGSS_Keys.C) && SocialUtilities.opponentNameList != null && index >= 0 && index < SocialUtilities.opponentNameList.Count)
			{
				SocialUtilities.opponentName = SocialUtilities.opponentNameList[index];
				SocialUtilities.on_challenger_received(SocialUtilities.opponentName);
			}
			else
				update_return_scene();
		}

		protected sealed override void returnScene()
		{
			Globals.new_scene = new Scene_Ladder();
		}
	}
}

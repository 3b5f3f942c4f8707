using System;
using Microsoft.Xna.Framework;

namespace TallaLor
{
	/// <summary>
	/// The title screen: a new game, a game loaded from a save file, the credits, or the end.
	/// </summary>
	internal sealed class Scene_Title : Scene_Base
	{
		/// <summary>
		/// Frames left before the title takes input; a load that fails sets it again, so the key
		/// that chose the file does not choose again.
		/// </summary>
		internal static int frame_refresh_sequence;

		Window_Action command_window;

		public sealed override Scene_Type scene_type
		{
			get
			{
				return Scene_Type.TITLE;
			}
		}

		public sealed override Screen_Type screen_type
		{
			get
			{
				return Screen_Type.FullScreen;
			}
		}

		public sealed override void start()
		{
			base.start();
			string[] commands = new string[] { "New Game", "Continue", Vocab.credits, Vocab.shutdown };
			Action[] actions = new Action[] { command_new_game, command_continue, command_credits, command_shutdown };
			command_window = new Window_Action(0, commands, actions, w / 2 - 160, h * 2 / 3, 1);
			all_windows.Add(command_window);
			frame_refresh_sequence = 11;
		}

		public sealed override void Update()
		{
			base.Update();
			if (frame_refresh_sequence > 0)
			{
				frame_refresh_sequence--;
				return;
			}
			command_window.Update();
			// a cancel leaves a negative index; the cursor goes back to the item it was on
			if (command_window.index < 0)
				command_window.index = command_window.current_Item;
		}

		/// <summary>
		/// The title is the first screen: back does not leave it.
		/// </summary>
		protected sealed override void returnScene()
		{
		}

		void command_new_game()
		{
			LoadSaveUtilities.start_new_game();
			Globals.new_scene = new Scene_Map();
		}

		void command_continue()
		{
			Globals.new_scene = new Scene_File(false, FromScene.Title);
		}

		void command_credits()
		{
			Globals.new_scene = new Scene_Credits(new Scene_Title());
		}

		void command_shutdown()
		{
			Game1.Instance1.Exit();
		}
	}
}

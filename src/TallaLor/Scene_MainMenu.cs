using System;
using Microsoft.Xna.Framework;

namespace TallaLor
{
	/// <summary>
	/// The main menu, opened from the map with its own key: a tree of pages (status, powers,
	/// social, log) that a Window_Smart lists one level at a time. Confirm opens the chosen node
	/// or runs its action; back closes one level, and from the top the menu itself.
	/// </summary>
	internal sealed partial class Scene_MainMenu : Scene_Base
	{
		/// <summary>
		/// The top of the tree: one page each.
		/// </summary>
		internal ThreeNode root;
		internal Window_Smart window;
		Window_Message message_window;
		bool was_blocked;

		public sealed override Scene_Type scene_type
		{
			get
			{
				return Scene_Type.Menu;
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
			window = new Window_Smart();
			window.initialize(new Rectangle(10, 10, w - 20, h - 20), 0);
			all_windows.Add(window);
			message_window = new Window_Message();
			all_windows.Add(message_window);
			root = new ThreeNode("Menu", window.Draw, null);
			root.add_child(new Node_Menu_Status());
			root.add_child(new Node_Menu_Powers());
			root.add_child(new Node_Menu_Social());
			root.add_child(new Node_Menu_MainMenu("Log", 9) { leaf = true, action_method = (parent, index) => call_scene(new Scene_Log()) });
			show(root);
		}

		/// <summary>
		/// The node whose children the window lists now.
		/// </summary>
		internal ThreeNode shown
		{
			get
			{
				return window.node;
			}
		}

		public sealed override void Update()
		{
			base.Update();
			// A message, or a window over the menu (a text to type), takes the keys, also on the
			// frame it closes.
			bool blocked = Globals.game_message.busy || all_windows.FindIndex(2, w => w.visible) >= 0;
			foreach (Window w in all_windows.ToArray())
				w.Update();
			bool ignore = blocked || was_blocked;
			was_blocked = blocked;
			if (transitioning || ignore)
				return;
			if (Input.repeat(RGSS_Keys.DOWN))
				move(1);
			else if (Input.repeat(RGSS_Keys.UP))
				move(-1);
			else if (Input.trigger(RGSS_Keys.C))
				choose();
			else if (back_pressed)
				back();
		}

		/// <summary>
		/// Moves the cursor by step to the next child that can be selected, round the list.
		/// </summary>
		void move(int step)
		{
			ThreeNode node = shown;
			int count = node.children.Count;
			for (int i = 1; i <= count; i++)
			{
				int index = ((node.sub_menu_index + step * i) % count + count) % count;
				if (node.children[index].selectable)
				{
					if (index != node.sub_menu_index)
						global::RPG.AudioFile.Sound.play_cursor();
					node.sub_menu_index = index;
					return;
				}
			}
		}

		/// <summary>
		/// Chooses the selected child: its children are made from the state now and its action
		/// runs; a node that is no leaf then opens (a page even when empty).
		/// </summary>
		void choose()
		{
			ThreeNode node = shown;
			int index = node.sub_menu_index;
			ThreeNode chosen = node.sub_menu_selected_node;
			if (chosen == null || !chosen.enabled || !chosen.selectable)
			{
				global::RPG.AudioFile.Sound.play_buzzer();
				return;
			}
			if (chosen.on_populate != null)
				chosen.populate(null);
			chosen.choose(node, index);
			if (chosen.leaf)
				return;
			if (chosen.children.Count > 0 || chosen.on_populate != null)
			{
				global::RPG.AudioFile.Sound.play_decision();
				show(chosen);
			}
			else
				global::RPG.AudioFile.Sound.play_buzzer();
		}

		/// <summary>
		/// Lists the node's children from the first one that can be selected.
		/// </summary>
		void show(ThreeNode node)
		{
			node.sub_menu_top_row = 0;
			node.sub_menu_index = Math.Max(0, node.children.FindIndex(c => c.selectable));
			node.on_newly_shown();
			window.node = node;
		}

		/// <summary>
		/// Closes one level: the parent is listed again, made anew from the state now, with its
		/// cursor where it was; from the top the menu closes.
		/// </summary>
		void back()
		{
			global::RPG.AudioFile.Sound.play_cancel();
			ThreeNode parent = shown.parent;
			if (parent == null)
			{
				returnScene();
				return;
			}
			if (parent.on_populate != null)
			{
				int index = parent.sub_menu_index, top = parent.sub_menu_top_row;
				parent.populate(null);
				parent.sub_menu_index = Math.Min(index, Math.Max(0, parent.children.Count - 1));
				parent.sub_menu_top_row = top;
			}
			window.node = parent;
		}

		protected sealed override void returnScene()
		{
			returnToBackGroundScene(false);
		}

		/// <summary>
		/// Shows an error that the frame caught and went on past, in the error output.
		/// </summary>
		public static void display_error(Exception exc)
		{
			Console.Error.WriteLine(exc);
		}
	}
}

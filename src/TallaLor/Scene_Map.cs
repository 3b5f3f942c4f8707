using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TallaLor
{
	/// <summary>
	/// The map screen the game is played on: the map with its characters and events, the message
	/// window and the minimap; the pause menu opens on it, with a save.
	/// </summary>
	internal sealed class Scene_Map : Scene_Base
	{
		/// <summary>
		/// The map screen in use, null when there is none.
		/// </summary>
		internal static Scene_Map instance;

		/// <summary>
		/// Left by a game loaded while this map was shown, for when the map comes back: the action
		/// to run then, the scene the game was resumed from, and where the player was (map id, x,
		/// y).
		/// </summary>
		internal System.Action callbackAfterReturn;
		internal FromScene fromSceneCardinalAction;
		internal int[] globalMapReturnHistoryHelper;

		Spriteset_Map spriteset;
		/// <summary>
		/// The map whose tiles and characters the spriteset draws.
		/// </summary>
		int spriteset_map_id;
		internal Window_Message message_window;
		Sprite_Minimap minimap;

		public Scene_Map()
		{
			can_pause = true;
		}

		public sealed override Scene_Type scene_type
		{
			get
			{
				return Scene_Type.Map;
			}
		}

		public sealed override Screen_Type screen_type
		{
			get
			{
				return Screen_Type.GamePlayScreen;
			}
		}

		public sealed override void start()
		{
			base.start();
			instance = this;
			create_spriteset();
			message_window = new Window_Message();
			all_windows.Add(message_window);
		}

		public sealed override void Update()
		{
			// The key that closes the pause menu is not seen again by the map in the same frame.
			bool was_paused = paused;
			base.Update();
			if (paused || was_paused)
				return;
			if (callbackAfterReturn != null)
			{
				System.Action callback = callbackAfterReturn;
				callbackAfterReturn = null;
				callback();
			}
			// The main menu opens over the map, unless an event runs or the menu is disabled.
			if (Globals.Input.touchMainMenu && !Globals.game_system.menu_disabled && !Globals.game_map.interpreter.running && !Globals.game_message.busy)
			{
				call_scene(new Scene_MainMenu());
				return;
			}
			Globals.game_map.update();
			// An encounter has set up the troop: the battle opens over the map.
			if (Globals.game_temp.in_battle)
				Globals.scene_stack_push(new Scene_Battle());
			// A transfer or a load has changed the map: its own tiles and characters are drawn.
			if (spriteset_map_id != Globals.game_map._map_id)
			{
				spriteset.Dispose();
				spriteset.dispose_tilemap();
				create_spriteset();
			}
			spriteset.update();
			message_window.Update();
			if (minimap != null)
				minimap.update();
		}

		/// <summary>
		/// The map under the windows: the parallax behind, the tiles, the characters, the tiles
		/// over them, the parallax in front.
		/// </summary>
		public sealed override void draw()
		{
			spriteset.pre_draw();
			spriteset.draw(null);
			MySpriteBatch batch = Globals.Graphics.spriteBatch;
			// Tiles and characters are scaled up: each source pixel stays sharp, no neighbour bleeds in.
			batch.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp, null, null, null, Matrix.Identity);
			spriteset.DrawParallax(true);
			if (spriteset.tilemap != null)
				spriteset.tilemap.DrawNoLight();
			spriteset.DrawNoLight();
			if (spriteset.tilemap != null)
				spriteset.tilemap.DrawOver();
			spriteset.DrawParallax(false);
			// The screen's fade darkens the map, under the windows.
			Globals.game_map.screen.DrawFlash(Color.Black * ((255 - Globals.game_map.screen.brightness) / 255f));
			batch.End();
			base.draw();
		}

		public sealed override void terminate()
		{
			close_minimap();
			spriteset.Dispose();
			if (instance == this)
				instance = null;
			base.terminate();
		}

		/// <summary>
		/// The map is left only through the pause menu.
		/// </summary>
		protected sealed override void returnScene()
		{
		}

		void create_spriteset()
		{
			spriteset = new Spriteset_Map();
			spriteset_map_id = Globals.game_map._map_id;
		}

		/// <summary>
		/// Closes the minimap if it is open.
		/// </summary>
		internal void close_minimap()
		{
			if (minimap == null)
				return;
			minimap.dispose();
			minimap = null;
		}

		/// <summary>
		/// Swaps the party members at the two places (-1 for none) and shows the new leader.
		/// </summary>
		internal void party_scene_change(int first, int second)
		{
			var actors = Globals.game_party.actors;
			if (first < 0 || second < 0 || first >= actors.Count || second >= actors.Count)
				return;
			int actor = actors[first];
			actors[first] = actors[second];
			actors[second] = actor;
			Globals.game_player.refresh();
		}
	}
}

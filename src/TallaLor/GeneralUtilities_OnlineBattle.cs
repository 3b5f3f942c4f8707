using System;
using Microsoft.Xna.Framework.Graphics;

namespace TallaLor
{
	/// <summary>
	/// How the next online battle is set up: the scene it starts in, the opponent's difficulty and
	/// timing, the map and the battle background.
	/// </summary>
	internal static partial class GeneralUtilities
	{
		/// <summary>
		/// Called with the server's answer to a battle result, null when none is awaited.
		/// </summary>
		public static Action<string> on_battle_result_delegate;

		/// <summary>
		/// The Scene_Type the battle starts from.
		/// </summary>
		public static int dSceneStart;

		/// <summary>
		/// How much stronger the opponent's battlers are.
		/// </summary>
		public static double DifficultyMultiplier = 1.0;

		/// <summary>
		/// The opponent's thinking time, in milliseconds.
		/// </summary>
		public static int MilliSeconds;

		/// <summary>
		/// True when the battle map is read from the map file rather than made from the opponent.
		/// </summary>
		public static bool use_map_file = true;

		/// <summary>
		/// Offset of the opponent's actors on the battle field.
		/// </summary>
		public static int mobile_battle_actor_offset;

		/// <summary>
		/// The Graphics folder of the battle backgrounds.
		/// </summary>
		public static string battle_backs_dir = "Battlebacks1";

		/// <summary>
		/// The map the battle is fought on, the item it gives, the enemies' level (-1 their own),
		/// whether it is a story battle, and the background picture (-1 the map's own).
		/// </summary>
		public static int launch_map_by_id;
		public static global::RPG.BaseItem item_to_acquire;
		public static int real_enemy_level = -1;
		public static bool storyBattle;
		public static int map_background = -1;

		/// <summary>
		/// Makes the picture the battle background, stretched over the screen.
		/// </summary>
		public static void setup_back_dimension(Texture2D texture)
		{
			Sprite back = new Sprite();
			back.bitmap = texture;
			back.zoom_x = (float)core_width / texture.Width;
			back.zoom_y = (float)core_height / texture.Height;
			Game_Temp.battleback_bitmap = back;
		}

		/// <summary>
		/// Loads the background picture set in map_background; with -1 the battle uses the map's.
		/// </summary>
		public static void load_battleback()
		{
			if (map_background < 0)
			{
				Game_Temp.battleback_bitmap = null;
				return;
			}
			setup_back_dimension(loader.get_texture(battle_backs_dir, map_background.ToString(System.Globalization.CultureInfo.InvariantCulture)));
		}
	}
}

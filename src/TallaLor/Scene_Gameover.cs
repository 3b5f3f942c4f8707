/*
 * Shows the game-over screen and lets the player go on or return to the title. start stops the
 * music, plays the game-over ME if the system data has one, and loads the three pictures along
 * with a white 1x1 texture for the flash. post_start, which the base runs after the first draw,
 * starts a 60-frame flash; Update counts it down and post_draw fades it. Confirm revives the party
 * and restarts the map, while back clears the stack and goes to the title.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using RPG;

namespace TallaLor
{
    /// <summary>
    /// This class performs gameover screen processing.
    /// </summary>
    internal sealed class Scene_Gameover : Scene_Base
    {
        #region properties
        public sealed override Screen_Type screen_type
        {
            get
            {
                return Screen_Type.FullMenu;
            }
        }

        public sealed override Scene_Type scene_type
        {
            get
            {
                return Scene_Type.Gameover;
            }
        }
        #endregion

        #region members
        private Sprite sprite;
        private Sprite crystal;
        private Sprite text;
        private Texture2D tint;
        /// <summary>
        /// Frames of flash left; post_draw turns this into the flash's alpha.
        /// </summary>
        private float flash_duration;
        #endregion

        #region ctor
        public Scene_Gameover()
        {
        }
        #endregion

        /// <summary>
        /// Frames the flash lasts after the game-over screen comes up.
        /// </summary>
        const float FLASH_FRAMES = 60f;

        protected sealed override void returnScene()
        {
            // The stack is cleared so that no scene below the game over can be returned to.
            Globals.clear_stack();
            Globals.new_scene = new Scene_Title();
        }

        /// <summary>
        /// Goes on with the party revived on the map.
        /// </summary>
        void command_continue()
        {
            // Every actor in the party is fully recovered before the map starts again.
            foreach (int actor_id in Globals.game_party.actors)
                Globals.game_actors[actor_id].recover_all();
            // The player's map is set before the stack is cleared and Scene_Map is made.
            confirm_player_location();
            Globals.clear_stack();
            Globals.new_scene = new Scene_Map();
        }

        #region position
        public void confirm_player_location()
        {
            Start_Map_Controller.autoSetMap();
        }
        #endregion
        
        #region methods
        public sealed override void start()
        {
            base.start();
            AudioFile.Sound.stop_BGM();
            AudioFile.Sound.stop_BGS();
            ME me = Database.system_data.GetData().gameover_me;
            // When the system has no game-over ME, nothing is played.
            if (me != null)
                AudioFile.Sound.play_ME(me.name, me.volume, me.pitch);
            create_gameover_graphic();
        }

        public sealed override void terminate()
        {
            dispose_gameover_graphic();
            base.terminate();
        }

        /// <summary>
        /// Confirm goes on with the game; back goes to the title.
        /// </summary>
        public sealed override void Update()
        {
            base.Update();
            if (flash_duration > 0)
                flash_duration--;
            // Confirm is checked first; back, taken only when confirm is not pressed, goes to
            // returnScene.
            if (Input.trigger(RGSS_Keys.C))
                command_continue();
            else
                update_return_scene();
        }

        public void create_gameover_graphic()
        {
            sprite = new Sprite();
            sprite.bitmap = Cache.LoadGraphic("Systems", "GameOver", true);
            crystal = new Sprite();
            crystal.bitmap = Cache.LoadGraphic("Systems", "GameOverCrystal", true);
            text = new Sprite();
            text.bitmap = Cache.LoadGraphic("Systems", "GameOverText", true);
            // A 1x1 white texture, stretched over the screen and tinted to draw the flash.
            tint = new Texture2D(Globals.Graphics.spriteBatch.GraphicsDevice, 1, 1);
            tint.SetData(new Color[] { Color.White });
        }

        public void dispose_gameover_graphic()
        {
            // Every object made in create_gameover_graphic is disposed here, and terminate calls
            // this before the base.
            sprite.dispose();
            crystal.dispose();
            text.dispose();
            tint.Dispose();
        }

        /// <summary>
        /// The picture over the whole screen, the crystal and the text in its middle, and the
        /// white flash fading over them.
        /// </summary>
        public sealed override void post_draw()
        {
            MySpriteBatch batch = Globals.Graphics.spriteBatch;
            batch.Begin();
            if (sprite.bitmap != null)
                batch.Draw(sprite.bitmap, new Rectangle(0, 0, w, h), Color.White);
            foreach (Sprite centred in new Sprite[] { crystal, text })
                if (centred.bitmap != null)
                    batch.Draw(centred.bitmap, new Vector2((w - centred.bitmap.Width) / 2, (h - centred.bitmap.Height) / 2), Color.White);
            if (flash_duration > 0)
                batch.Draw(tint, new Rectangle(0, 0, w, h), Color.White * (flash_duration / FLASH_FRAMES));
            batch.End();
            // base.post_draw goes on to close_scene_update.
            base.post_draw();
        }

        /// <summary>
        /// The screen comes up with a flash.
        /// </summary>
        public sealed override void post_start()
        {
            flash_duration = FLASH_FRAMES;
        }
        #endregion
    }
}

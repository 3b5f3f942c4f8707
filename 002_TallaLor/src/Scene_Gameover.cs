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
        /// <summary>
        /// Gameover visuals made in create_gameover_graphic and released in
        /// dispose_gameover_graphic. Each create has to be matched by a dispose.
        /// </summary>
        private Sprite sprite;
        private Sprite crystal;
        private Sprite text;
        private Texture2D tint;
        /// <summary>
        /// Length of the flash effect, used together with the tint texture.
        /// </summary>
        private float flash_duration;
        #endregion

        #region ctor
        public Scene_Gameover()
        {
        }
        #endregion

        protected sealed override void returnScene()
        {
        }

        void command_continue()
        {
        }

        #region position
        /// <summary>
        /// Sets the player position before the game continues after a gameover.
        /// </summary>
        public void confirm_player_location()
        {
        }
        #endregion
        
        #region methods
        public sealed override void start()
        {
        }

        public sealed override void terminate()
        {
        }

        public sealed override void Update()
        {
        }

        public void create_gameover_graphic()
        {
        }

        public void dispose_gameover_graphic()
        {
        }

        public sealed override void post_draw()
        {
        }

        public sealed override void post_start()
        {
        }
        #endregion
    }
}

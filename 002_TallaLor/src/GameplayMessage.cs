using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using RPG;
using System.Runtime.CompilerServices;

namespace TallaLor {
    #region Messages

    /// <summary>Sprite Based Messages
    /// 
    /// Whereas there are 3 types available now, there could be in the future an infinite number of particle
    /// effects. I could also change the appearance, y acceleration, x speed and so on with these various types.
    /// </summary>
    internal sealed class GameplayMessage {
        /// <summary>
        /// Elapsed time, compared with life.
        /// </summary>
        float time = 0F;
        float life;
        string message;
        public int icon_index = 0;
        public int viewportIndex = 0;

        public Color color = Color.White;

		internal void dispose() {
		}
		public bool isAlive = false;
        /// <summary>
        /// Fonts and balloon texture are shared by every message.
        /// </summary>
        public static SpriteFont[] numbers;
        public static Texture2D bigBalloon;
        public MessageBehaviour behaviour;
        int         fontIndex;
        public Sprite parent;

        #region Behaviours
        public bool isBalloon {
            get {
                return false;
            }
        }

        
        /// <summary>
        /// Messages which appear above a sprite
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GameplayMessage(string message, int icon_index, float life, Color color, Vector2 position) {
                   }
        /// <summary>
        /// Battle Messages on a unit's head
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GameplayMessage(string message, int icon_index, float life, Color color, Sprite parent) {
                   }

        /// <summary>
        /// Talk Balloons
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GameplayMessage(string message, float life, Vector2 position, int member, MessageBehaviour behaviour) {
                   }
        #endregion

        #region Update

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Update(float elapsed) {
                 }
		#endregion

        #region Draw

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Draw(GraphicsDevice g, SpriteFont font) {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void drawBalloon(string message, SpriteFont font, Vector2 position, float ratio, byte opacity) {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Draw() {
        }

        /// <summary>
        /// Depth the message is drawn at among the battle sprites.
        /// </summary>
        public int z;

        /// <summary>
        /// True once the message has lived its life.
        /// </summary>
        public bool completed {
            get { return time >= life; }
        }

        /// <summary>
        /// One frame of the message, a 60th of a second.
        /// </summary>
        internal void update() {
            Update(1f / 60);
        }

        internal void Draw(int z) {
            Draw();
        }
        #endregion
    }
    #endregion
}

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
        /// <summary>
        /// Where the message stands (its centre) and how fast it moves, in pixels a second.
        /// </summary>
        Vector2 position, speed;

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
            this.message = message;
            this.icon_index = icon_index;
            this.life = life;
            this.color = color;
            this.position = position;
            behaviour = MessageBehaviour.StayFade;
            isAlive = true;
                   }
        /// <summary>
        /// Battle Messages on a unit's head
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GameplayMessage(string message, int icon_index, float life, Color color, Sprite parent) {
            this.message = message;
            this.icon_index = icon_index;
            this.life = life;
            this.color = color;
            this.parent = parent;
            position = new Vector2(parent.x + parent.width / 2, parent.y);
            behaviour = MessageBehaviour.ExitTop;
            isAlive = true;
                   }

        /// <summary>
        /// Talk Balloons
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GameplayMessage(string message, float life, Vector2 position, int member, MessageBehaviour behaviour) {
            this.message = message;
            this.life = life;
            this.position = position;
            this.behaviour = behaviour;
            // Thrown messages leave upwards to their side and fall back.
            if (behaviour == MessageBehaviour.ThrowBounceLeft || behaviour == MessageBehaviour.ThrowBounceRight)
                speed = new Vector2(behaviour == MessageBehaviour.ThrowBounceLeft ? -60 : 60, -240);
            isAlive = true;
                   }
        #endregion

        #region Update

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Update(float elapsed) {
            time += elapsed;
            isAlive = time < life;
            if (behaviour == MessageBehaviour.ExitTop)
                speed.Y = -40;
            else if (behaviour == MessageBehaviour.ThrowBounceLeft || behaviour == MessageBehaviour.ThrowBounceRight)
                speed.Y += 600 * elapsed;
            position += speed * elapsed;
                 }
		#endregion

        #region Draw

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Draw(GraphicsDevice g, SpriteFont font) {
            // The share of the life gone: the message fades out over its last third, and an
            // explosion grows from half to full size over its first fifth.
            float ratio = life > 0 ? MathHelper.Clamp(time / life, 0, 1) : 1;
            byte opacity = (byte)(255 * MathHelper.Clamp((1 - ratio) * 3, 0, 1));
            if (behaviour == MessageBehaviour.Stay)
                opacity = 255;
            float scale = behaviour == MessageBehaviour.StayExplosion ? MathHelper.Clamp(0.5f + ratio * 2.5f, 0.5f, 1) : 1;
            if (isBalloon)
            {
                drawBalloon(message, font, position, scale, opacity);
                return;
            }
            Vector2 size = font.MeasureString(message) * scale;
            Vector2 at = position - size / 2;
            if (icon_index > 0)
            {
                Texture2D iconset = Cache.LoadGraphic("System", "Iconset", true);
                if (iconset != null)
                    Globals.Graphics.spriteBatch.Draw(iconset, new Rectangle((int)at.X - 26, (int)(position.Y - 12), 24, 24), new Rectangle(icon_index % 16 * 24, icon_index / 16 * 24, 24, 24), new Color(255, 255, 255, (int)opacity));
            }
            Globals.Graphics.spriteBatch.DrawString(font, message, at, color * (opacity / 255f), 0, Vector2.Zero, scale, SpriteEffects.None, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void drawBalloon(string message, SpriteFont font, Vector2 position, float ratio, byte opacity) {
            Vector2 size = font.MeasureString(message) * ratio;
            if (bigBalloon != null)
                Globals.Graphics.spriteBatch.Draw(bigBalloon, new Rectangle((int)(position.X - size.X / 2 - 8), (int)(position.Y - size.Y / 2 - 8), (int)size.X + 16, (int)size.Y + 16), new Color(255, 255, 255, (int)opacity));
            Globals.Graphics.spriteBatch.DrawString(font, message, position - size / 2, Color.Black * (opacity / 255f), 0, Vector2.Zero, ratio, SpriteEffects.None, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Draw() {
            Draw(Globals.Graphics.spriteBatch.GraphicsDevice, numbers != null ? numbers[fontIndex] : Globals.Fonts[0]);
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

/*
 * Moves a sprite relative to a parent sprite and draws a fading trail of icons behind it. Setting
 * parent stores the sprite's offset from that parent. After that, update either keeps the offset
 * (follow) or swings the sprite round the parent on an ellipse whose radii are the stored X and Y
 * offsets. posType must be set before parent, because the Z offset is measured against it. Drawing
 * only advances and draws the trail, which records this sprite's screen position on each draw.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using RPG;
using Common;


namespace TallaLor
{
    internal sealed class Moving_Sprite : Sprite_Base
    {
        public string name;
        public MovementType moveType;private PositionType _posType; public PositionType posType { set { _posType = value; } }
        public float rotSpeed;private Sprite _parent;
        public Sprite parent
        {
            set
            {
                _parent = value;
                StorePosition();
            }
        }

        private float oldTime;
        private int tempX;
        private int tempY;
        private int tempZ;
        private int tempAngle;
        private bool stored;
        public StarTrailGenerator trail;

        public override sealed void dispose()
        {
            if (trail != null)
            {
                trail.dispose();
            }
        }

        /// <summary>
        /// Position and angle are set here, before parent, so the offset stored when parent is
        /// assigned uses them.
        /// </summary>
        public Moving_Sprite(string name, Vector3 initVect, float angle, float rotationSpeed)
        {
            this.name = name;
            position = initVect;
            this.angle = angle;
            rotSpeed = rotationSpeed;
            animationChange_all(Vocab.hp,1, Cache.Character(Vocab.hp,1));
        }

        public void update(float gameTimeTotalSeconds)
        {
            switch (moveType)
            {
                case MovementType.FOLLOW_PARENT:
                     this.RestorePosition(); break;
                case MovementType.SURROUND:
                    this.RestorePosition();
                    // Updates at most about 30 times a second; between updates the sprite stays at
                    // the restored offset.
                    if (gameTimeTotalSeconds < oldTime + 0.033333333) return;
                    UpdatePosition(gameTimeTotalSeconds - oldTime);
                    break;
            }

        }

        private void RestorePosition()
        {
            if (!stored) return;
            // Z follows the parent for WALK, sits at 5000 plus the offset for TOP, and is the raw
            // offset for any other type.
            position = new Vector3(_parent.position.X + tempX, _parent.position.Y + tempY, _posType == PositionType.WALK ? _parent.position.Z + tempZ : _posType == PositionType.TOP ? (float)5000 + tempZ : tempZ);
        }

        private void StorePosition()
        {
            // Offsets are taken after truncating each coordinate, so a sprite at (110, 40) over a
            // parent at (100, 50) stores 10 and -10.
            tempX = (int)position.X - (int)_parent.position.X;
            tempY = (int)position.Y - (int)_parent.position.Y;
            tempZ = (int)position.Z - (int)(_posType == PositionType.WALK ? _parent.position.Z : _posType == PositionType.TOP ? (float)5000 : 0);
            stored = true;
        }

        private void UpdatePosition(float sec)
        {
            // The angle is in degrees and is truncated on each step, so 0.04 s at 90 per second
            // adds 3, not 3.6.
            tempAngle += (int)(sec * rotSpeed);
            // X uses the cosine and Y the sine of the same angle, so the path is an ellipse with
            // radii tempX and tempY; at 90 degrees the sprite sits at the parent plus (0, tempY).
            this.position = new Vector3(_parent.position.X + (int)(tempX * Math.Cos(tempAngle * Math.PI / 180)), _parent.position.Y + (int)(tempY * Math.Sin(tempAngle * Math.PI / 180)), position.Z);
            this.angle = -(float)tempAngle;
            // oldTime moves by whole thirtieths of a second, so 0.04 s rounds to 1/30.
            oldTime += (float)Math.Round(sec * 30) / 30f;
        }
        public override sealed void Draw(int PosZ)
        {
            // The trail steps by a fixed 1/60 s per draw. The sprite itself is not drawn here;
            // without a trail, only its name goes to the debug output.
            if (trail != null)
            {
                trail.update(1f / 60);
                trail.draw();
            }
            else
            {
                System.Diagnostics.Debug.WriteLine(name); 
            }
        }
    }

    internal sealed class StarTrailGenerator
    {
        private List<Moving_Sprite> stars;
        private Moving_Sprite parent;
        private int icon_indx;

        public StarTrailGenerator(Moving_Sprite parent, float tailMult, int default_icon_indx)
        {
            this.parent = parent;
            stars = new List<Moving_Sprite>();
            icon_indx = default_icon_indx;
            // One more than 8 × tailMult, truncated, so a tailMult of 1.5 gives 13 positions.
            tail_length = (int)(8 * tailMult) + 1;
        }

        /// <summary>
        /// Where the parent was at the last updates, newest first; the first is the icon itself.
        /// </summary>
        private List<Vector2> tail = new List<Vector2>();
        private int tail_length;

        public void update(float gameTimeTotalSeconds)
        {
            // Newest position first; the oldest one is dropped once the tail is longer than
            // tail_length.
            tail.Insert(0, parent.Screen_Position);
            if (tail.Count > tail_length)
                tail.RemoveAt(tail.Count - 1);
        }

        /// <summary>
        /// The icon (24x24, 16 a row of System/Iconset) at each place of the tail, fading out
        /// towards its end, turned as the parent is.
        /// </summary>
        public void draw()
        {
            Texture2D iconset = Cache.LoadGraphic("System", "Iconset", true);
            if (iconset == null)
                return;
            // Icons are 24 pixels square, 16 to a row, so index 35 is column 3, row 2, at (72,
            // 48).
            Rectangle src = new Rectangle(icon_indx % 16 * 24, icon_indx / 16 * 24, 24, 24);
            for (int i = tail.Count - 1; i >= 0; i--)
            {
                // Drawn oldest first so newer copies lie on top. The newest gets alpha 255 and the
                // oldest 255/Count, for example 19 when there are 13 positions.
                int alpha = 255 * (tail.Count - i) / tail.Count;
                Globals.Graphics.spriteBatch.Draw(iconset, tail[i], src, new Color(255, 255, 255, alpha), parent.rotation, new Vector2(12, 12), 1f, SpriteEffects.None, 0);
            }
        }

        internal void dispose()
        {
            for (int i = 0; i < stars.Count; i++)
            {
                stars[i].dispose();
            }
        }
    }
}

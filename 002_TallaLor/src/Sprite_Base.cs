using System;
using RPG;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TallaLor
{
    /// <summary>
    /// Adds animation sprites and a full-screen colour flash to Sprite. Its own Draw override is
    /// empty, so the base texture draw is bypassed.
    /// </summary>
    internal class Sprite_Base : Sprite
    {
        private Boolean animation_mirror;

        private Texture2D animation_bitmap1;
        private Texture2D animation_bitmap2;
        private Texture2D flashTex;
        private Color flash_color;
        private int flash_duration;
        private int animation_ox;
        private int animation_oy;

        public Sprite_Base()
        {

        }

        /// <summary>
        /// Sealed, so subclasses cannot skip creating animation_sprites. dispose and isAnimation
        /// assume it is non-null.
        /// </summary>
        public sealed override void initialize()
        {
            base.initialize();
            use_sprite = false;
            animation_sprites = new List<Sprite>();
        }

        public sealed override void initialize(Rectangle b)
        {
            base.initialize(b);
            use_sprite = false;
            animation_sprites = new List<Sprite>();
        }

        /// <summary>
        /// Only animation sprites are released, and base.dispose is not called.
        /// </summary>
        public override void dispose()
        {
            foreach (Sprite n in animation_sprites.ToArray())
            {
                n.dispose();
                animation_sprites.Remove(n);
            }
        }

        public override void update()
        {
            update_flash();
            update_animation();
        }

        public virtual Boolean isAnimation
        {
            get
            {
                return animation_sprites.Count > 0;
            }
        }

        public void start_animation(Animation animation)
        {
            dispose_animation();

            // The wrap methods are needed when the camera is not set
            int anim_offset_x = (int)(0);
            int anim_offset_y = (int)(0);

            animation_ox = (int)(x + anim_offset_x);
            // The animation origin is the sprite's x and its vertical middle, assuming y is the
            // bottom edge. height throws if bitmap is null.
            animation_oy = (int)(y - height / 2 + anim_offset_y);

            if (!(use_sprite))
            {
                animation_set_sprites(animation.frames[0]);
            }

            foreach (Sprite sprite in animation_sprites)
            {
                sprite.z = 150;
            }

            animation_process_timing(animation.timings[0]);
        }

        /// <summary>
        /// The mirror argument is accepted but does not change anything here.
        /// </summary>
        public void start_animation(Animation animation, bool mirror)
        {
            dispose_animation();

            // The wrap methods are needed when the camera is not set
            int anim_offset_x = (int)(0);
            int anim_offset_y = (int)(0);

            animation_ox = (int)(x + anim_offset_x);
            animation_oy = (int)(y - height / 2 + anim_offset_y);

            if (!(use_sprite))
            {
                animation_set_sprites(animation.frames[0]);
            }

            foreach (Sprite animation_sprite in animation_sprites)
            {
                animation_sprite.z = 150;
            }

            animation_process_timing(animation.timings[0]);
        }

        public void load_animation_bitmap()
        {
        }

        public void dispose_animation()
        {
            foreach (Sprite animation_sprite in animation_sprites.ToArray())
            {
                animation_sprite.dispose();
                animation_sprites.Remove(animation_sprite);
            }
        }

        public void update_animation()
        {
        }

        public void animation_set_sprites(Frame frame)
        {
        }

        public void animation_process_timing(Timing timing)
        {
        }

        public void flash(Color color, int value)
        {
            this.flash_color = color;
            this.flash_duration = value;
            // Allocates a texture the size of the client area on every call, and the previous
            // flash texture is not disposed.
            this.flashTex = new Texture2D(Framework.device, Framework.form.ClientSize.Width, Framework.form.ClientSize.Height);
            flash_color.A = 255;
            Color[] data = new Color[Framework.form.ClientSize.Width * Framework.form.ClientSize.Height];
            for (int i = 0; i < data.Length; i++)
            {
                flash_color.A = 255;
                data[i] = flash_color;
            }
            flashTex.SetData(data);
            // A duration of 0 leaves the texture opaque but makes the colour fully transparent.
            if (this.flash_duration == 0)
            {
                flash_color.A = 0;
            }
        }

        public void update_flash()
        {
            if (this.flash_duration > 0)
            {
                // Alpha is multiplied by roughly the remaining duration and then cast to byte. For
                // example, A 255 with 10 frames left gives 255 * 9.9, which the cast wraps rather
                // than clamps.
                var d = 1.0f / flash_duration;

                flash_color.A = (byte)(flash_color.A * (flash_duration - d));
                Color[] data = new Color[flashTex.Width * flashTex.Height];
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = flash_color;
                }
                flashTex.SetData(data);

                this.flash_duration -= 1;
            }
        }

        public override void Draw(int b)
        {
        }

        private bool use_sprite;
        private int animation_duration;

        protected List<Sprite> animation_sprites;
    }
}

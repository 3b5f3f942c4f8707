using System;
using RPG;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TallaLor
{
    /// <summary>
    /// Adds animation sprites and a full-screen colour flash to Sprite. Its own Draw override draws
    /// the animation sprites only: each subclass draws its own picture.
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

        public Sprite_Base(Rectangle viewport) : base(viewport)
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

        public sealed override void initialize(Rectangle viewport)
        {
            base.initialize(viewport);
            use_sprite = false;
            animation_sprites = new List<Sprite>();
        }

        /// <summary>
        /// Only animation sprites are released, and base.dispose is not called.
        /// </summary>
        public override void dispose()
        {
            foreach (Sprite animation_sprite in animation_sprites.ToArray())
            {
                animation_sprite.dispose();
                animation_sprites.Remove(animation_sprite);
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
            this.animation = animation;
            animation_mirror = false;
            animation_duration = animation.frame_max * 4 + 1;
            load_animation_bitmap();

            // The wrap methods are needed when the camera is not set
            int anim_offset_x = 0;
            int anim_offset_y = 0;

            animation_ox = x + anim_offset_x;
            // The animation origin is the sprite's x and its vertical middle, assuming y is the
            // bottom edge. height throws if bitmap is null.
            animation_oy = y - height / 2 + anim_offset_y;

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
        /// A mirrored animation turns its cells round the origin's vertical line.
        /// </summary>
        public void start_animation(Animation animation, bool mirror)
        {
            dispose_animation();
            this.animation = animation;
            animation_mirror = mirror;
            animation_duration = animation.frame_max * 4 + 1;
            load_animation_bitmap();

            // The wrap methods are needed when the camera is not set
            int anim_offset_x = 0;
            int anim_offset_y = 0;

            animation_ox = x + anim_offset_x;
            animation_oy = y - height / 2 + anim_offset_y;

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

        /// <summary>
        /// Gives the sprite and all its animation sprites the sheet name (at hue) as their picture.
        /// </summary>
        public void animationChange_all(string name, int hue, Texture2D sheet)
        {
            bitmap = sheet;
            foreach (Sprite animation_sprite in animation_sprites)
            {
                animation_sprite.bitmap = sheet;
            }
        }

        /// <summary>
        /// The animation's two sheets from Animations.
        /// </summary>
        public void load_animation_bitmap()
        {
            animation_bitmap1 = Cache.LoadGraphic("Animations", animation.animation1_name, true);
            animation_bitmap2 = Cache.LoadGraphic("Animations", animation.animation2_name, true);
        }

        public void dispose_animation()
        {
            foreach (Sprite animation_sprite in animation_sprites.ToArray())
            {
                animation_sprite.dispose();
                animation_sprites.Remove(animation_sprite);
            }
            animation = null;
        }

        /// <summary>
        /// A frame of the animation every 4 updates, with the timings (sound, flash) of that frame;
        /// at the end the animation goes.
        /// </summary>
        public void update_animation()
        {
            if (animation == null)
                return;
            animation_duration -= 1;
            if (animation_duration > 0)
            {
                if (animation_duration % 4 == 0)
                {
                    int frame_index = animation.frame_max - (animation_duration + 3) / 4;
                    if (frame_index >= 0 && frame_index < animation.frames.Length)
                        animation_set_sprites(animation.frames[frame_index]);
                    foreach (Timing timing in animation.timings)
                    {
                        if (timing.frame == frame_index)
                            animation_process_timing(timing);
                    }
                }
            }
            else
            {
                dispose_animation();
            }
        }

        /// <summary>
        /// Lays out the frame's cells (up to 16): pattern (below 100 from the first sheet, a
        /// 192x192 cell of 5 a row; -1 hides it), x and y from the origin, zoom, angle, mirror,
        /// opacity and blend.
        /// </summary>
        public void animation_set_sprites(Frame frame)
        {
            Table cell_data = frame.cell_data;
            for (int i = 0; i < frame.cell_max && i < 16; i++)
            {
                while (animation_sprites.Count <= i)
                    animation_sprites.Add(new AnimationCell());
                AnimationCell sprite = (AnimationCell)animation_sprites[i];
                int pattern = cell_data[i, 0, 0];
                if (pattern == -1)
                {
                    sprite.visible = false;
                    continue;
                }
                sprite.bitmap = pattern < 100 ? animation_bitmap1 : animation_bitmap2;
                sprite.visible = true;
                sprite.src_rect = new Rectangle(pattern % 5 * 192, pattern % 100 / 5 * 192, 192, 192);
                if (animation_mirror)
                {
                    sprite.x = animation_ox - cell_data[i, 1, 0];
                    sprite.angle = 360 - cell_data[i, 4, 0];
                    sprite.mirror = cell_data[i, 5, 0] == 0;
                }
                else
                {
                    sprite.x = animation_ox + cell_data[i, 1, 0];
                    sprite.angle = cell_data[i, 4, 0];
                    sprite.mirror = cell_data[i, 5, 0] == 1;
                }
                sprite.y = animation_oy + cell_data[i, 2, 0];
                sprite.z = z + 300 + i;
                sprite.scale = cell_data[i, 3, 0] / 100f;
                sprite.opacity = (byte)(cell_data[i, 6, 0] * _opacity / 255);
                sprite.blend_type = cell_data[i, 7, 0];
            }
        }

        /// <summary>
        /// Plays the timing's sound; flash scope 1 flashes the sprite (4 updates a flash frame).
        /// </summary>
        public void animation_process_timing(Timing timing)
        {
            if (timing.SE != null)
                timing.SE.play();
            if (timing.flash_scope == 1)
                flash(new Color((int)timing.flash_color.red, (int)timing.flash_color.green, (int)timing.flash_color.blue, (int)timing.flash_color.alpha), timing.flash_duration * 4);
        }

        /// <summary>
        /// One cell of an animation: part of a sheet, centred on (x, y), zoomed and turned.
        /// </summary>
        private sealed class AnimationCell : Sprite
        {
            public Rectangle src_rect;
            public float scale = 1f;

            public override void Draw(int layer)
            {
                if (bitmap == null || !visible || _opacity == 0)
                    return;
                Globals.Graphics.spriteBatch.Draw(bitmap, new Vector2(x, y), src_rect, new Color(255, 255, 255, (int)_opacity), rotation, new Vector2(96, 96), scale, spriteEffect, 0);
            }
        }

        private Animation animation;

        public void flash(Color color, int value)
        {
            this.flash_color = color;
            this.flash_duration = value;
            // Allocates a texture the size of the client area on every call; the previous one is
            // freed.
            if (this.flashTex != null) this.flashTex.Dispose();
            this.flashTex = new Texture2D(Globals.Graphics.spriteBatch.GraphicsDevice, Globals.Graphics.width, Globals.Graphics.height);
            flash_color.A = 255;
            Color[] data = new Color[Globals.Graphics.width * Globals.Graphics.height];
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
                // Alpha loses a share of 1/duration each frame. For example, A 255 with 10 frames
                // left gives 255 * 0.9.
                var d = 1.0f / flash_duration;

                flash_color.A = (byte)(flash_color.A * (1 - d));
                Color[] data = new Color[flashTex.Width * flashTex.Height];
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = flash_color;
                }
                flashTex.SetData(data);

                this.flash_duration -= 1;
            }
        }

        /// <summary>
        /// The animation's cell sprites, over the sprite itself, then the screen flash while it
        /// lasts.
        /// </summary>
        public override void Draw(int layer)
        {
            foreach (Sprite animation_sprite in animation_sprites)
            {
                animation_sprite.Draw(animation_sprite.z);
            }
            if (flash_duration > 0 && flashTex != null)
            {
                Globals.Graphics.spriteBatch.Draw(flashTex, Vector2.Zero, Color.White);
            }
        }

        private bool use_sprite;
        private int animation_duration;

        protected List<Sprite> animation_sprites;
    }
}

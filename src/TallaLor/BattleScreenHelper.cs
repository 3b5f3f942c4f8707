/*
 * Keeps two battle-screen effects as static state: a timed color flash and a shake offset that
 * swings back and forth. Callers start an effect, then call the matching update once per frame.
 * Drawing code reads premultiplied_flash_color, flash_visible and shake.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using RPG;
using RPG.UI;

namespace TallaLor
{
    public static class BattleScreenHelper
    {
        /// <summary>
        /// The color is stored premultiplied; Transparent means no flash is showing.
        /// </summary>
        public static Color premultiplied_flash_color = Color.Transparent;
        private static int flash_duration = 0;
        public static void start_flash(Color color, int frames)
        {
            // FromNonPremultiplied multiplies the color channels by alpha. A color with alpha 0
            // therefore becomes Transparent right away, and flash_visible reports false.
            premultiplied_flash_color = Color.FromNonPremultiplied(color.ToVector4());
            flash_duration = frames;
        }
        public static void update_flash()
        {
            // A flash started with 0 frames is not cleared by this method.
            if (flash_duration > 0)
            {
                --flash_duration;
                // With frames = 3, the third update after start_flash resets the color to
                // Transparent.
                if (flash_duration == 0)
                    premultiplied_flash_color = Color.Transparent;
            }
        }
        public static bool flash_visible { get { return !premultiplied_flash_color.Equals(Color.Transparent); } }

        private static int shake_power = 0;
        private static int shake_speed = 0;
        private static int shake_duration = 0;
        private static int shake_direction = 1;
        public static float shake = 0;
        public static void start_shake(int power, int speed, int duration)
        {
            shake_power = power;
            shake_speed = speed;
            shake_duration = duration;
        }
        public static void update_shake()
        {
            if (shake_duration > 0)
            {
                // delta takes its sign from shake_direction. For example, power 4, speed 5 and
                // direction 1 give delta 2, so shake then grows by 2 * 5 / 50 = 0.2 per frame.
                float delta = (shake_power * shake_speed * shake_direction) / 10f;
                // On the last counted frame every shake field returns to rest, with direction 1,
                // so the next shake starts upward from 0.
                if (shake_duration <= 1)
                {
                    shake = 0;
                    shake_power = 0;
                    shake_speed = 0;
                    shake_duration = 0;
                    shake_direction = 1;
                    return;
                }
                shake += delta * shake_speed / 50;
                // The direction flips once shake passes +power or -power, so the offset swings
                // between about -power and +power until the duration runs out.
                if (delta > 0 && shake >= shake_power)
                    shake_direction = -1;
                if (delta < 0 && shake <= -shake_power)
                    shake_direction = 1;

                --shake_duration;
            }
        }
    }
}

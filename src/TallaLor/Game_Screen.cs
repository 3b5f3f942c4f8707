/*
 * Holds the screen-wide effects: brightness fades, a colour tone, a flash, a shake offset, weather
 * and a fixed set of 50 pictures. The start_ methods and weather only record targets and frame
 * counts. update, called once per frame, runs each effect's step in a fixed order, and each step
 * moves a value a share of the way to its target and decrements its counter. A counter of 0 leaves
 * that effect idle. binary_write and binary_read store every field, then each picture, in one
 * order that both must keep.
 */
using System.Collections.Generic;
using RPG;
using System.IO;
using Microsoft.Xna.Framework;
namespace TallaLor
{
    public sealed class Game_Screen : IBinarizable
    {
        public byte brightness;
        public float shake;
        /// <summary>
        /// Always 50 entries, created by the constructor; update_pictures and save and load rely on
        /// that count.
        /// </summary>
        public List<Game_Picture> pictures;
        public int weather_type;
        /// <summary>
        /// Weather strength, kept in 0 to 9 by the clamp in weather.
        /// </summary>
        public double weather_max;
        private int weather_type_target;
        private double weather_max_target;
        private int weather_duration;
        private int fadeout_duration;
        private int fadein_duration;
        private int tone_duration;
        private int flash_duration;
        private int shake_power;
        private int shake_speed;
        private int shake_duration;
        /// <summary>
        /// +1 or -1 while shaking, multiplied into each shake step and flipped at the sway limit; 0
        /// only before the first shake.
        /// </summary>
        private int shake_direction;
        /// <summary>
        /// The screen's colour tone and the flash over it; a flash fades out over its duration.
        /// </summary>
        public MyTone tone;
        private MyTone tone_target;
        public MyColor flash_color;
        public Game_Screen()
        {
            this.tone = new MyTone(0, 0, 0, 0);
            this.tone_target = new MyTone(0, 0, 0, 0);
            this.flash_color = new MyColor(0, 0, 0, 0);
            this.brightness = 255;
            this.shake = 0;
            this.pictures = new List<Game_Picture>(50);
            for (int i = 0; i < 50; i++)
                this.pictures.Add(new Game_Picture(i));
            this.weather_type = 0;
            this.weather_max = 0.0;
            weather_type_target = 0;
			weather_max_target = 0.0;
			weather_duration = 0;
			fadeout_duration = 0;
			tone_duration = 0;
			flash_duration = 0;
			shake_power = 0;
			shake_speed = 0;
			shake_duration = 0;
			shake_direction = 0;
        }
		/// <summary>
		/// Reads what binary_write wrote: brightness, shake, tone, flash, weather, the pending
		/// durations and the 50 pictures.
		/// </summary>
		public void binary_read(BinaryReader b) {
            brightness = b.ReadByte();
            shake = b.ReadSingle();
            tone.binary_read(b);
            tone_target.binary_read(b);
            flash_color = new MyColor(b);
            weather_type = b.ReadInt32();
            weather_max = b.ReadDouble();
            weather_type_target = b.ReadInt32();
            weather_max_target = b.ReadDouble();
            weather_duration = b.ReadInt32();
            fadeout_duration = b.ReadInt32();
            fadein_duration = b.ReadInt32();
            tone_duration = b.ReadInt32();
            flash_duration = b.ReadInt32();
            shake_power = b.ReadInt32();
            shake_speed = b.ReadInt32();
            shake_duration = b.ReadInt32();
            shake_direction = b.ReadInt32();
            // Loads into the existing pictures in list order, so the list must already hold the 50
            // that binary_write wrote.
            foreach (Game_Picture picture in pictures)
                picture.binary_read(b);
        }
        /// <summary>
        /// Zeroes the pending weather, fade-out, tone, flash and shake counters and targets; the
        /// current brightness, tone, shake offset and weather values stay as they are.
        /// </summary>
        public void clear()
        {
            weather_type_target = 0;
			weather_max_target = 0.0;
			weather_duration = 0;
			fadeout_duration = 0;
			tone_duration = 0;
			flash_duration = 0;
			shake_power = 0;
			shake_speed = 0;
			shake_duration = 0;
			shake_direction = 0;
        }
        /// <summary>
        /// The brightness goes to 0, or back to 255, over duration frames.
        /// </summary>
        public void start_fadeout(int duration)
        {
			// Starting one fade cancels the other, so update_fadeout and update_fadein never both
			// change brightness in one frame.
			fadeout_duration = duration;
			fadein_duration = 0;
        }
        public void start_fadein(int duration)
        {
			fadein_duration = duration;
			fadeout_duration = 0;
        }
        /// <summary>
        /// A duration of 0 sets the tone at once.
        /// </summary>
        public void start_tone_change(MyTone tone, int duration)
        {
			// A fresh MyTone is built from the channels, so tone_target and tone are separate
			// objects from the argument and from each other.
			tone_target = new MyTone(tone.red, tone.green, tone.blue, tone.gray);
			tone_duration = duration;
			if (tone_duration == 0)
				this.tone = new MyTone(tone.red, tone.green, tone.blue, tone.gray);
        }
        public void start_flash(MyColor color, int duration)
        {
			flash_color = new MyColor(color.red, color.green, color.blue, color.alpha);
			flash_duration = duration;
        }
        /// <summary>
        /// Fills the screen with the colour, over what is drawn so far.
        /// </summary>
        public void DrawFlash(Color color)
        {
			Globals.Graphics.spriteBatch.Draw(Globals.Graphics.pixel, new Rectangle(0, 0, Globals.Graphics.width, Globals.Graphics.height), color);
        }
        public void start_shake(int power, int speed, int duration)
        {
			shake_power = power;
			shake_speed = speed;
			shake_duration = duration;
			// A shake already swaying keeps its direction; only the resting 0 becomes 1.
			if (shake_direction == 0)
				shake_direction = 1;
        }
        public void weather(int type, int max, int duration)
        {
			weather_type_target = type;
			// The type changes on the first update_weather frame, and the strength eases over
			// duration frames.
			weather_max_target = MathHelper.Clamp(max, 0, 9);
			weather_duration = duration;
        }
        public void update()
        {
            update_fadeout();
            update_fadein();
            update_tone();
            update_flash();
            update_shake();
            update_weather();
            update_pictures();
        }
        public void update_fadeout()
        {
			if (fadeout_duration >= 1)
			{
                int d = fadeout_duration;
				// Brightness is scaled by (d-1)/d each frame. From 255 with d=3: 170, then 85,
				// and 0 on the last step.
				this.brightness = (byte) ((this.brightness * (d - 1)) / d);
				this.fadeout_duration = d - 1;
			}
        }
        public void update_fadein()
        {
			if (this.fadein_duration >= 1)
			{
                int d = this.fadein_duration;
				// Adds 1/d of the gap to 255 each frame. From 0 with d = 3: 85, then 170, then 255
				// on the last step.
				this.brightness = (byte)((this.brightness * (d - 1) + 255 ) / d);
				this.fadein_duration = this.fadein_duration - 1;
			}
        }
        /// <summary>
        /// Each channel moves 1/d of the way to its target, so it lands there on the last frame.
        /// </summary>
        public void update_tone()
        {
			if (tone_duration >= 1)
			{
				int d = tone_duration;
				// From red 0 to 90 with d = 3: 30, 60, then 90.
				tone.red = (tone.red * (d - 1) + tone_target.red) / d;
				tone.green = (tone.green * (d - 1) + tone_target.green) / d;
				tone.blue = (tone.blue * (d - 1) + tone_target.blue) / d;
				tone.gray = (tone.gray * (d - 1) + tone_target.gray) / d;
				tone_duration = d - 1;
			}
		}
        /// <summary>
        /// The flash's alpha falls to 0 over its duration.
        /// </summary>
        public void update_flash()
        {
			if (flash_duration >= 1)
			{
				int d = flash_duration;
				// From alpha 255 with d = 3: 170, 85, then 0.
				flash_color.alpha = flash_color.alpha * (d - 1) / d;
				flash_duration = d - 1;
			}
		}
        public void update_shake()
        {
            if (this.shake_duration >= 1 || this.shake != 0f)
            {
                // While shaking, each frame moves the offset by power * speed / 10 in
                // shake_direction; with power 5 and speed 4 that is 2 per frame.
                float delta = (float)(this.shake_power * this.shake_speed * (int)1.5);
                // On the last frame and after it, the step becomes 0.6 times the offset's size,
                // still signed by shake_direction, and the block keeps running while the offset is
                // non-zero.
                if (this.shake_duration <= 1) 
                {
                    if (this.shake < 0.0f)
         				delta = (float) (-0.6f * this.shake);
                    else
         				delta = (float) (0.6f * this.shake);
				}
                this.shake = this.shake + delta * this.shake_direction / 10f;
				shake_duration = shake_duration - 1;

				// The sway limit is twice the power: for power 5 the direction flips once the
				// offset passes +10 or -10.
				if ((this.shake > (float) (this.shake_power * 2)) || (this.shake < (float) (-(this.shake_power * 2))))
					this.shake_direction = -this.shake_direction;
            }
        }
        /// <summary>
        /// The weather reaches its target type at once and its strength step by step.
        /// </summary>
        public void update_weather()
        {
			if (weather_duration >= 1)
			{
				int d = weather_duration;
				weather_type = weather_type_target;
				// Strength eases like the tone: from 0 to 9 with d = 3 it is 3, 6, then 9.
				weather_max = (weather_max * (d - 1) + weather_max_target) / d;
				weather_duration = d - 1;
			}
		}
        public void update_pictures()
        {
			for (int i = 0; i < 50; i++)
				this.pictures[i].update();
		}
        public void binary_write(BinaryWriter b)
        {
            // Same field order as binary_read, with the pictures last.
            b.Write(brightness);
            b.Write(shake);
            tone.binary_write(b);
            tone_target.binary_write(b);
            flash_color.binary_write(b);
            b.Write(weather_type);
            b.Write(weather_max);
            b.Write(weather_type_target);
            b.Write(weather_max_target);
            b.Write(weather_duration);
            b.Write(fadeout_duration);
            b.Write(fadein_duration);
            b.Write(tone_duration);
            b.Write(flash_duration);
            b.Write(shake_power);
            b.Write(shake_speed);
            b.Write(shake_duration);
            b.Write(shake_direction);
            foreach (Game_Picture picture in pictures)
                picture.binary_write(b);
        }
	}
}

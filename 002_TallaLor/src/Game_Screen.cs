using System.Collections.Generic;
using RPG;
using System.IO;
namespace TallaLor
{
    /// <summary>
    /// Screen-wide effects: brightness fades, shake, weather targets and the 50 picture slots.
    /// </summary>
    public sealed class Game_Screen : IBinarizable
    {
        public byte brightness;
        public float shake;
        public List<Game_Picture> pictures;
        public int weather_type;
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
        private int shake_direction;
        public Game_Screen()
        {
            this.brightness = 255;
            this.shake = 0;
            // Slots are indexed by picture number, so 50 pictures are created up front and the
            // list never grows.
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
		public void binary_read(BinaryReader b) {
        }
        /// <summary>
        /// Stops pending effects but leaves the current brightness, shake offset, weather and
        /// pictures as they are.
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
        public void start_tone_change(MyTone tone, int duration)
        {
			tone_duration = duration;
        }
        public void start_flash(MyColor color, int duration)
        {
        }
        public void start_shake(int power, int speed, int duration)
        {
			shake_power = power;
			shake_speed = speed;
			shake_duration = duration;
        }
        public void weather(int type, int max, int duration)
        {
			weather_type_target = type;
			// Weather strength is clamped to 0 through 9.
			weather_max_target = max.clamp(0, 9);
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
				// Brightness is scaled by d/(d+1) each frame. From 255 with d=3: 191, then 127,
				// then 63, and 0 on the last step.
				this.brightness = (byte) ((this.brightness * d) / (d + 1));
				this.fadeout_duration = d - 1;
			}
        }
        public void update_fadein()
        {
			if (this.fadein_duration >= 1)
			{
                int d = this.fadein_duration;
				// Fades in by averaging toward 255 with the same weighting as the fade-out.
				this.brightness = (byte)((this.brightness * this.fadein_duration + 255 ) / (this.fadein_duration + 1));
				this.fadein_duration = this.fadein_duration - 1;
			}
        }
        public void update_tone()
        {
		}
        public void update_flash()
        {
		}
        public void update_shake()
        {
            if (this.shake_duration >= 1 || this.shake != 0f)
            {
                // The cast (int)1.5 gives 1, so delta is just power times speed.
                float delta = (float)(this.shake_power * this.shake_speed * (int)1.5);
                // On the final frame, and after the countdown is spent, delta is proportional to
                // the current offset for damping.
                if (this.shake_duration <= 1) 
                {
                    if (this.shake < 0.0f)
         				delta = (float) (-0.6f * this.shake);
                    else
         				delta = (float) (0.6f * this.shake);
				}
                // shake_direction starts at 0 and nothing shown sets it to anything else, so as
                // written the offset stays where it is.
                this.shake = this.shake + delta * this.shake_direction / 10f;
				shake_duration = shake_duration - 1;

				if ((this.shake > (float) (this.shake_power * 2)) || (this.shake < (float) (-(this.shake_power * 2))))
					this.shake_direction = -this.shake_direction;
            }
        }
        public void update_weather()
        {
		}
        public void update_pictures()
        {
			// The loop starts at 1, so slot 0 is never updated.
			for (int i = 1; i < 50; i++)
				this.pictures[i].update();
		}
        public void binary_write(BinaryWriter b)
        {
        }
	}
}

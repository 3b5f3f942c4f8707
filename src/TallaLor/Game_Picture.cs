/*
 * Holds one on-screen picture's state and eases it toward targets frame by frame. show places it
 * at once, with targets equal to the given values. move sets new targets and a frame count, and
 * rotate and start_tone_change add a spin and a tint change. erase clears only the name. update,
 * called once per frame, blends position, zoom and opacity toward their targets while duration
 * runs, and snaps to them once it reaches 0; binary_write and binary_read save and restore every
 * field in the same fixed order.
 */
using System.IO;
using RPG;
using Microsoft.Xna.Framework;
namespace TallaLor
{
    public sealed class Game_Picture : IBinarizable
    {
		/// <summary>
		/// Index of this picture; Game_Screen builds its 50 pictures with numbers 0 to 49.
		/// </summary>
		public int number;
		public string name;
		public int origin;
		public double x;
		public double y;
		/// <summary>
		/// Zoom values and their targets rest at 100.
		/// </summary>
		public float zoom_x;
		public float zoom_y;
		public double opacity;
		public int blend_type;
		public Color tone;
		public double angle;
        /// <summary>
        /// Frames left in the current move; 0 or less means idle, and update then copies the
        /// targets into the live values.
        /// </summary>
        private int duration;
        private double target_x;
        private double target_y;
        private float target_zoom_x;
        private float target_zoom_y;
        private double target_opacity;
        private Color tone_target;
        /// <summary>
        /// Frames left in the tint change, counted down in update apart from duration.
        /// </summary>
        private int tone_duration;
        /// <summary>
        /// Added to angle on each move frame as 360 * speed / 20 degrees; for speed 1 that is 18
        /// degrees per frame, wrapped below 360.
        /// </summary>
        private int rotate_speed;
        public bool fading_in;
        public bool fading_out;
        /// <summary>
        /// The map's parallax is drawn in the first, low pass (0) or in the second one (1).
        /// </summary>
        public const int DRAW_ORDER_LOW = 0;
        public Game_Picture()
        {
			this.name = "";
            this.origin = 0;
            this.x = 0.0;
            this.y = 0.0;
            this.zoom_x = 100f;
            this.zoom_y = 100f;
            this.opacity = 255.0;
            this.blend_type = 0;
            // Tone starts as white with zero alpha, and update copies tone_target into it whenever
            // no move and no tone change is running.
            this.tone = (new Color(255, 255, 255, 0));
            this.angle = 0.0;
            this.duration = 0;
            this.target_x = 0.0;
            this.target_y = 0.0;
            this.target_zoom_x = 100f;
            this.target_zoom_y = 100f;
            this.target_opacity = 255.0;
            this.tone_target = (new Color(255, 255, 255, 0));
            this.tone_duration = 0;
            this.rotate_speed = 0;
        }
        /// <summary>
        /// Same defaults as the parameterless constructor, with the picture's slot number kept.
        /// </summary>
        public Game_Picture(int number)
        {
			this.number = number;
			this.name = "";
            this.origin = 0;
            this.x = 0.0;
            this.y = 0.0;
            this.zoom_x = 100f;
            this.zoom_y = 100f;
            this.opacity = 255.0;
            this.blend_type = 0;
            this.tone = (new Color(255, 255, 255, 0));
            this.angle = 0.0;
            this.duration = 0;
            this.target_x = 0.0;
            this.target_y = 0.0;
            this.target_zoom_x = 100f;
            this.target_zoom_y = 100f;
            this.target_opacity = 255.0;
            this.tone_target = (new Color(255, 255, 255, 0));
            this.tone_duration = 0;
            this.rotate_speed = 0;
        }
        /// <summary>
        /// Reads what binary_write wrote, field by field.
        /// </summary>
        public void binary_read(BinaryReader b) {
            number = b.ReadInt32();
            name = b.ReadString();
            origin = b.ReadInt32();
            x = b.ReadDouble();
            y = b.ReadDouble();
            zoom_x = b.ReadSingle();
            zoom_y = b.ReadSingle();
            opacity = b.ReadDouble();
            blend_type = b.ReadInt32();
            // Tone is stored as its packed 32-bit value, so all four channels come back from one
            // uint.
            tone = new Color(b.ReadUInt32());
            angle = b.ReadDouble();
            duration = b.ReadInt32();
            target_x = b.ReadDouble();
            target_y = b.ReadDouble();
            target_zoom_x = b.ReadSingle();
            target_zoom_y = b.ReadSingle();
            target_opacity = b.ReadDouble();
            tone_target = new Color(b.ReadUInt32());
            tone_duration = b.ReadInt32();
            rotate_speed = b.ReadInt32();
            fading_in = b.ReadBoolean();
            fading_out = b.ReadBoolean();
		}
        /// <summary>
        /// Shows the picture in place with no easing: the targets equal the new values and duration
        /// is 0, so the next update leaves them unchanged. The tint target becomes the current tone
        /// and tone_duration becomes 0, which stops any tint change under way; tone itself,
        /// fading_in and fading_out are kept.
        /// </summary>
        public void show(string name, int origin, int x, int y, int zoom_x, int zoom_y, int opacity, int blend_type)
        {
			this.name = name;
			this.origin = origin;
			this.x = x;
			this.y = y;
			this.zoom_x = zoom_x;
			this.zoom_y = zoom_y;
			this.opacity = opacity;
			this.blend_type = blend_type;
            this.angle = 0.0;
            this.duration = 0;
            this.target_x = x;
            this.target_y = y;
            this.target_zoom_x = zoom_x;
            this.target_zoom_y = zoom_y;
            this.target_opacity = opacity;
            this.tone_target = tone;
            this.tone_duration = 0;
            this.rotate_speed = 0;
        }
        /// <summary>
        /// Starts easing toward the new targets over duration frames, while origin and blend_type
        /// change at once. Angle, rotate_speed and tone are left as they are, and both fade flags
        /// are cleared.
        /// </summary>
        public void move(int duration, int origin, int x, int y, int zoom_x, int zoom_y, int opacity, int blend_type)
        {
			this.origin = origin;
            this.duration = duration;
            this.target_x = x;
            this.target_y = y;
            this.target_zoom_x = zoom_x;
            this.target_zoom_y = zoom_y;
            this.target_opacity = opacity;
			this.blend_type = blend_type;
            this.fading_in = false;
            this.fading_out = false;
        }
        /// <summary>
        /// Speed 0 stops the spin; the angle then resets to 0 on the next idle update.
        /// </summary>
        public void rotate(int speed)
        {
            this.rotate_speed = speed;
        }
        public void start_tone_change(Color tone, int duration)
        {
            this.tone_target = tone;
            this.tone_duration = duration;
        }
        /// <summary>
        /// Only the name is cleared; position, zoom, opacity and tone keep their values until the
        /// next show.
        /// </summary>
        public void erase()
        {
            this.name = "";
        }
        /// <summary>
        /// Called once per frame. While idle it snaps to the targets (the tone once its change is
        /// done) and resets the angle to 0 every frame, so rotation holds only during a move.
        /// </summary>
        public void update()
        {
            if (this.duration <= 0)
            {
                this.x = this.target_x;
                this.y = this.target_y;
                this.zoom_x = this.target_zoom_x;
                this.zoom_y = this.target_zoom_y;
                this.opacity = this.target_opacity;
                if (this.tone_duration <= 0)
                    this.tone = tone_target;
                this.angle = 0;
            }
            else
            {
                int d = this.duration;
                this.duration = d - 1;
                // Moves 1/(d+1) of the way, with d the frames left before this step. From x 0 to
                // 30 with duration 2: 10, then 20, and the idle frame after that snaps to 30.
                this.x = ((this.x * d + this.target_x) / (d + 1));
                this.y = ((this.y * d + this.target_y) / (d + 1));
                this.zoom_x = ((this.zoom_x * d + this.target_zoom_x) / (d + 1));
                this.zoom_y = ((this.zoom_y * d + this.target_zoom_y) / (d + 1));
                this.opacity = ((this.opacity * d + this.target_opacity) / (d + 1));
                if (this.rotate_speed != 0)
                    this.angle = (this.angle + 360f * this.rotate_speed / 20) % 360;
            }
            // The tint eases the same way, a 1/(tone_duration+1) step per frame, and each result
            // lies between the two bytes it averages, so the casts to byte do not wrap. From R 0
            // to 30 over 2 frames: 10, then 20; tone_target is copied in on an idle frame once
            // tone_duration is 0.
            if (this.tone_duration >= 1)
            {
                this.tone.R = (byte)(((this.tone.R * this.tone_duration + this.tone_target.R) / (this.tone_duration + 1)));
                this.tone.G = (byte)(((this.tone.G * this.tone_duration + this.tone_target.G) / (this.tone_duration + 1)));
                this.tone.B = (byte)(((this.tone.B * this.tone_duration + this.tone_target.B) / (this.tone_duration + 1)));
                this.tone.A = (byte)(((this.tone.A * this.tone_duration + this.tone_target.A) / (this.tone_duration + 1)));
                this.tone_duration = this.tone_duration - 1;
            }
        }
        /// <summary>
        /// Field order must match binary_read exactly; adding or moving a field here needs the same
        /// change there.
        /// </summary>
        public void binary_write(BinaryWriter b)
        {
            b.Write(number);
            b.Write(name);
            b.Write(origin);
            b.Write(x);
            b.Write(y);
            b.Write(zoom_x);
            b.Write(zoom_y);
            b.Write(opacity);
            b.Write(blend_type);
            b.Write(tone.PackedValue);
            b.Write(angle);
            b.Write(duration);
            b.Write(target_x);
            b.Write(target_y);
            b.Write(target_zoom_x);
            b.Write(target_zoom_y);
            b.Write(target_opacity);
            b.Write(tone_target.PackedValue);
            b.Write(tone_duration);
            b.Write(rotate_speed);
            b.Write(fading_in);
            b.Write(fading_out);
		}
	}
}

using System;
using Microsoft.Xna.Framework;

namespace TallaLor
{
	/// <summary>
	/// The number input of the message window: a row of digits, up and down change the digit
	/// under the cursor, left and right move the cursor.
	/// </summary>
	internal sealed class NumberSpriteWindow : Window_Base
	{
		const int digits_max = 6;
		public int number;
		private int digit;
		private bool disposed;

		public NumberSpriteWindow(int y) : base(new Rectangle(0, y, 24 * digits_max + 32, 64))
		{
			this.x = (480 - this.width) / 2;
			this.number = 0;
			this.digit = digits_max - 1;
		}

		/// <summary>
		/// The window the digits are shown in: this one.
		/// </summary>
		public NumberSpriteWindow containerWindow
		{
			get { return this; }
		}

		public bool isValid
		{
			get { return !disposed; }
		}

		/// <summary>
		/// Takes the window away at once; the ms of its fade are not drawn, since nothing updates
		/// a number window once it is replaced.
		/// </summary>
		public void discard(int ms)
		{
			close();
			Dispose();
		}

		public override void Dispose()
		{
			disposed = true;
			base.Dispose();
		}

		public override void Update()
		{
			base.Update();
			int place = (int)Math.Pow(10, digits_max - 1 - digit);
			int n = number / place % 10;
			if (Input.repeat(RGSS_Keys.UP))
				number += ((n + 1) % 10 - n) * place;
			if (Input.repeat(RGSS_Keys.DOWN))
				number += ((n + 9) % 10 - n) * place;
			if (Input.repeat(RGSS_Keys.RIGHT))
				digit = (digit + 1) % digits_max;
			if (Input.repeat(RGSS_Keys.LEFT))
				digit = (digit + digits_max - 1) % digits_max;
			this.cursor_rect = new Rect(digit * 24, 0, 24, 32);
		}

		public override void Draw()
		{
			this.contents.clear();
			string digits = number.ToString().PadLeft(digits_max, '0');
			for (int i = 0; i < digits_max; i++)
				this.contents.draw_text(i * 24, 0, 24, 32, digits[i].ToString(), RGSS_VAChar.Center, this.normal_color);
			base.Draw();
		}
	}
}

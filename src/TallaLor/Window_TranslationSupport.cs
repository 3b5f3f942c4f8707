using Microsoft.Xna.Framework;

namespace TallaLor
{
	/// <summary>
	/// The one-line credit to the translator shown with the message window, on the side of the
	/// screen away from it.
	/// </summary>
	internal sealed class Window_TranslationSupport : Window_Base
	{
		private string text = "";
		/// <summary>
		/// The message window's position: 0 top, 1 middle, 2 bottom.
		/// </summary>
		public int position;
		/// <summary>
		/// A disabled credit takes no input.
		/// </summary>
		public bool disabled;

		public Window_TranslationSupport() : base(new Rectangle(240, 0, 240, 32))
		{
		}

		public string Text
		{
			set { text = value ?? ""; }
		}

		public override void Update()
		{
			base.Update();
			// Under a message at the top, above one in the middle or at the bottom.
			this.y = position == 0 ? 148 : position == 1 ? 88 - this.height : 180 - this.height;
		}

		public override void Draw()
		{
			if (!visible)
				return;
			this.contents.clear();
			this.contents.draw_text(0, 0, this.contents.width, this.height, text, RGSS_VAChar.Right, this.normal_color);
			base.Draw();
		}
	}
}

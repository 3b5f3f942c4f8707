using Microsoft.Xna.Framework;

namespace TallaLor
{
	/// <summary>
	/// The looks of the on-screen controls.
	/// </summary>
	internal enum ControlsTheme
	{
		standard,
		heroines,
	}

	/// <summary>
	/// A colour gradient for drawn text: from one colour to another, down or across, and
	/// whether it runs the other way.
	/// </summary>
	internal sealed class Gradient_Setting
	{
		public Color from;
		public Color to;
		public bool vertical;
		public bool reversed;

		public Gradient_Setting(Color from, Color to, bool vertical, bool reversed)
		{
			this.from = from;
			this.to = to;
			this.vertical = vertical;
			this.reversed = reversed;
		}
	}
}

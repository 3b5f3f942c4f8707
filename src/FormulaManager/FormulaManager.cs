using Microsoft.Xna.Framework;

namespace FormulaManager
{
	/// <summary>
	/// Drawing amounts worked out from the game's settings.
	/// </summary>
	internal static class Graphics
	{
		/// <summary>
		/// A picture drawn from an actor's numbers and kept until they change (a level gain drops it).
		/// </summary>
		public static System.IDisposable pic;

		/// <summary>
		/// An opacity step that changes something: the value held to 1..255.
		/// </summary>
		public static int getAppropriateOpacity(int value)
		{
			return (int)MathHelper.Clamp(value, 1, 255);
		}
	}
}

using System.Collections.Generic;

namespace TallaLor
{
	/// <summary>
	/// The scope icons the text box shows, by scope name, the scopes it lists and their drawing
	/// positions, two numbers (x, y) per icon.
	/// </summary>
	static class Text_Box
	{
		public static Dictionary<string, TextureLoader.UI_Texture> shared_Scopes = new Dictionary<string, TextureLoader.UI_Texture>();
		public static List<float> XY_CopyRight = new List<float>();
		public static List<string> Scopes = new List<string>();
	}
}

using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Graphics;

namespace TallaLor
{
	/// <summary>
	/// Loads the UI's .png textures from the content store. A clean-up hands the textures loaded since
	/// the last one to the named group and frees those the group held before.
	/// </summary>
	static class TextureLoader
	{
		/// <summary>
		/// A texture with the size it is drawn at, which the UI may change.
		/// </summary>
		public sealed class UI_Texture
		{
			public Texture2D Texture;
			public int Width, Height;
		}

		static List<Texture2D> loaded = new List<Texture2D>();
		static readonly Dictionary<string, List<Texture2D>> groups = new Dictionary<string, List<Texture2D>>();

		public static UI_Texture LoadTexture_UI(string path)
		{
			using (Stream s = RPG.FileTools.Content.OpenStreamRead(path + ".png")) {
				Texture2D t = Texture2D.FromStream(Globals.DeviceManager.GraphicsDevice, s);
				loaded.Add(t);
				return new UI_Texture { Texture = t, Width = t.Width, Height = t.Height };
			}
		}

		public static void cleanUpContentManager(string group)
		{
			List<Texture2D> old;
			if (groups.TryGetValue(group, out old))
				old.ForEach(t => t.Dispose());
			groups[group] = loaded;
			loaded = new List<Texture2D>();
		}
	}
}

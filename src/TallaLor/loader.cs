using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Graphics;
using RPG;

namespace TallaLor
{
	/// <summary>
	/// Loads the pictures of the screens from the Graphics folders; a folder can be loaded ahead
	/// on a worker thread.
	/// </summary>
	internal static class loader
	{
		/// <summary>
		/// Pictures loaded ahead, by folder and name.
		/// </summary>
		static readonly ConcurrentDictionary<string, Texture2D> loaded = new ConcurrentDictionary<string, Texture2D>();

		public static Texture2D get_texture(string folder, string name)
		{
			Texture2D texture;
			if (loaded.TryGetValue(folder + "/" + name, out texture) && !texture.IsDisposed)
				return texture;
			return Cache.LoadGraphic(folder, name, true);
		}

		/// <summary>
		/// Loads every picture of the folder on a worker thread, for get_texture to find.
		/// </summary>
		public static void background_load_directory(string folder)
		{
			string path = Path.Combine(Cache.graphicPath ?? "", "Graphics", folder);
			if (!Directory.Exists(path))
				return;
			Task.Run(() =>
			{
				foreach (string file in Directory.GetFiles(path, "*.png"))
				{
					string name = Path.GetFileNameWithoutExtension(file);
					loaded[folder + "/" + name] = Cache.LoadGraphic(folder, name, false);
				}
			});
		}
	}
}

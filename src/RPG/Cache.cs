using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;
using System.Runtime.CompilerServices;


namespace RPG
{
	public static class Cache
	{
		public static string graphicPath;

		public static RenderTarget2D ActorGraphics;
		public static RenderTarget2D ActorWorldGraphics;
		public static RenderTarget2D ActorBattleGraphics;
		public static RenderTarget2D NetBattleGraphics;

		public static Texture2D TextureMissing;

		/// <summary>
		/// There is one dictionary per resource kind, each keyed by name. All of them are static
		/// and shared for the whole process.
		/// </summary>
		public static SDictionary<string, Resource> Faces      = new SDictionary<string, Resource>();
		public static SDictionary<string, Resource> Characters = new SDictionary<string, Resource>();
		public static SDictionary<string, Resource> Systems    = new SDictionary<string, Resource>();
		public static SDictionary<string, Resource> Pictures   = new SDictionary<string, Resource>();
		public static SDictionary<string, Resource> Animations = new SDictionary<string, Resource>();
		public static SDictionary<string, Resource> Battlers   = new SDictionary<string, Resource>();
		public static SDictionary<string, Resource> Parallaxes = new SDictionary<string, Resource>();
		public static SDictionary<string, Resource> Tilesets   = new SDictionary<string, Resource>();
		public static SDictionary<string, Resource> flashTextures = new SDictionary<string, Resource>();
		public static SDictionary<string, Resource> Fonts      = new SDictionary<string, Resource>();
		public static SDictionary<string, Resource> SElist     = new SDictionary<string, Resource>();
		public static SDictionary<string, Resource> MElist     = new SDictionary<string, Resource>();
		public static SDictionary<string, Resource> BGMlist    = new SDictionary<string, Resource>();
		public static SDictionary<string, Resource> BGSlist    = new SDictionary<string, Resource>();

		public static SDictionary<string, AnimatiOne> AnimatiOnes = new SDictionary<string, AnimatiOne>();

		 /// <summary>
		 /// Static initializers run in text order, so this map must stay below the dictionaries it
		 /// lists. Otherwise its entries would be null. The values are the same instances as the
		 /// fields.
		 /// </summary>
		 static SDictionary<string, SDictionary<string, Resource>> Dictionaries = new SDictionary<string, SDictionary<string, Resource>>
		 {
			{ "Animations", Animations },
			{ "Battlers", Battlers },
			{ "Faces", Faces },
			{ "Characters", Characters },
			{ "Parallaxes", Parallaxes },
			{ "Tilesets", Tilesets },
			{ "Pictures", Pictures },
			{ "flashTextures", flashTextures },
			{ "Systems", Systems },
			{ "Fonts", Fonts },
			{ "BGSlist", BGSlist },
			{ "BGMlist", BGMlist },
			{ "SElist", SElist },
			{ "MElist", MElist },
		 };


		public static GraphicsDevice Device;
		public static SpriteBatch SpriteBatch;
		/// <summary>
		/// Starts false.
		/// </summary>
		static bool soundLock = false;

		/// <summary>
		/// A backspace character is used as the separator for audio file names.
		/// </summary>
		static char[] audiofileSeparators = { '\b' };

		/// <summary>
		/// The fonts, loaded by name from Fonts/ in the content; dropped when the language changes.
		/// </summary>
		static ContentManager fonts;

		[MethodImpl( MethodImplOptions.NoInlining )]
		public static void initialize(GameServices services, SpriteBatch spriteBatch)
		{
			Device = services.GraphicsDevice;
			SpriteBatch = spriteBatch;
			fonts = new ContentManager(services.contentManager.ServiceProvider, services.contentManager.RootDirectory);
			// What a missing picture gives: one blank pixel.
			TextureMissing = new Texture2D(Device, 1, 1);
		}

		/// <summary>
		/// Frees the fonts of the previous language; the new language's load on first use.
		/// </summary>
		[MethodImpl( MethodImplOptions.NoInlining )]
		public static void initDoom2_outtaBitmap()
		{
			fonts?.Unload();
		}

		/// <summary>
		/// The second system font, in the variant of font suffix y.
		/// </summary>
		public static SpriteFont sysFont2(string suffix)
		{
			return fonts.Load<SpriteFont>("Fonts/sysFont2" + suffix);
		}

		/// <summary>
		/// The size of text x in the second system font, in the variant of font suffix y.
		/// </summary>
		[MethodImpl( MethodImplOptions.NoInlining )]
		public static Vector2 sysFont2_Bytes(string text, string suffix)
		{
			return fonts.Load<SpriteFont>("Fonts/sysFont2" + suffix).MeasureString(text);
		}

		/// <summary>
		/// The picture name from folder (Graphics/&lt;folder&gt;/&lt;name&gt;.png in the content store), read once
		/// and kept in that folder's dictionary when cached is set. No name gives no picture; a
		/// missing file is listed in MissingFiles and gives TextureMissing.
		/// </summary>
		public static Texture2D LoadGraphic(string folder, string name, bool cached)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			SDictionary<string, Resource> list;
			Dictionaries.TryGetValue(folder, out list);
			Resource r;
			if (list != null && list.TryGetValue(name, out r))
				return (Texture2D)r.resource;
			string path = "Graphics/" + folder + "/" + name + ".png";
			if (!FileTools.Content.FileExists(path))
			{
				MissingFiles.Add(folder + "/" + name);
				return TextureMissing;
			}
			Texture2D t;
			using (global::System.IO.Stream s = FileTools.Content.OpenStreamRead(path))
				t = Texture2D.FromStream(Device, s);
			if (cached && list != null)
				list[name] = new Resource(name, folder, t);
			return t;
		}

		/// <summary>
		/// A character sheet from Graphics/Characters at the given hue.
		/// </summary>
		public static Texture2D Character(string name, int hue)
		{
			return LoadGraphic("Characters", name, true);
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public static void Step()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		static void StepResourceDictionary(Dictionary<string, Resource> dictionary)
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public static void Clear()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		static void ClearResourceDictionary(Dictionary<string, Resource> dictionary)
		{
		}

		public static bool PrioritizeLocalContent
		{
			[MethodImpl( MethodImplOptions.NoInlining )]
			set
			{
			}
		}

		/// <summary>
		/// Starts at 10.
		/// </summary>
		static int scenes_after_release = 10;

		/// <summary>
		/// The list is public and mutable. Any caller can add to or clear it.
		/// </summary>
		public static List<string> MissingFiles = new List<string>();
		[MethodImpl( MethodImplOptions.NoInlining )]
		public static void MissingFilesFixed()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public static void ClearBattle()
		{
		}

		[MethodImpl( MethodImplOptions.NoInlining )]
		public static void ReleaseSystem(string name)
		{
		}

		/// <summary>
		/// Takes two strings, and the order of the arguments matters.
		/// </summary>
		[MethodImpl( MethodImplOptions.NoInlining )]
		public static void ReleaseFile(string x, string y)
		{
		}
	}
}

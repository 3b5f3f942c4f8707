using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using System.Runtime.CompilerServices;

namespace TallaLor
{
	/// <summary>
	/// Sealed tile map renderer. Most of its tables and textures are static, so every TileMap2D
	/// instance shares them.
	/// </summary>
	internal sealed class TileMap2D
	{
		/// <summary>
		/// Nested private tile. It is visible only inside TileMap2D and keeps its own textures,
		/// layer and flags.
		/// </summary>
		private sealed class Tile
		{
			public Texture2D[] sourceTex;
			public float layer;
			public bool animated;
			public bool isEmpty;

			/// <summary>
			/// The bounds argument is not kept in any field of Tile.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public Tile(Texture2D[] textures, Rectangle bounds, float tileLayer, bool isAnimated)
			{
			}
			
			#region Public Methods
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void Dispose()
			{
			}
			#endregion Public Methods
		}

		#region Private Methods
		/// <summary>
		/// Rectangles are structs passed by ref, which avoids a copy per tile draw and lets the
		/// callee change the caller's rectangles. tilePosition is a short, so it only covers -32768
		/// to 32767.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DrawTile(short tilePosition, ref Rectangle r, ref Rectangle r2, float layer, int z)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DrawTileBCDE(short tilePosition, ref Rectangle r, ref Rectangle r2, float layer)
		{
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DrawTileAx(short tilePosition, ref Rectangle r, ref Rectangle r2, float layer, int z)
		{
		}

		/// <summary>
		/// Source texture and flags arrive per call, so one method serves every variant. The water
		/// flag selects a separate path.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void drawVariantX(Texture2D source_tex, ref Rectangle r, ref Rectangle r2, short flags, int x, bool water, float layer, int ty)
		{
		}
		#endregion Private Methods
		private float[] completeLayerBounds;
		private float[] lowestLayerBounds;
		private float[] highestLayerBounds;

		public static int tileSize_source;
		public static int tileSize_destination;
		public static int sizeInTiles;
		/// <summary>
		/// Static jagged tables, filled once and shared by every map instance.
		/// </summary>
		private static short[][] rectanglesTable;
        private static short[][] rectangles22;
        private static short[][] rectangles12;
        private static short[][] rectangles32;
        private static short[] rectanglesToDraw;
		internal List<Sprite_Character> fixed_chars;
		public static Texture2D[] bitmaps;
		/// <summary>
		/// Static, so a pre-rendered target outlives any single map and must be released or
		/// invalidated explicitly.
		/// </summary>
		private static Tile preRenderedTargets;
		/// <summary>
		/// Three-dimensional static grid, with its sizes kept in MaxiTileMatrixW and
		/// MaxiTileMatrixH.
		/// </summary>
		private static Tile[,,] MaxiTiles;
		private static int MaxiTileMatrixW;
		private static int MaxiTileMatrixH;
		/// <summary>
		/// The draw sizes are per instance, while the matrix sizes above are static.
		/// </summary>
		public int MaxiTileDrawW;
		public int MaxiTileDrawH;

		/// <summary>
		/// Runs once before the first TileMap2D use and sets up the shared static state.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static TileMap2D()
		{
		}
		/// <summary>
		/// Static render target, shared by every map instance.
		/// </summary>
		private static RenderTarget2D lightmap_rt;
		public Texture2D characterLightMap;
		public Texture2D LightMap;
		// Shadow textures
		private Texture2D[][] shadowMaps;
		#region Fields
		/// <summary>
		/// Flag checked so Dispose can tell whether resources were already released.
		/// </summary>
		private bool disposed;
		private int animatedTilesTime;
		private int steppingTilesTime;
		private int lastI;
		private int lastJ;
		#endregion Fields

		#region Public Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		public TileMap2D(Rectangle viewport)
		{
		}

		#region Fields
		private DrawMode drawMode;

		/// <summary>
		/// Static, so light scale and step count apply to every map at once.
		/// </summary>
		static int lightMapScale;
		static int n_lightsteps;
		private int maxAnimations;
		private Color tileColor;
		#endregion Fields

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Update()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void DrawNoLight()
		{
		}
		#endregion Public Methods

		/// <summary>
		/// Selects how tiles reach the screen. With noFramebuffers, drawing proceeds without render
		/// targets, as DrawWithoutRTs suggests.
		/// </summary>
		internal enum DrawMode
		{
			preRenderedFull,
			maxiTiles,
			noFramebuffers,
		}
		#region Private Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DrawWithoutRTs()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DrawAllTiles(int tile_x, int tile_end_x, int tile_y, int tile_end_y, int aspect_y, int aspect_x, int tile_aspiration_x, int tile_aspiration_y)
		{
		}
		/// <summary>
		/// tile_x is passed by ref, so the caller's column index is advanced by this call.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FillWithTiles(bool ColEquals,
			int aspect_x,
			int aspect_y,
			ref int tile_x,
			int tile_end_x,
			int tile_a_x,
			int tile_z_x,
			int tile_y,
			int tile_end_y,
			int tile_a_y,
			int tile_z_y
		)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DrawTiles()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FixLoop(int tile_x, int tile_y)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void pre_draw()
		{
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CreateMaxiTiles()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DrawMaxiTile(Tile t, int offset)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeTileMatrix(int drawPositionx, int drawPositiony, bool UseCurrentMapPosition)
		{
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShiftTileMatrix()
		{
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShiftGridDown(int StartingX, int StartingY)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void RestoreDrawSettings()
		{
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShiftGridUp(int StartingX, int StartingY)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShiftGridRight(int StartingX, int StartingY)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShiftGridLeft(int StartingX, int StartingY)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DrawRPGMShadows(float layer)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void DrawLight()
		{
		}
		#endregion Methods

		#region Public Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void CreateLightSubTextures(List<Sprite_Character> Chars)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void UpdateLightSubTextures()
		{
		}
		#endregion Public Methods

		#region Private Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void UpdateCharacterLightMapSubTexture(Sprite_Character player)
		{
		}

		/// <summary>
		/// Static, so it works only on the given lists and never on this map's fields.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void GenerateSources(List<Sprite_Character> Chars, int x, List<LightSource> lightSources)
		{
		}
		#endregion Private Methods

		#region Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void GenerateObstacles(int light_id)
		{
		}
		#endregion Methods

		#region Public Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CreateLightMapTex(Sprite_Character player)
		{
		}

		/// <summary>
		/// Static, so setting a bitmap affects every map instance through the shared bitmaps array.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetBitmap(int drawMapId, Texture2D tileSet)
		{
		}

		/// <summary>
		/// Static, so invalidating applies to all maps sharing the static targets.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InvalidateRTs()
		{
		}
		#endregion Public Methods

		#region Private Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void reptiles(List<int[]> converted_path)
		{
		}

		/// <summary>
		/// Both out values must be assigned before return, so callers always receive a tile
		/// position.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void rpgmTileToTileRange(int rpgmX, int rpgmY, out int tileX, out int tileY)
		{
		}
		#endregion Private Methods

		internal Sprite_Minimap minimap;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void CreateMiniMap()
		{
		}
	}
}

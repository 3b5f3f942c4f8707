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
				sourceTex = textures;
				layer = tileLayer;
				animated = isAnimated;
				isEmpty = textures == null || textures.Length == 0;
			}
			
			#region Public Methods
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void Dispose()
			{
				if (sourceTex != null)
					foreach (Texture2D t in sourceTex)
						t.Dispose();
				sourceTex = null;
				isEmpty = true;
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
			if (tilePosition >= 2048)
				DrawTileAx(tilePosition, ref r, ref r2, layer, z);
			else if (tilePosition > 0)
				DrawTileBCDE(tilePosition, ref r, ref r2, layer);
		}

		/// <summary>
		/// A plain tile: B to E (ids 0 to 1023, 256 a sheet of two 8-tile-wide halves) or A5 (ids
		/// 1536 to 1663, 8 tiles wide).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DrawTileBCDE(short tilePosition, ref Rectangle r, ref Rectangle r2, float layer)
		{
			int sheet, sx, sy;
			if (tilePosition >= 1536)
			{
				int local = tilePosition - 1536;
				sheet = 4;
				sx = local % 8;
				sy = local / 8;
			}
			else if (tilePosition < 1024)
			{
				int local = tilePosition % 256;
				sheet = 5 + tilePosition / 256;
				sx = local % 8 + local / 128 * 8;
				sy = local % 128 / 8;
			}
			else
				return;
			if (bitmaps == null || sheet >= bitmaps.Length || bitmaps[sheet] == null)
				return;
			r2 = new Rectangle(sx * tileSize_source, sy * tileSize_source, tileSize_source, tileSize_source);
			Globals.Graphics.spriteBatch.Draw(bitmaps[sheet], r, r2, tileColor, 0, Vector2.Zero, SpriteEffects.None, layer);
		}

		/// <summary>
		/// An autotile (ids from 2048, 48 shapes a kind): A1 water (kinds 0 to 15, animated), A2
		/// floors (16 to 47), A3 walls (48 to 79), A4 wall tops and walls (80 to 127).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DrawTileAx(short tilePosition, ref Rectangle r, ref Rectangle r2, float layer, int z)
		{
			int kind = (tilePosition - 2048) / 48;
			short shape = (short)((tilePosition - 2048) % 48);
			int anim = animatedTilesTime / 30 % 4;
			if (anim == 3) anim = 1;
			if (kind < 16)
			{
				int bx, by;
				bool waterfall = false;
				switch (kind)
				{
					case 0: bx = 0; by = 0; break;
					case 1: bx = 0; by = 3; break;
					case 2: bx = 6; by = 0; break;
					case 3: bx = 6; by = 3; break;
					default:
						bx = kind / 4 % 2 * 8;
						by = kind / 8 * 6 + kind / 2 % 2 * 3;
						if (kind % 2 == 1)
						{
							bx += 6;
							waterfall = true;
						}
						break;
				}
				if (waterfall)
					drawVariantX(SheetA(0), ref r, ref r2, shape, bx, true, layer, by + anim);
				else
					drawVariantX(SheetA(0), ref r, ref r2, shape, kind < 2 || kind >= 4 ? bx + anim * 2 : bx, false, layer, by);
			}
			else if (kind < 48)
			{
				int k = kind - 16;
				drawVariantX(SheetA(1), ref r, ref r2, shape, k % 8 * 2, false, layer, k / 8 * 3);
			}
			else if (kind < 80)
			{
				int k = kind - 48;
				DrawQuarters(SheetA(2), rectangles22[shape % 16], ref r, ref r2, k % 8 * 2, k / 8 * 2, layer);
			}
			else
			{
				int k = kind - 80;
				int by = k / 16 * 5 + k / 8 % 2 * 3;
				if (k / 8 % 2 == 0)
					drawVariantX(SheetA(3), ref r, ref r2, shape, k % 8 * 2, false, layer, by);
				else
					DrawQuarters(SheetA(3), rectangles22[shape % 16], ref r, ref r2, k % 8 * 2, by, layer);
			}
		}

		private static Texture2D SheetA(int n)
		{
			return bitmaps != null && n < bitmaps.Length ? bitmaps[n] : null;
		}

		/// <summary>
		/// Source texture and shape arrive per call, so one method serves every variant. The water
		/// flag selects a separate path: the waterfall shapes (4), else the floor shapes (48).
		/// bx and by are the autotile block's top-left tile.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void drawVariantX(Texture2D source_tex, ref Rectangle r, ref Rectangle r2, short shape, int bx, bool water, float layer, int by)
		{
			if (water)
				DrawQuarters(source_tex, rectangles12[shape % 4], ref r, ref r2, bx, by, layer);
			else
				DrawQuarters(source_tex, rectanglesTable[shape], ref r, ref r2, bx, by, layer);
		}

		/// <summary>
		/// The four quarter tiles of one shape: quarters holds (column, row) pairs in half tiles from
		/// the block's corner (bx, by in tiles), top-left, top-right, bottom-left, bottom-right.
		/// </summary>
		private void DrawQuarters(Texture2D source_tex, short[] quarters, ref Rectangle r, ref Rectangle r2, int bx, int by, float layer)
		{
			if (source_tex == null)
				return;
			int half_src = tileSize_source / 2;
			int half_dst_w = r.Width / 2;
			int half_dst_h = r.Height / 2;
			for (int q = 0; q < 4; q++)
			{
				r2 = new Rectangle(bx * tileSize_source + quarters[q * 2] * half_src, by * tileSize_source + quarters[q * 2 + 1] * half_src, half_src, half_src);
				Rectangle d = new Rectangle(r.X + q % 2 * half_dst_w, r.Y + q / 2 * half_dst_h, half_dst_w, half_dst_h);
				Globals.Graphics.spriteBatch.Draw(source_tex, d, r2, tileColor, 0, Vector2.Zero, SpriteEffects.None, layer);
			}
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
			tileSize_source = 32;
			tileSize_destination = 32;
			// Floor shapes (A1, A2, A4 tops): the quarters of each of the 48 shapes, as (column,
			// row) in half tiles inside the 2x3-tile block.
			rectanglesTable = new short[][] {
				new short[] {2,4, 1,4, 2,3, 1,3}, new short[] {2,0, 1,4, 2,3, 1,3}, new short[] {2,4, 3,0, 2,3, 1,3}, new short[] {2,0, 3,0, 2,3, 1,3},
				new short[] {2,4, 1,4, 2,3, 3,1}, new short[] {2,0, 1,4, 2,3, 3,1}, new short[] {2,4, 3,0, 2,3, 3,1}, new short[] {2,0, 3,0, 2,3, 3,1},
				new short[] {2,4, 1,4, 2,1, 1,3}, new short[] {2,0, 1,4, 2,1, 1,3}, new short[] {2,4, 3,0, 2,1, 1,3}, new short[] {2,0, 3,0, 2,1, 1,3},
				new short[] {2,4, 1,4, 2,1, 3,1}, new short[] {2,0, 1,4, 2,1, 3,1}, new short[] {2,4, 3,0, 2,1, 3,1}, new short[] {2,0, 3,0, 2,1, 3,1},
				new short[] {0,4, 1,4, 0,3, 1,3}, new short[] {0,4, 3,0, 0,3, 1,3}, new short[] {0,4, 1,4, 0,3, 3,1}, new short[] {0,4, 3,0, 0,3, 3,1},
				new short[] {2,2, 1,2, 2,3, 1,3}, new short[] {2,2, 1,2, 2,3, 3,1}, new short[] {2,2, 1,2, 2,1, 1,3}, new short[] {2,2, 1,2, 2,1, 3,1},
				new short[] {2,4, 3,4, 2,3, 3,3}, new short[] {2,4, 3,4, 2,1, 3,3}, new short[] {2,0, 3,4, 2,3, 3,3}, new short[] {2,0, 3,4, 2,1, 3,3},
				new short[] {2,4, 1,4, 2,5, 1,5}, new short[] {2,0, 1,4, 2,5, 1,5}, new short[] {2,4, 3,0, 2,5, 1,5}, new short[] {2,0, 3,0, 2,5, 1,5},
				new short[] {0,4, 3,4, 0,3, 3,3}, new short[] {2,2, 1,2, 2,5, 1,5}, new short[] {0,2, 1,2, 0,3, 1,3}, new short[] {0,2, 1,2, 0,3, 3,1},
				new short[] {2,2, 3,2, 2,3, 3,3}, new short[] {2,2, 3,2, 2,1, 3,3}, new short[] {2,4, 3,4, 2,5, 3,5}, new short[] {2,0, 3,4, 2,5, 3,5},
				new short[] {0,4, 1,4, 0,5, 1,5}, new short[] {0,4, 3,0, 0,5, 1,5}, new short[] {0,2, 3,2, 0,3, 3,3}, new short[] {0,2, 1,2, 0,5, 1,5},
				new short[] {0,4, 3,4, 0,5, 3,5}, new short[] {2,2, 3,2, 2,5, 3,5}, new short[] {0,2, 3,2, 0,5, 3,5}, new short[] {0,0, 1,0, 0,1, 1,1},
			};
			// Wall shapes (A3, A4 sides): 16 shapes inside the 2x2-tile block.
			rectangles22 = new short[][] {
				new short[] {2,2, 1,2, 2,1, 1,1}, new short[] {0,2, 1,2, 0,1, 1,1}, new short[] {2,0, 1,0, 2,1, 1,1}, new short[] {0,0, 1,0, 0,1, 1,1},
				new short[] {2,2, 3,2, 2,1, 3,1}, new short[] {0,2, 3,2, 0,1, 3,1}, new short[] {2,0, 3,0, 2,1, 3,1}, new short[] {0,0, 3,0, 0,1, 3,1},
				new short[] {2,2, 1,2, 2,3, 1,3}, new short[] {0,2, 1,2, 0,3, 1,3}, new short[] {2,0, 1,0, 2,3, 1,3}, new short[] {0,0, 1,0, 0,3, 1,3},
				new short[] {2,2, 3,2, 2,3, 3,3}, new short[] {0,2, 3,2, 0,3, 3,3}, new short[] {2,0, 3,0, 2,3, 3,3}, new short[] {0,0, 3,0, 0,3, 3,3},
			};
			// Waterfall shapes (A1 odd kinds): 4 shapes inside one 2x1-tile frame.
			rectangles12 = new short[][] {
				new short[] {2,0, 1,0, 2,1, 1,1}, new short[] {0,0, 1,0, 0,1, 1,1}, new short[] {2,0, 3,0, 2,1, 3,1}, new short[] {0,0, 3,0, 0,1, 3,1},
			};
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
			this.viewport = viewport;
			// The 240 pixel high view of the map (Game_Map.set_display_pos) fills the viewport.
			tileSize_destination = tileSize_source * viewport.Height / 240;
			drawMode = DrawMode.noFramebuffers;
			tileColor = Color.White;
			maxAnimations = 3;
			fixed_chars = new List<Sprite_Character>();
		}

		/// <summary>
		/// Covers the whole screen.
		/// </summary>
		public TileMap2D() : this(new Rectangle(0, 0, Globals.Graphics.width, Globals.Graphics.height))
		{
		}

		/// <summary>
		/// The map drawn: its tiles by layer, and its display position.
		/// </summary>
		internal Game_Map map;

		/// <summary>
		/// The tileset sheets, A1 to A5 then B to E; every map shares them.
		/// </summary>
		internal Texture2D[] tilesets
		{
			set
			{
				bitmaps = value;
			}
		}

		/// <summary>
		/// The screen area the map is drawn in.
		/// </summary>
		private Rectangle viewport;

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
			if (disposed)
				return;
			disposed = true;
			map = null;
			fixed_chars.Clear();
		}

		/// <summary>
		/// Advances the water animation: a frame every 30 updates, going 0, 1, 2, 1.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Update()
		{
			animatedTilesTime++;
			steppingTilesTime++;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void DrawNoLight()
		{
			DrawTiles(false);
		}

		/// <summary>
		/// The tiles that show over the characters, drawn after them.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void DrawOver()
		{
			DrawTiles(true);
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

		/// <summary>
		/// Every layer of the tiles on the screen, lowest first, from the map's display position (in
		/// 1/128 tile): only the tiles marked to show over the characters (passage flag 0x10, the
		/// front layer depth) when over_characters is set, else only the others. A looping map
		/// repeats; outside a map that does not loop nothing is drawn.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DrawTiles(bool over_characters)
		{
			if (map == null || map.data == null)
				return;
			int size = tileSize_destination;
			int ox = Communicate.ConvertSize(map.display_x / 4);
			int oy = Communicate.ConvertSize(map.display_y / 4);
			int tile_x = (int)System.Math.Floor(ox / (float)size);
			int tile_y = (int)System.Math.Floor(oy / (float)size);
			int tile_end_x = tile_x + viewport.Width / size + 1;
			int tile_end_y = tile_y + viewport.Height / size + 1;
			global::RPG.ShortTable passages = null;
			RPG.System system = Database.system_data.GetData();
			if (system != null && system.passages != null && Globals.game_variables.passages_index < system.passages.Length)
				passages = system.passages[Globals.game_variables.passages_index];
			for (int z = 0; z < map.layers; z++)
			{
				for (int ty = tile_y; ty <= tile_end_y; ty++)
				{
					int my = ty;
					if (map.VerticalLoop)
						my = ((ty % map.height) + map.height) % map.height;
					else if (ty < 0 || ty >= map.height)
						continue;
					for (int tx = tile_x; tx <= tile_end_x; tx++)
					{
						int mx = tx;
						if (map.HorizontalLoop)
							mx = ((tx % map.width) + map.width) % map.width;
						else if (tx < 0 || tx >= map.width)
							continue;
						short id = map.data[mx, my, z];
						if (id == 0)
							continue;
						bool over = passages != null && id < passages.sizex && (passages[id, 0, 0] & 0x10) != 0;
						if (over != over_characters)
							continue;
						float layer = over ? 0f : 1f - (z + 1) / (float)(map.layers + 1);
						Rectangle r = new Rectangle(viewport.X + tx * size - ox, viewport.Y + ty * size - oy, size, size);
						Rectangle r2 = Rectangle.Empty;
						DrawTile(id, ref r, ref r2, layer, z);
					}
				}
			}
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

		/// <summary>
		/// The tiles, then the darkness of the autolight settings over them, then each character's
		/// light added back through the light map texture: lightColor at its centre, fading out at
		/// its reach.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void DrawLight()
		{
			DrawTiles(false);
			DrawTiles(true);
			Autolight_Settings settings = Globals.AutolightSettings;
			Color darkness = settings != null ? settings.darknessColor : Color.FromNonPremultiplied(128, 128, 128, 128);
			Globals.Graphics.spriteBatch.Draw(Globals.Graphics.pixel, viewport, darkness);
			if (LightMap == null)
				CreateLightMapTex(null);
			List<LightSource> sources = new List<LightSource>();
			GenerateSources(fixed_chars, 0, sources);
			foreach (LightSource light in sources)
			{
				int reach = (int)light.height;
				Rectangle dest = new Rectangle(light.sprite.x - reach, light.sprite.y - reach, reach * 2, reach * 2);
				Color color = settings != null && settings.character ? settings.lightColor : light.color;
				Globals.Graphics.spriteBatch.Draw(LightMap, lightEffect, dest, LightMap.Bounds, Vector2.Zero, 0, Vector2.Zero, color, SpriteEffects.None, 0, 0, 0, 0);
			}
		}

		/// <summary>
		/// Lights are added onto what is under them.
		/// </summary>
		private static readonly ShaderEffect lightEffect = new ShaderEffect(BlendState.Additive);
		#endregion Methods

		#region Public Methods
		/// <summary>
		/// The characters whose lights this map draws.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void CreateLightSubTextures(List<Sprite_Character> Chars)
		{
			fixed_chars = Chars;
			if (LightMap == null)
				CreateLightMapTex(null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void UpdateLightSubTextures()
		{
			foreach (Sprite_Character c in fixed_chars)
				UpdateCharacterLightMapSubTexture(c);
		}
		#endregion Public Methods

		#region Private Methods
		/// <summary>
		/// The character's light stands at the middle of its sprite.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void UpdateCharacterLightMapSubTexture(Sprite_Character player)
		{
			if (player.character == null || player.character.light == null)
				return;
			Sprite light_sprite = player.character.light.Value.sprite;
			light_sprite.x = player.x;
			light_sprite.y = player.y - tileSize_destination / 2;
		}

		/// <summary>
		/// Static, so it works only on the given lists and never on this map's fields. Adds the
		/// lights of the characters from index first on whose autolight is on.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void GenerateSources(List<Sprite_Character> Chars, int first, List<LightSource> lightSources)
		{
			for (int i = first; i < Chars.Count; i++)
			{
				Game_Character c = Chars[i].character;
				if (c != null && c.light != null && c.enable_autolight)
					lightSources.Add(c.light.Value);
			}
		}
		#endregion Private Methods

		#region Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void GenerateObstacles(int light_id)
		{
		}
		#endregion Methods

		#region Public Methods
		/// <summary>
		/// The light map texture: white at the centre, fading to nothing at the edge (linear decay,
		/// or the decay of the player's light).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CreateLightMapTex(Sprite_Character player)
		{
			const int size = 128;
			DecayMode decay = DecayMode.Linear;
			if (player != null && player.character != null && player.character.light != null)
				decay = player.character.light.Value.decay;
			Color[] data = new Color[size * size];
			for (int j = 0; j < size; j++)
			{
				for (int i = 0; i < size; i++)
				{
					float d = Vector2.Distance(new Vector2(i + 0.5f, j + 0.5f), new Vector2(size / 2f, size / 2f)) / (size / 2f);
					float v = System.Math.Max(0f, 1f - d);
					switch (decay)
					{
						case DecayMode.Exponential: v = v * v; break;
						case DecayMode.Bubble: v = (float)System.Math.Sqrt(v); break;
						case DecayMode.Cosine: v = d >= 1 ? 0 : (float)(System.Math.Cos(d * System.Math.PI) + 1) / 2; break;
					}
					data[j * size + i] = new Color(v, v, v, v);
				}
			}
			if (LightMap != null)
				LightMap.Dispose();
			LightMap = new Texture2D(Globals.Graphics.spriteBatch.GraphicsDevice, size, size);
			LightMap.SetData(data);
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
			tileX = rpgmX * tileSize_destination;
			tileY = rpgmY * tileSize_destination;
		}
		#endregion Private Methods

		internal Sprite_Minimap minimap;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void CreateMiniMap()
		{
		}
	}
}

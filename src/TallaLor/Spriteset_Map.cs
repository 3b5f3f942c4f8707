/*
 * Builds the map layer that Spriteset_Battle uses as its backdrop. It holds a tilemap over the
 * current map unless a battleback bitmap already exists, a wrapped parallax, sprites for the
 * player, drawable events and event clones, and 50 pictures. The constructor runs the create steps
 * in order, then one update. Each update copies the map's display origin and updates the tilemap,
 * characters and pictures. The owner draws the parallax through DrawParallax and the characters
 * through DrawLight or DrawNoLight, and Dispose releases the parallax, characters and pictures.
 */
using System;
using System.Collections.Generic;
using RPG;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace TallaLor
{
    //--------------------------------------------------------------------------
    internal sealed class Spriteset_Map : IDisposable
    {
        /// <summary>
        /// The map's display_x and display_y, copied at each update_tilemap.
        /// </summary>
        public int oX = 0;
        public int oY = 0;

        //--------------------------------------------------------------------------
        //  Instance Variables
        //--------------------------------------------------------------------------
        internal TileMap2D tilemap;
        
        private String parallax_name;
        private List<Sprite_EventClone> cloned_sprites;
        private List<Sprite_Character> character_sprites;

        /// <summary>
        /// The field is static, so every instance shares the names of the most recently prepared
        /// tileset.
        /// </summary>
        static internal String[] tilemap_names;

        Sprite_Wrapped parallax;

        private List<Sprite_Picture> picture_sprites;

        //--------------------------------------------------------------------------
        //  Public Methods
        //--------------------------------------------------------------------------
        public Spriteset_Map()
        {
            create_viewports();
            create_tilemap();
            create_parallax();
            create_characters();
            create_shadow();
            create_pictures();
            create_timer();
            update();
        }
        public void create_viewports()
        {
        }
        public void create_tilemap()
        {
            // With a battleback bitmap present, no tileset sheets are loaded and tilemap stays
            // null.
            if (Game_Temp.battleback_bitmap != null)
            {
                return;
            }

            PrepareBitmapTiles(false);

            TileMap2D tile = new TileMap2D();
            tile.map = Globals.game_map;
            tile.tilesets = Globals.tsbitmaps;
            tilemap = tile;
        }

        /// <summary>
        /// The sheets of the map's tileset (the one whose passages are in use), from
        /// Graphics/Tilesets.
        /// </summary>
        private static void PrepareBitmapTiles(bool use_cache)
        {
            // Each call replaces the global Globals.tsbitmaps array for every reader;
            // create_tilemap passes use_cache false.
            tilemap_names = Database.system_data.GetData().tileset_names[Globals.game_variables.passages_index];
            Globals.tsbitmaps = new Texture2D[tilemap_names.Length];
            for (int i = 0; i < tilemap_names.Length; i++)
                Globals.tsbitmaps[i] = Cache.LoadGraphic("Tilesets", tilemap_names[i], use_cache);
        }

        public void create_parallax()
        {
            parallax_name = Database.GetMapParallaxName(Globals.game_map._map_id);
            parallax = new Sprite_Wrapped();

            // For this system, the parallax is to be treated at infinite (since it does not move relative), and it's z resets at 0
            if (parallax_name == null)
            {
                // A map without a parallax name keeps z at 0; a map with one moves to -1000.
                parallax.z = 0;
            }
            else
            {
                parallax.z = -1000;
            }
            parallax.initialize(-1000);
            parallax.WrappedBitmap = Cache.LoadGraphic("Parallaxes", parallax_name, true);
        }

        public void create_characters()
        {
            character_sprites = new List<Sprite_Character>();
            // The player is added first, then every event whose record is marked to be drawn.
            character_sprites.Add(new Sprite_Character(Globals.game_player));
            // Entries that are null or not marked toDraw get no sprite, so character_sprites can
            // be shorter than the event table plus the player.
            foreach (Game_Event event_ in Globals.game_map.events.Values)
            {
                if (event_ != null && event_ is Game_Event)
                {
                    if (event_.toDraw)
                    {
                        character_sprites.Add(new Sprite_Character(event_));
                    }
                }
            }
            // Every event clone gets a sprite, without the toDraw test.
            cloned_sprites = new List<Sprite_EventClone>();
            foreach (Game_EventClone clone in Globals.game_map.eventClones.Values)
            {
                cloned_sprites.Add(new Sprite_EventClone(clone));
            }
        }

        public void create_shadow()
        {
        }

        public void create_pictures()
        {
            picture_sprites = new List<Sprite_Picture>();
            for (int i = 1; i <= 50; i++)
            {
                picture_sprites.Add(new Sprite_Picture(i));
            }
        }

        public void create_timer()
        {
        }
        /// <summary>
        /// Releases the parallax, characters and pictures; the timer and viewport steps do nothing.
        /// </summary>
        public void Dispose()
        {
            dispose_parallax();
            dispose_characters();
            dispose_pictures();
            dispose_timer();
            dispose_viewports();
        }
        public void dispose_tilemap()
        {
            if (tilemap != null)
            {
                // Disposes the tilemap and clears the reference, so update_tilemap skips it
                // afterwards.
                tilemap.Dispose();
                tilemap = null;
            }
        }
        public void dispose_parallax()
        {
            if (parallax != null)
            {
                // Only drops the reference: has_parallax becomes false, and DrawParallax draws
                // nothing afterwards.
                parallax = null;
            }
        }
        public void dispose_characters()
        {
            // Clones go first, then characters; both lists are emptied, so the update and draw
            // loops do nothing afterwards.
            foreach (Sprite_EventClone cloned_sprite in cloned_sprites)
            {
                cloned_sprite.dispose();
            }
            cloned_sprites.Clear();

            foreach (Sprite_Character character_sprite in character_sprites)
            {
                character_sprite.dispose();
            }
            character_sprites.Clear();
        }
        public void dispose_shadow()
        {
        }
        public void dispose_weather()
        {
        }
        public void dispose_pictures()
        {
            foreach (Sprite_Picture picture_sprite in picture_sprites)
            {
                picture_sprite.dispose();
            }
            picture_sprites.Clear();
        }
        public void dispose_timer()
        {
        }
        public void dispose_viewports()
        {
        }

        //--------------------------------------------------------------------------
        public void update()
        {
            update_tilemap();
            update_parallax();
            update_characters();
            update_pictures();
        }
        public void update_tilemap()
        {
            oX = Globals.game_map.display_x;
            oY = Globals.game_map.display_y;
            // No tilemap is built behind a battle background.
            if (tilemap != null)
                tilemap.Update();
        }

        public void update_parallax()
        {
        }

        public void update_characters()
        {
            // Clones update before characters, every frame, whether or not they are visible.
            foreach (Sprite_EventClone cloned_sprite in cloned_sprites)
            {
                cloned_sprite.update();
            }
            foreach (Sprite_Character character_sprite in character_sprites)
            {
                character_sprite.update();
            }
        }

        public void update_shadow()
        {
        }
        public void update_weather()
        {
        }
        public void update_pictures()
        {
            // Each of the 50 pictures follows its Game_Picture, shown or not, until the map's
            // sprites are disposed.
            foreach (Sprite_Picture picture_sprite in picture_sprites.ToArray())
            {
                picture_sprite.update();
            }
        }

        internal void DrawParallax(bool behind)
        {
            if (parallax != null)
            {
                // The parallax updates on every call. Spriteset_Battle calls this from pre_Draw
                // with behind false and from Draw with behind true, so it updates twice in a frame
                // where both run.
                parallax.update();
                parallax.visible = false;

                // DRAW_ORDER_LOW decides the layer: 0 draws it in the call with behind true, and 1
                // draws it in the call with behind false. Other values draw nothing.
                switch (Game_Picture.DRAW_ORDER_LOW)
                {
                    case 0:
                        if (behind)
                        {
                            parallax.Draw(parallax.z);
                        }
                        break;

                    case 1:
                        if (!behind)
                        {
                            parallax.Draw(parallax.z);
                        }
                        break;
                }
            }
        }

        internal void pre_draw()
        {
        }

        internal void draw(Nullable<int> n)
        {
            foreach (Sprite_EventClone cloned_sprite in cloned_sprites)
            {
                // Each clone's z is set to its priority_type, which DrawLight and DrawNoLight then
                // pass as its depth.
                cloned_sprite.z = cloned_sprite.priority_type;
            }
        }

        internal void DrawLight()
        {
            // Clones are drawn before characters through DrawAdditive; DrawNoLight keeps the same
            // order with plain Draw.
            foreach (Sprite_EventClone cloned_sprite in cloned_sprites)
            {
                cloned_sprite.DrawAdditive(cloned_sprite.z);
            }
            foreach (Sprite_Character character_sprite in character_sprites)
            {
                character_sprite.DrawAdditive(character_sprite.z);
            }
        }

        internal void DrawNoLight()
        {
            foreach (Sprite_EventClone cloned_sprite in cloned_sprites)
            {
                cloned_sprite.Draw(cloned_sprite.z);
            }
            foreach (Sprite_Character character_sprite in character_sprites)
            {
                character_sprite.Draw(character_sprite.z);
            }
        }

        public bool has_parallax
        {
            get
            {
                // True from construction until dispose_parallax, whether or not the map names a
                // parallax.
                return parallax != null;
            }
        }
    }
}

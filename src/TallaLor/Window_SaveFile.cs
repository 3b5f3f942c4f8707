/*
 * One row of the save list for slot file_index, stacked 80 px apart from y 80 down. It checks
 * whether the file exists and loads the save's GameData, picture and the names and indexes of the
 * first four party members. It draws the slot tile or picture cell, the selection cursor, the
 * party and the play time given at construction. The selected setter redraws the cursor when
 * selection changes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;
using RPG;
namespace TallaLor
{
    internal sealed class Window_SaveFile : Window_Base
    {
        // File
        public string filename;
        // File existence flag
        public bool file_exist;
        public FileError file_error;
        private bool _selected;
        private int file_index;
        private long total_sec;
        private List<string> characters_names;
        private List<int> characters_indxs;
        private float name_width;
        private GameData game_data;
        private Texture2D pic;
        private Texture2D _faceset, _mini;
        /// <summary>
        /// Blank 48x48 face and 18x30 mini sprite drawn for each party member, made at first use.
        /// </summary>
        private Texture2D IMG_Faceset
        {
            // Made on first read and kept afterwards.
            get { return _faceset ?? (_faceset = new Texture2D(Globals.Graphics.spriteBatch.GraphicsDevice, 8 * 6, 8 * 6)); }
        }
        private Texture2D IMG_Mini
        {
            get { return _mini ?? (_mini = new Texture2D(Globals.Graphics.spriteBatch.GraphicsDevice, 3 * 6, 5 * 6)); }
        }
        /// <summary>
        /// A save picture larger than one 64x64 cell is drawn scaled.
        /// </summary>
        private bool isSupportScaledPictures
        {
            // A 128x64 picture, for example, counts as scaled.
            get { return this.pic != null && (this.pic.Width > 64 || this.pic.Height > 64); }
        }
        /// <summary>
        /// Empties a list before it is filled again.
        /// </summary>
        private static void clear_list<T>(List<T> list)
        {
            list.Clear();
        }
        public Window_SaveFile(int index, string filename, int total_sec)
        {
            initialize(index, filename, total_sec);
        }

        public void initialize(int index, string filename, int total_sec)
        {
            // Slot 0 sits at y 80 and slot 2 at y 240.
            initialize(new Rectangle(0, 80 + 80 * index, 480, 80));
            this.file_index = index;
            this.filename = filename;
            this.total_sec = total_sec;
            this.characters_names = new List<string>();
            this.characters_indxs = new List<int>();
            this.file_exist = File.Exists(this.filename);
            if (File.Exists(this.filename))
            {
                load_gamedata();
            }
        }

        public bool selected
        {
            set
            {
                // Only a real change calls Field.setupNoLag and updates the cursor.
                if (this._selected != value)
                {
                    Field.setupNoLag(this.isSupportScaledPictures);
                    this._selected = value;
                    update_cursor();
                }
            }
        }

        public void load_gamedata()
        {
            // Loaded from the file name itself, unlike Window_FileInfo, which reads by slot
            // number.
            this.game_data = GameData.load_savefile(this.filename);
            this.pic = this.game_data.pic_path != "" ? TextureLoader.LoadTexture_UI(this.game_data.pic_path).Texture : null;
            this.name_width = this.contents.MeasureString(this.game_data.charname).X + 34;
            clear_list(characters_names);
            clear_list(characters_indxs);
            this.game_data.load_party_descs();
            for (var i = 0; i < Math.Min(4, this.game_data.party.Count); i++)
            {
                int actor_id = this.game_data.party[i];
                this.characters_names.Add(this.game_data.actors_lvl_name[actor_id].Item3);
                this.characters_indxs.Add(this.game_data.actors_lvl_name[actor_id].Item2);
            }
        }

        public void load_Base()
        {
            this.file_exist = File.Exists(this.filename);

            if (this.file_exist)
            {
                this.load_gamedata();
            }
        }

        public sealed override void Draw()
        {
            Rectangle src;
            switch (this.file_index % 3)
            {
                case 0:
                    src = new Rectangle(64, 0, 64, 64);
                    break;
                case 1:
                    src = new Rectangle(128, 0, 64, 64);
                    break;
                default:
                    src = new Rectangle(192, 0, 64, 64);
                    break;
            }
            // The tile is drawn over the slot's own row.
            Rectangle row = new Rectangle(this.x, this.y, this.width, this.height);
            Globals.Graphics.spriteBatch.Draw(Window.windowskin, row, src, Color.White);
            if (this.file_exist)
            {
                if (this.pic != null)
                {
                    SpriteBatch batch = Globals.Graphics.spriteBatch;
                    int columns = this.pic.Width / 64;
                    int rows = this.pic.Height / 64;
                    int index = this.file_index;
                    // The picture cell is picked from a grid of 64x64 cells by file index and
                    // stretched over the row.
                    batch.Draw(this.pic, row, new Rectangle(index % columns * 64, index / columns % rows * 64, 64, 64), Color.White);
                }
                else
                {
                    Globals.Graphics.spriteBatch.Draw(Window.windowskin, row, src, Color.White);
                }
            }
            // The cursor over a saved slot's picture or tile too, under its lines, when the slot
            // is chosen.
            this.Draw_Cursor(0);
            if (this.file_exist)
            {
                this.draw_party_characters(this.contents_x + 8, this.contents_y - 10);
                this.draw_playtime(this.contents_x, this.contents_y, this.contents_width, 2);
            }
        }

        public void draw_party_characters(int x, int y)
        {
            const float dx = 34.0f;
            SpriteBatch batch = Globals.Graphics.spriteBatch;
            for (var i = 0; i < this.characters_names.Count; ++i)
            {
                // Member i is placed at x + 34 + i * name_width.
                int c_x = x + (int)(dx + name_width * i);
                int c_y = y + 48;
                this.contents.draw_text(c_x, c_y, contents.width, 32, this.characters_names[i]);
                // The blank face and mini sprites are drawn at the size spriteZoom gives, the mini
                // at half width.
                GraphicsManagement.Scale scale = Globals.Graphics.spriteZoom(8, 72);
                batch.Draw(this.IMG_Faceset, new Rectangle(c_x + 2, c_y + 54, scale.width, scale.height), new Rectangle(0, 0, 8, 8), Color.White);
                batch.Draw(this.IMG_Mini, new Rectangle(c_x - 44, c_y + 54, scale.width / 2, scale.height), new Rectangle(0, 0, 8, 24), Color.White);
            }
        }

        public void draw_playtime(int x, int y, int width, int align)
        {
            string text = this.total_sec.ToString(CultureInfo.InvariantCulture.NumberFormat);
            this.contents.draw_text(x, y, width, 24, text, align);
            int w = 120;
            // The play time is drawn again in a fixed box 120 wide that ends at x 455.
            this.contents.draw_text(455 - w, 89, w, 24, this.total_sec.ToString(CultureInfo.InvariantCulture.NumberFormat));
        }
        /// <summary>
        /// Update for cursor
        /// </summary>
        public void update_cursor()
        {
            // A selected slot's cursor covers the contents width and the window height less 32.
            if(this._selected)
                this.cursor_rect = new Rect(0, 0, this.contents_width, this.height - 32);
            else
                this.cursor_rect.empty();
        }
    }
}

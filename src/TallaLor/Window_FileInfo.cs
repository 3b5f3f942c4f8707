/*
 * Shows the summary panel for save slot file_index. On creation it checks the file and makes blank
 * face and mini textures. When the file exists it loads the slot's GameData, falling back to an
 * empty one, along with its picture and the names, indexes and levels of up to four party members.
 * Draw paints the dimmed screen, the slot's picture cell or a windowskin tile, the party and the
 * play time. Update reloads the data on every repeated arrow key while the panel is active.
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
    internal sealed class Window_FileInfo : Window_Base
    {
        /// <summary>
        /// Save picture; disposed before each reload and on Dispose.
        /// </summary>
        public Texture2D pic;
        public Texture2D black;
        public string filename;
        public bool file_exist;
        private float name_width;
        private int file_index;
        private List<string> characters_names;
        private List<int> characters_indxs;
        private List<int> characters_lvls;
        private GameData game_data;
        /// <summary>
        /// Blank face and mini sprite textures drawn for each party member.
        /// </summary>
        private Texture2D IMG_Faceset, IMG_Mini;
        /// <summary>
        /// The panel is drawn only while it previews a slot.
        /// </summary>
        public bool preview = true;

        private long total_sec
        {
            get { return this.game_data.total_sec; }
        }

        /// <summary>
        /// Holds the scroll of the contents inside them.
        /// </summary>
        private void validateScrollingValues()
        {
            // ox stays between 0 and how much wider the contents are than the visible width;
            // contents 600 wide with 448 visible allow 0..152.
            this.ox = (int)MathHelper.Clamp(this.ox, 0, Math.Max(0, this.contents.width - this.contents_width));
            // The visible height is the window height minus 32 for the frame.
            this.oy = (int)MathHelper.Clamp(this.oy, 0, Math.Max(0, this.contents.height - (this.height - 32)));
        }

        public Window_FileInfo(int index, string filename)
        {
            initialize(index, filename);
        }

        public void initialize(int index, string filename)
        {
            // The panel covers 480x80 at y 144.
            initialize(new Rectangle(0, 144, 480, 80));
            this.filename = filename;
            this.file_exist = File.Exists(this.filename);
            this.file_index = index;
            this.characters_names = new List<string>();
            this.characters_indxs = new List<int>();
            this.characters_lvls = new List<int>();
            Player.installFont(this.contents);
            load_Base();
        }

        public sealed override void Dispose()
        {
            dispose_pic();
            base.Dispose();
        }

        public void load_gamedata()
        {
            // carica il salvataggio da disco
            // se fallisce carica un save in memoria
            game_data = GameData.get_data(3 + this.file_index, format: StringData.cur_lang) ?? new GameData();
            if (!Player.active)
                Player.init_IDs();
            if (pic != null)
                dispose_pic();
            // An empty pic_path means no picture.
            pic = game_data.pic_path != "" ? TextureLoader.LoadTexture_UI(game_data.pic_path).Texture : null;

            // The save's character name width plus 34 is the step between party members in
            // draw_party_characters.
            name_width = contents.MeasureString(this.game_data.charname).X + 34;
            characters_names.Clear();
            characters_indxs.Clear();
            characters_lvls.Clear();
            this.game_data.load_party_descs();
            // At most the first four party members. Each actor's entry holds level, index and name
            // as Item1 to Item3.
            for (var i = 0; i < Math.Min(4, this.game_data.party.Count); i++)
            {
                int actor_id = game_data.party[i];
                characters_names.Add(this.game_data.actors_lvl_name[actor_id].Item3);
                characters_indxs.Add(game_data.actors_lvl_name[actor_id].Item2);
                characters_lvls.Add(game_data.actors_lvl_name[actor_id].Item1);
            }
        }

        private void load_Base()
        {
            IMG_Faceset = new Texture2D(Globals.Graphics.spriteBatch.GraphicsDevice, 8 * 6, 8 * 6);
            IMG_Mini = new Texture2D(Globals.Graphics.spriteBatch.GraphicsDevice, 3 * 6, 5 * 6);

            this.file_exist = File.Exists(this.filename);

            if (this.file_exist)
            {
                load_gamedata();
            }
        }

        private void dispose_pic()
        {
            if (pic != null)
            {
                pic.Dispose();
                pic = null;
            }
        }

        public sealed override void Draw()
        {
            if (!this.preview) return;
            Rectangle src;
            // Slot tiles cycle every three files through the windowskin cells at x 64, 128 and
            // 192.
            switch (this.file_index % 3)
            {
                case 0: src = new Rectangle(64, 0, 64, 64); break;
                case 1: src = new Rectangle(128, 0, 64, 64); break;
                default: src = new Rectangle(192, 0, 64, 64); break;
            }
            Rectangle rect = new Rectangle(0, 0, 480, 400);
            Renderer.drawDim(false);
            this.validateScrollingValues();
            this.contents.clear();
            if (this.file_exist)
            {
                if (this.pic != null)
                {
                    // The picture is a grid of 64x64 cells. File index 5 in a 128x128 picture
                    // (2x2) picks column 1 and row 0.
                    int columns = this.pic.Width / 64;
                    int rows = this.pic.Height / 64;
                    int index = this.file_index;
                    Renderer.drawImageWithOpacityAndScroll(this.pic, this.file_exist ? 100 : 80, teleportationX: 0, teleportationY: 0, sourceRect: new Rectangle(index % columns * 64, index / columns % rows * 64, 64, 64));
                }
                else
                {
                    Renderer.drawImageWithOpacityAndScroll(Window.windowskin, 255, teleportationX: 0, teleportationY: 0, sourceRect: src);
                }
                draw_party_characters(this.contents_x + 8, this.contents_y - 10);
                draw_playtime(this.contents_x, this.contents_y, this.contents_width, 2);
            }
        }

        public void draw_party_characters(int x, int y)
        {
            const float Dx = 34.0f;
            for (var i = 0; i < characters_names.Count; i++)
            {
                Renderer.drawText(characters_names[i], (int)(x + Dx), y + 48);
                Renderer.drawImage(IMG_Faceset, x + (int)Dx, y + 100);
                Renderer.drawImage(IMG_Mini, x + (int)Dx - 42, y + 100);
                Renderer.drawText(characters_lvls[i].ToString(), (int)(x + 65 + Dx), y + 18, 8);
                // x advances by 34 plus the name width for each member.
                x += (int)(Dx + name_width);
            }
        }

        public void draw_playtime(int x, int y, int width, int align)
        {
            // Seconds are shown as a plain integer, once in the given box and once in a fixed box
            // near the right.
            string text = this.total_sec.ToString(CultureInfo.InvariantCulture.NumberFormat);
            Renderer.drawText(text, x, y, width, 24, align);
            int w = 120;
            Renderer.drawText(text, 455 - w, 89 ,w, 24, 0);
        }

        public sealed override void Update()
        {
            base.Update();
            // Any repeated arrow key reloads the slot data.
            if (!this.active) return;
            else if (Input.repeat(RGSS_Keys.UP))
                load_gamedata();
            else if (Input.repeat(RGSS_Keys.LEFT))
                load_gamedata();
            else if (Input.repeat(RGSS_Keys.DOWN))
                load_gamedata();
            else if (Input.repeat(RGSS_Keys.RIGHT))
                load_gamedata();
        }
    }
}

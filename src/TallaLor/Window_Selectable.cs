using System;
using System.Linq;
using Microsoft.Xna.Framework;
using FormulaManager;
using Microsoft.Xna.Framework.Graphics;
namespace TallaLor
{
    /// <summary>
    /// Windows with cursor moving capability with user choice
    /// </summary>
    internal abstract class Window_Selectable : Window_Base
    {
        #region InstanceFields
        //max item allowable in this window
        public int item_max;
        //max of column that this window could have, default is -1
        public int column_max;
        //index of current option
        public int _index;
        //Window help
        public Window_Help help_window;
        //spacing of each option in the window
        public int spacing;
        // Cursor fixed position flag
        public bool cursorFix;
        //attribute to switch on or off when a touch screen is available
        internal bool multiclick_allowed;
        //a changed boolean
        public bool changed;
        // Remapped Page Controls
        public bool remapped_page_controls;
        // ms the option has been selected
        internal int selected_time;
        // the list is shown whole, so the cursor does not scroll it
        public bool live_form;
        // the first row shown
        int _top_row;
        // the cursor was drawn outside the list (past its first or last item)
        public bool cursorExterior;
        // the cursor place, set out of reach once the cursor is exterior
        public Rect default_cursor_rect = new Rect();
        // picture of the item under an exterior cursor
        public Bitmap IMG_Cursor;
        // a page key moved the list with remapped page controls
        public bool page_controls_pressed;
        // an item was clicked this frame
        public bool clicked;
        // opacity lost a frame while fading out, times 4
        public int fadeout_speed = 16;
        // draws the items with the window's renderer; by default what its contents keep
        public Action<Bitmap> draw_items = renderer => renderer.Draw();
        #endregion
        #region Constructors

        /// <summary>
        /// Defaults: one item, one column, no selection, 32 px spacing.
        /// </summary>
        public Window_Selectable() : base()
        {
            this.selected_time = 0;
            this.multiclick_allowed = false;
            this.remapped_page_controls = false;
            this.changed = false;
            this.cursorFix = false;
            this.item_max = 1;
            this.column_max = 1;
            this.index = -1;
            this.spacing = 32;
        }
        #endregion

        #region initialize

        public sealed override void initialize(Rectangle rectangle)
        {
            // The first command window built, while save_count is -1, fixes the cursor and, at
            // y=336, sets save_count from where "Profilo" appears.
            if (this is Window_Command && Globals.game_system.save_count == -1)
            {
                (this as Window_Command).cursorFix = true;
                Window_Command command = this as Window_Command;
                if (rectangle.Y == 336)
                    Globals.game_system.save_count = command.commands[4] == "Profilo" ? 0 : command.commands[3] == "Profilo" ? 1 : 2;
            }
            base.initialize(rectangle);
        }

        /// <summary>
        /// Columns are set after the base initialize, which does not take them.
        /// </summary>
        public virtual void initialize(Rectangle rectangle, int columns)
        {
            initialize(rectangle);
            this.column_max = columns;
        }

        public int index
        {
            get
            {
                return this._index;
            }
            set
            {
                // A wrap between first and last item plays a quieter sound pitched by the old
                // index, e.g. from index 2 the pitch is 130+16=146.
                if((_index == item_max-1 && value == 0) || (_index == 0 && value == item_max-1))
                {
                    Audio.se_play("Audio/SE/Cursor3.ogg",80, 130 + (_index << 3));
                }
                else
                {
                    Audio.se_play("Audio/SE/Cursor3.ogg",100,100);
                }
                this._index = value;
                // Selecting resets the fade timer and moves the cursor rectangle right away.
                this.selected_time = 0;
                this.update_cursor();
            }
        }
        #endregion

        #region row_max

        public int row_max
        {
            get
            {
                // Correct with of columns divide the maximum by columns added by 1
                return (this.column_max == -1) ? (0) : ((Math.Max(1, this.item_max) + (this.column_max) - 1) / this.column_max);
            }
        }
        #endregion

        #region top_row
        public int top_row
        {
            get
            {
                return this._top_row;
            }
            set
            {
                // Correct maximum
                int row_max = this.row_max;
                // Clamped to 0 and to the last full page, so short lists stay at row 0.
                if (value > row_max - this.page_row_max)
                {
                    value = row_max - this.page_row_max;
                }
                if (value < 0)
                {
                    value = 0;
                }
                // Only a real scroll pulls the index back into the visible rows.
                if (this._top_row != value)
                {
                    this._top_row = value;
                    // Display flags from high order
                    this.pause = false;
                    if (this.index < this.top_row * this.column_max)
                    {
                        this.index = (this.top_row * this.column_max);
                    }
                    if (this.index > (((this.bottom_row + 1) * this.column_max)) - 1)
                    {
                        this.index = this.bottom_row * this.column_max - 1;
                    }
                    this.update_cursor();
                    this.call_update_help();
                }
            }
        }
        #endregion

        #region page_row_max
        // Page width (overridden by sibling)
        public virtual int page_row_max
        {
            get
            {
                return 4;
            }
        }
        #endregion

        #region page_item_max
        // Number of items per page
        public int page_item_max
        {
            get
            {
                return this.page_row_max * this.column_max;
            }
        }
        #endregion

        #region bottom_row
        // Last display row configuration
        public int bottom_row
        {
            get
            {
                // The last visible row is page_row_max-1 rows below the top.
                return this.top_row + (this.page_row_max - 1);
            }
            set
            {
                this.top_row = value - (this.page_row_max - 1);
            }
        }
        #endregion

        #region cursor_down

        public virtual void cursor_down(bool wrap)
        {
            // Nothing to do if the cursor is fixed or every row is visible
            if ((this.column_max != -1 && this.cursorFix) || (this.live_form && this.row_max <= this.page_row_max))
                return;
            // Without wrap the cursor stops on the last row; the modulo wraps it back to the top.
            if (this.index < this.item_max - this.column_max || wrap)
            {
                // Move the cursor down one row
                this.index = (this.index + this.column_max) % this.item_max;
            }
        }
        #endregion

        #region cursor_up
        public virtual void cursor_up(bool wrap)
        {
            // Nothing to do if the cursor is fixed or every row is visible
            if ((this.column_max != -1 && this.cursorFix) || (this.live_form && this.row_max <= this.page_row_max))
                return;
            // Adding item_max before the modulo keeps the result non-negative, e.g. index 0, 2
            // columns, 5 items gives 3.
            if (this.index >= this.column_max || wrap)
            {
                // Move the cursor up one row
                this.index = (this.index - this.column_max + this.item_max) % this.item_max;
            }
        }
        #endregion

        #region cursor_right
        // Cursor right move
        public virtual void cursor_right(bool wrap)
        {
            if (this.index < this.item_max - 1 || wrap)
            {
                Audio.se_play(@"Audio/SE/Cursor.wav", 100, 100);
                this.index = (this.index + 1) % this.item_max;
            }
        }
        #endregion

        #region cursor_left
        // Cursor left move
        public virtual void cursor_left(bool wrap)
        {
            if (this.index > 0 || wrap)
            {
                Audio.se_play(@"Audio/SE/Cursor.wav", 100, 100);
                // Adding item_max keeps the index non-negative when wrapping from 0 to the last
                // item.
                this.index = (this.index - 1 + this.item_max) % this.item_max;
            }
        }
        #endregion

        #region cursor_pagedown
        // Next page cursor movement
        public void cursor_pagedown()
        {
            // Correct if the number of pages extends beyond the maximum
            if ((this.column_max != -1 && this.cursorFix) || (this.live_form && this.row_max <= this.page_row_max))
                return;
            // Scrolls one page when more rows remain, otherwise jumps to the last item.
            if (this.top_row + this.page_row_max < this.row_max)
            {
                Audio.se_play(@"Audio/SE/Cursor.wav", 100, 100);
                // Move the cursor by the same amount, before the scroll, which would pull it into
                // the new page first; set as is, so that it does not scroll the list itself
                this._index = Math.Min(this.item_max - 1, this.index + this.page_row_max * this.column_max);
                // Scroll down from high order for the number of pages
                this.top_row += this.page_row_max;
                if (remapped_page_controls)
                    page_controls_pressed = true;
            }
            else
            if (index != item_max - 1)
            {
                Audio.se_play("Audio/SE/Cursor.wav", 100, 100);
                index = item_max - 1;
            }
            else if (!remapped_page_controls && index == item_max - 1 && top_row == row_max - page_row_max && default_cursor_rect.y != 999999 && this is Window_Command)
            {
                // Only a Window_Command draws its items into the exterior cursor.
                Window_Command command = this as Window_Command;
                IMG_Cursor = new Bitmap((int)(command.maxColWidth * command.zoom.x), (int)(command.lineHeight * command.zoom.y));
                command.draw_item(0, 255, new Color(255, 255, 255, 128));
                command.draw_item(command.item_max - 1, 128, new Color(255, 255, 255, 255), false);
                command.draw_item(0, 255, new Color(255, 255, 255, 128), false);
                cursorExterior = true;
                default_cursor_rect.y = 999999;
            }
        }
        #endregion

        #region cursor_pageup
        // Previous page cursor movement
        public void cursor_pageup()
        {
            // Correct if the number of pages extends beyond the maximum
            if (this.column_max != -1 && this.cursorFix)
                return;
            if (this.top_row > 0)
            {
                Audio.se_play(@"Audio/SE/Cursor.wav", 100, 100);
                // To the cursor by the same amount, before the scroll, set as is
                this._index = Math.Max(0, this.index - this.page_row_max * this.column_max);
                // Scroll up from low order for the number of pages
                this.top_row -= this.page_row_max;
                if (remapped_page_controls)
                    page_controls_pressed = true;
            }
            else if (default_cursor_rect.y != 999999 && this is Window_Command)
            {
                Window_Command command = this as Window_Command;
                IMG_Cursor = new Bitmap((int)(command.maxColWidth * command.zoom.x), (int)(command.lineHeight * command.zoom.y));
                command.draw_item(0, 255, new Color(255, 255, 255, 128), false);
                cursorExterior = true;
                default_cursor_rect.y = 999999;
            }
        }
        #endregion

        #region update
        // Update frame
        public override void Update()
        {
            base.Update();
            if (this.active)
            {
                // If the cursor is moveable
                this.changed = false;
                // The arrow keys move the cursor, wrapping only on a fresh press; L and R page.
                if (this.index >= 0 && this.item_max > 0)
                {
                    if (Input.repeat(RGSS_Keys.DOWN))
                        this.cursor_down(Input.trigger(RGSS_Keys.DOWN));
                    if (Input.repeat(RGSS_Keys.UP))
                        this.cursor_up(Input.trigger(RGSS_Keys.UP));
                    if (Input.repeat(RGSS_Keys.RIGHT))
                        this.cursor_right(Input.trigger(RGSS_Keys.RIGHT));
                    if (Input.repeat(RGSS_Keys.LEFT))
                        this.cursor_left(Input.trigger(RGSS_Keys.LEFT));
                    if (Input.repeat(RGSS_Keys.R))
                        this.cursor_pagedown();
                    if (Input.repeat(RGSS_Keys.L))
                        this.cursor_pageup();
                }
                // The cursor and its fade only run with a selection and when the list can scroll.
                if (this.index >= 0 && !cursorExterior && !(this.live_form || this.row_max <= this.page_row_max))
                {
                    // Refresh cursor
                    this.update_cursor();
                    if (this.item_max > 1)
                    {
                        // After about a second selected, the window fades a step per frame down to
                        // an opacity of 48.
                        if (opacity > 48 && ++selected_time > Globals.Graphics.frame_rate)
                            opacity = (byte)Math.Max(48,
                                opacity - FormulaManager.Graphics.getAppropriateOpacity(this.fadeout_speed / 4));
                    }
                }
                // Help text is refreshed only when no click happened this frame.
                if (!clicked)
                    // Update the help text
                    this.update_help();
            }
        }
        #endregion

        #region update_cursor
        public virtual void update_cursor()
        {
            // A negative index hides the cursor.
            if (this.index < 0)
            {
                this.cursor_rect.empty();
            }
            else
            {
                // Location 
                if (this.column_max == -1)
                {
                    // Horizontal scroll
                    this.cursor_rect.x = this.index * 480 / this.item_max - this.ox;
                    this.cursor_rect.y = 0;
                }
                else
                {
                    // Vertical scroll
                    this.cursor_rect.x = this.index % this.column_max * this.spacing - this.ox;
                    // Rows are a fixed 32 px high regardless of spacing.
                    this.cursor_rect.y = (this.index / this.column_max - this.top_row) * 32 - this.oy;
                }
                // Arrange size
                if (column_max == -1)
                {
                    cursor_rect.width = 480 / item_max;
                    cursor_rect.height = this.height - 48;
                }
                else
                {
                    cursor_rect.width = spacing;
                    cursor_rect.height = 32;
                }
            }
        }
        #endregion

        #region help
        /// <summary>
        /// Update help text.
        /// </summary>
        public void call_update_help()
        {
            this.update_help();
        }

        public virtual void update_help()
        {
        }
        #endregion
        #region Draw
        public override void Draw()
        {
            // The skin's background and the cursor lie under the items.
            DrawBackGround();
            if (!this.hideCursor) Draw_Cursor(0);
            View_Port vp = Player.view_port;
            vp.environments.Push();
            int offset_ac = spacing - 32, offset_cc = (3 - column_max) * spacing;
            // Clips drawing to the window area without its 80 px frame, shifted by the cursor size
            // and the screen offset.
            vp.set(Math.Max(x + Player.game_screen.X - cursor_rect.width + 80, x + offset_ac),
                Math.Max(Player.game_screen.Y + y - cursor_rect.height - y * (row_max - 1) + 80, y - 32), width, height - 80);
            // Left and right arrows appear only with a help window and scrolled content on that
            // side.
            if (ox > 0 && offset_ac != 0 && help_window != null)
                DisegnaFrecce(x + 1, y + height / 2, 5 * (int)Globals.Graphics.spriteratio_x - 1);
            if (ox < offset_cc && offset_cc != 0 && help_window != null)
                DisegnaFrecce(x + width - 2, y + height / 2, 8 * (int)Globals.Graphics.spriteratio_x + 1);
            if (opacity != 0)
            {
                var viewport = Globals.Graphics.getViewport(opacity);
                // The viewport is always deactivated and disposed, even if drawing items throws.
                try
                {
                    viewport.activate();
                    if (draw_items != null)
                        draw_items(Renderer);
                }
                finally
                {
                    viewport.deactivate();
                    viewport.Dispose();
                }
            }
            Draw_Border();
            vp.environments.Pop();
        }

        /// <summary>
        /// Draws a scroll arrow as a dark outline with a white inner part, then blits it at the
        /// given spot.
        /// </summary>
        private void DisegnaFrecce(int x, int y, int distanza)
        {
            contents.fill_rect(0, 19, 0, 9, new Color(0, 0, 0, 180));
            contents.fill_rect(1, 18, 1, 11, new Color(0, 0, 0, 180));
            contents.fill_rect(2, 17, 2, 13, new Color(0, 0, 0, 180));
            contents.fill_rect(3, 16, 3, 15, new Color(0, 0, 0, 180));
            contents.fill_rect(4, 15, 4, 17, new Color(0, 0, 0, 180));
            contents.fill_rect(5, 14, 5, 19, new Color(0, 0, 0, 180));
            contents.fill_rect(6, 13, 6, 21, new Color(0, 0, 0, 180));
            contents.fill_rect(7, 12, 7, 23, new Color(0, 0, 0, 180));
            contents.fill_rect(8, 11, 8, 25, new Color(0, 0, 0, 180));

            contents.fill_rect(9, 12, 9, 23, new Color(0, 0, 0, 180));
            contents.fill_rect(10, 13, 10, 21, new Color(0, 0, 0, 180));
            contents.fill_rect(11, 14, 11, 19, new Color(0, 0, 0, 180));
            contents.fill_rect(12, 15, 12, 17, new Color(0, 0, 0, 180));
            contents.fill_rect(13, 16, 13, 15, new Color(0, 0, 0, 180));
            contents.fill_rect(14, 17, 14, 13, new Color(0, 0, 0, 180));
            contents.fill_rect(15, 18, 15, 11, new Color(0, 0, 0, 180));
            contents.fill_rect(16, 19, 16, 9, new Color(0, 0, 0, 180));

            contents.fill_rect(8, 12, 8, 23, new Color(255, 255, 255));
            contents.fill_rect(9, 13, 9, 21, new Color(255, 255, 255));
            contents.fill_rect(10, 14, 10, 19, new Color(255, 255, 255));
            contents.fill_rect(11, 15, 11, 17, new Color(255, 255, 255));
            contents.fill_rect(12, 16, 12, 15, new Color(255, 255, 255));
            contents.fill_rect(13, 17, 13, 13, new Color(255, 255, 255));
            contents.fill_rect(14, 18, 14, 11, new Color(255, 255, 255));
            contents.fill_rect(15, 19, 15, 9, new Color(255, 255, 255));

            Player.view_port.set(Math.Max(x + Player.game_screen.X - 1, x + 5 * (int)Globals.Graphics.spriteratio_x),
                Math.Max(y + Player.game_screen.Y - 25, y - 25), 25, 50);
            // Clears the cursor image before the arrow is blitted.
            IMG_Cursor = null;
            Renderer.drawImage(contents, x, y + 4, false);
        }
        #endregion
    }
}

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TallaLor {
	internal class Window_Command : Window_Selectable
    {
		internal string[] commands;
        public bool[] enabledChoices;
        public int padding;
		public bool force_resize;
		Texture2D arrow;
		int suggested_item;


		public Window_Command():base(){}
		public Window_Command(int index, string[] list, int comX, int comY, int numberOfCols):base() {
            // The height is rows times WLH plus 30. The rows come from integer division plus rest,
            // which rounds up when it is 1 for a remainder.
            this.initialize(new Rectangle(comX, comY, 320, (list.Length / numberOfCols + rest(list.Length, numberOfCols)) * Window_Base.WLH + 30), list, index, 0, 0, numberOfCols);
		}
		public Window_Command(int index, string[] list, int comX, int comY, int numberOfCols, int numberOf_ColumnDrawn) : base()
        {
            this.initialize(new Rectangle(comX, comY, 320, (list.Length / numberOfCols + rest(list.Length , numberOfCols) ) * Window_Base.WLH + 30)
                , list, index , 0, 0, numberOf_ColumnDrawn);
		}
        public Window_Command(Rectangle r, string[] list, int index, int comY, int numberOfCols) : base()
        {
            this.initialize(r, list, index, 0, 0, numberOfCols);
        }
        /// <summary>
        /// An empty command window on the given skin; add_command gives it its commands.
        /// </summary>
        public Window_Command(int x, int y, int width, int height, Texture2D skin) : base()
        {
            this.initialize(new Rectangle(x, y, width, height), new string[0], -1, 0, 0, 1);
            Window.windowskin = skin;
        }
        /// <summary>
        /// An empty command window with the given background colour; its lines come through
        /// items_ready and Show.
        /// </summary>
        public Window_Command(int x, int y, int width, int height, Color backColor) : base()
        {
            this.initialize(new Rectangle(x, y, width, height), new string[0], -1, 0, 0, 1);
            this._backColor = backColor;
        }

        /// <summary>
        /// Looks of a command: a heading or a description under it.
        /// </summary>
        public enum style_command
        {
            Kind_NEWT_2,
            Kind_DESC,
        }
        private System.Collections.Generic.List<style_command> styles = new System.Collections.Generic.List<style_command>();
        private System.Collections.Generic.Dictionary<int, Color> item_colors = new System.Collections.Generic.Dictionary<int, Color>();
        // commands drawn in black instead of the heading and description colours
        public bool default_black_color;
        // lines waiting to become commands at the next Show
        public System.Collections.Generic.List<string> items_ready = new System.Collections.Generic.List<string>();
        // the window is not an "oli" (its items are lines, not options)
        public bool oli = true;
        // the selected item keeps the looks of the others
        public bool dontChangeAppearance;
        // the pointer is over an item, which is selectedIndex
        public bool pointing_something;
        public int selectedIndex = -1;

        /// <summary>
        /// Navigation handed over by the scene: (-2, -2) leaves it as it is, a negative row turns
        /// it off, another row selects that item.
        /// </summary>
        public void gestisci_navigazione(Vector2 position, UIManager_Screen[] screens) {
            if (position.X == -2 && position.Y == -2)
                return;
            if (position.Y < 0) {
                this.pointing_something = false;
                return;
            }
            this.index = (int)position.Y;
        }

        /// <summary>
        /// Adds a command at the end.
        /// </summary>
        public void add_command(string text, style_command style, bool enabled) {
            int n = this.commands == null ? 0 : this.commands.Length;
            System.Array.Resize(ref this.commands, n + 1);
            System.Array.Resize(ref this.enabledChoices, n + 1);
            this.commands[n] = text;
            this.enabledChoices[n] = enabled;
            this.styles.Add(style);
            this.item_max = n + 1;
        }

        /// <summary>
        /// Sets whether the item at index (a command or a line still in items_ready) can be
        /// chosen and its colour.
        /// </summary>
        public void changeIndexesFor(bool enabled, Color color, int index) {
            this.item_colors[index] = color;
            if (this.enabledChoices != null && index < this.enabledChoices.Length)
                this.enabledChoices[index] = enabled;
        }

        /// <summary>
        /// Makes the lines in items_ready commands, then opens the window, active, on its first
        /// item.
        /// </summary>
        public void Show() {
            foreach (string line in this.items_ready)
                this.add_command(line, style_command.Kind_DESC, true);
            this.items_ready.Clear();
            this.visible = true;
            this.active = true;
            this.open();
            if (this.index < 0 && this.item_max > 0)
                this.index = 0;
        }

        /// <summary>
        /// Colour of an item: its own if set, black for a black window, else the system colour for
        /// a heading and the normal one for the rest.
        /// </summary>
        private Color item_color(int index) {
            Color color;
            if (this.item_colors.TryGetValue(index, out color))
                return color;
            if (this.default_black_color)
                return Color.Black;
            return index < this.styles.Count && this.styles[index] == style_command.Kind_NEWT_2 ? this.system_color : this.normal_color;
        }
        public void initialize(int index, string[] list, int comX, int comY, int numberOfCols) {
            this.initialize(new Rectangle(comX, comY, 320, (list.Length / numberOfCols + rest(list.Length, numberOfCols)) * Window_Base.WLH + 30), list, index, 0, 0, numberOfCols);
        }
        public void initialize(Rectangle r, string[] list, int index, int comY, int numberOfCols) {
            this.initialize(r, list, index, 0, 0, numberOfCols);
        }

        /// <summary>
        /// Places the window, gives it its commands (all enabled), columns, first item shown,
        /// padding and selected index.
        /// </summary>
        public void initialize(Rectangle r, string[] list, int index, int start, int padding, int numberOfCols) {
            // A size of 0 fits the list, as the other constructors do.
            if (r.Width == 0)
                r.Width = 320;
            if (r.Height == 0)
                r.Height = (list.Length / numberOfCols + rest(list.Length, numberOfCols)) * Window_Base.WLH + 30;
            this.commands = list;
            this.initialize(r, numberOfCols);
            this.spacing = (r.Width - 32) / numberOfCols;
            this.init(list, r.Width - 32);
            for (int i = 0; i < list.Length; i++)
                this.enabledChoices[i] = true;
            this.item_max = list.Length;
            this.top_row = start / numberOfCols;
            this.padding = padding;
            // No item is suggested, as after setup.
            this.suggested_item = -1;
            this.index = index;
        }

        /// <summary>
        /// 1 when a does not divide evenly by b, else 0: the part row of a list in b columns.
        /// </summary>
        private static int rest(int a, int b) {
            return a % b > 0 ? 1 : 0;
        }

        private int last_item = -1;
        /// <summary>
        /// The item the cursor is on, or was on when a decision or a cancel made the index
        /// negative; -1 before any.
        /// </summary>
        public int current_Item {
            get {
                if (this.index >= 0)
                    this.last_item = this.index;
                return this.last_item;
            }
        }

        public int size() {
            return this.item_max;
        }

        /// <summary>
        /// The first item shown.
        /// </summary>
        public int start => this.top_row * this.column_max;

        /// <summary>
        /// How many items are shown, from start.
        /// </summary>
        public int indexLength => System.Math.Min(this.item_max - this.start, this.page_item_max);

        /// <summary>
        /// Rows that fit in the window, one a line.
        /// </summary>
        public override int page_row_max => System.Math.Max(1, (this.height - 30) / this.lineHeight);

        public int lineHeight = Window_Base.WLH;
        public int maxColWidth => this.spacing;
        public (float x, float y) zoom = (1f, 1f);

        /// <summary>
        /// The box of an item's text in the contents, as the cursor of that item.
        /// </summary>
        public Rectangle item_rect_for_text(int index) {
            return new Rectangle(index % this.column_max * this.spacing + this.padding, (index / this.column_max - this.top_row) * this.lineHeight, this.spacing - this.padding, this.lineHeight);
        }

        /// <summary>
        /// The cursor covers the selected item's box; none shows for a negative index.
        /// </summary>
        public override void update_cursor() {
            if (this.index < 0) {
                this.cursor_rect.empty();
                return;
            }
            // A row off the page scrolls the list to it.
            if (this.index / this.column_max < this.top_row)
                this.top_row = this.index / this.column_max;
            if (this.index / this.column_max > this.bottom_row)
                this.bottom_row = this.index / this.column_max;
            Rectangle rect = this.item_rect_for_text(this.index);
            this.cursor_rect.x = rect.X;
            this.cursor_rect.y = rect.Y;
            this.cursor_rect.width = rect.Width;
            this.cursor_rect.height = rect.Height;
        }

        public void draw_item(int index, int opacity, Color color) {
            this.draw_item(index, opacity, color, true);
        }

        /// <summary>
        /// An item in the colour at the opacity; a disabled one is centred.
        /// </summary>
        public void draw_item(int index, int opacity, Color color, bool enabled) {
            Rectangle rect = this.item_rect_for_text(index);
            this.draw_text(rect.X, rect.Y, rect.Width, rect.Height, this.commands[index], color * (opacity / 255f), enabled ? RGSS_VAChar.Left : RGSS_VAChar.Center);
        }

        private void init(string[] list, int width) {
            this.create_contents(width);
			this.commands = list;
            this.enabledChoices = new bool[list.Length];
        }

        public override void Update() {
            base.Update();
            if (this.active && this.current_Item > -1 && this.commands[this.current_Item] != null) {
                if (Input.trigger(RGSS_Keys.B)) {
                    Audio.se_play("Cancel");
                    // A cancel gives -(1 + item_max + item) and a decision gives -(1 + item), both
                    // negative so callers can decode them.
                    this.index = -(1 + this.item_max + this.current_Item);
                }
                if (Input.trigger(RGSS_Keys.C) && this.enabledChoices[this.current_Item] ) {
                    Audio.se_play("Decision");
                    // Both keys are checked independently, so in one frame the decision overwrites
                    // the cancel.
                    this.index = -(1 + this.current_Item);
                }
            }
        }
		#region dray & requests forwarding from ex_stage: seek
		public virtual void draw_item(int index, bool enabled) {
			Rectangle rect = this.item_rect_for_text(index);
			this.draw_text(rect.X, rect.Y, rect.Width, rect.Height, this.commands[index], this.item_color(index), enabled ? RGSS_VAChar.Left : RGSS_VAChar.Center);
		}

		public override void Draw() {
			base.Draw();
			this.draw_suggestion_arrow(padding + 184 + 2 - this.viewport.x);
			for (int i = 0; i < this.indexLength; ++i) {
				// Commands and enabled flags are both indexed from start, the first item shown.
				this.draw_item(i+this.start, this.enabledChoices[i + this.start]);
			}
		}

		/// <summary>
		/// The arrow at x suggestedPos of the suggested item's row, when an item is suggested.
		/// </summary>
		private void draw_suggestion_arrow(int suggestedPos) {
			if (this.suggested_item < 0)
				return;
			Rectangle rect = this.item_rect_for_text(this.suggested_item);
			this.contents.blt(suggestedPos, rect.Y, this.arrow, this.arrow.Bounds, this.layer_icons, Globals.tone_neutral);
		}
        #endregion dray & requests forwarding from ex_stage: seek
        public override void Dispose() {
            base.Dispose();
        }
        internal void setup(string[] choices) {
            suggested_item = -1;
            this.padding = force_resize ? 14 : 0;
            this.commands = choices;
            // The enabled flags are reset to all false, so every command starts disabled until its
            // flag is set.
            this.enabledChoices = new bool[choices.Length];
        }
    }
}

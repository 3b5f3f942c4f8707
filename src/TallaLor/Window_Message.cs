using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RPG;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
namespace TallaLor
{
    /// <summary>
    /// Message window to display dialogues.
    /// </summary>
    internal class Window_Message : Window_Selectable
    {
        #region ClassFields
        // Number of lines
        private static int MAX_LINE;
        /// <summary>
        /// Static: one dim texture is shared by every message window, so disposing it in one
        /// instance affects all.
        /// </summary>
        public static Texture2D dimBackground;
        #endregion
        #region InstanceFields
        private Window_TranslationSupport translation_window;
        // Text
        protected string text;
        // Processing line number
        private int line_count;
        // Wait counter
        public int wait_count;
        // Background
        private int background;
        // Window display position
        private int position;
        // Display immediately
        private bool show_fast;
        // Display line immediately
        private bool line_show_fast;
        // Pause skip
        private bool pause_skip;
        private Window_Gold gold_window;
        private Regex getChar;
        private bool nextLine;
        public bool touchable;
        /// <summary>
        /// Touch state per choice; recreated on every new page and null when touch input is off.
        /// </summary>
        private Dictionary<int, int> touches_indexes;
        public bool confirmed_via_touch;
        public bool big_choices;
        #endregion

        #region Constructors

        public Window_Message()
        {
            initialize(false);
        }
        public Window_Message(bool small)
        {
            initialize(small);
        }
        #endregion

        #region initialize
        // Initialize
        public void initialize(bool small)
        {
            base.initialize(new Rectangle(0, 0, 480, 140));
            // Matches the escape token at the start of the text, a backslash and one character or
            // one of the word codes; update_message uses it to size escape tokens.
            this.getChar = new Regex(@"^\\(shake|time|.)", RegexOptions.Compiled | RegexOptions.Singleline);
            this.opacity = 255;
            dimBackground = null;
            this.active = false;
            this.visible = false;
            this.text = "";
            this.line_count = 0;
            this.wait_count = 0;
            this.background = 0;
            this.position = 2;
            this.show_fast = false;
            this.line_show_fast = false;
            // Pause skipping follows the touch main menu on touch devices and is always off otherwise.
            this.pause_skip = Player.touch_active ? Globals.Input.touchMainMenu : false;
            this.gold_window = null;
            // Touch choices are enabled only when the screen is not exactly 480x320.
            this.touchable = Player.touch_active ? Globals.Graphics.width != 480 || Globals.Graphics.height != 320 : false;
            this.touches_indexes = Player.touch_active ? new Dictionary<int, int>(4, EqualityComparer<int>.Default) : null;
            this.confirmed_via_touch = false;
            this.big_choices = small;
            this.help_window = null;
            this.translation_window = null;
        }
        #endregion

        #region dispose
        // Dispose
        public override void Dispose()
        {
            // Base disposal runs first; the owned child windows and the shared dim texture are
            // released after.
            base.Dispose();
            if (gold_window != null)
            {
                gold_window.Dispose();
                gold_window = null;
            }
            if (dimBackground != null)
            {
                dimBackground.Dispose();
                dimBackground = null;
            }
            if (translation_window != null)
            {
                translation_window.Dispose();
                translation_window = null;
            }
        }
        #endregion

        #region update
        // Update frame
        public override void Update()
        {
            base.Update();
            // A message waiting in Globals.game_message is taken up once the window is free, or
            // at once when it was set in place of the one showing.
            if (Globals.game_message.busy && (!visible || taken_serial != Globals.game_message.serial))
                start_game_message();
            if (visible)
            {
                // line_count is raised each frame until it reaches MAX_LINE, which keeps @continue
                // true while lines remain.
                if (line_count < MAX_LINE)
                {
                    line_count += 1;
                }
                update_back_sprite();
                update_gold_window();
                update_show_fast();
                if (active)
                    update_message();
                if (@continue)
                    this.input_pause();
                // A picture blitted into the contents is dropped once the player cancels, opens
                // the menu or presses X during a pause.
                if (@continue && contents.blt_picture != null &&
                    (Input.repeat(RGSS_Keys.B) || Input.repeat(RGSS_Keys.B) || Input.repeat(RGSS_Keys.X)))
                {
                    contents.blt_picture.Dispose();
                    contents.blt_picture = null;
                }
                update_translation();
            }
            else
                update_translation();
        }
        #endregion
        #region update_translation
        private void update_translation()
        {
            // Created lazily the first time the message shows without touch, then kept in sync
            // with this window.
            if ((visible && !touch_available) || (translation_window != null && translation_window.visible))
            {
                if (translation_window == null)
                    (translation_window = new Window_TranslationSupport()).Text = StringData.translations[requireTranslationID()].author + " per la Traduzione";
                // Hides the credit window once the message window itself has been hidden.
                if (translation_window.visible && !visible)
                    translation_window.visible = false;
                else
                {
                    translation_window.position = this.position;
                    translation_window.opacity = this.opacity;
                    translation_window.disabled = true;
                    translation_window.Update();
                }
            }
        }
        #endregion
        #region create_gold_window
        public void create_gold_window()
        {
            gold_window = new Window_Gold();
            gold_window.x = 320;
            // Gold window goes to the top when the message is lower on screen, otherwise to the
            // bottom at 320-32.
            gold_window.y = this.y > 0 ? 0 : 320 - 32;
            gold_window.opacity = 255;
        }
        #endregion

        #region create_number_input_window
        // Create number input window
        public void create_number_input_window()
        {
            // The previous number window is discarded only when its container is still valid.
            if (numberSpriteWindow?.containerWindow?.isValid == true)
                numberSpriteWindow.containerWindow.discard(100);
            // Placed at 128 when the message is lower, or at 400-128 otherwise.
            numberSpriteWindow = new NumberSpriteWindow(y > 0 ? 128 : 400 - 128);
            numberSpriteWindow.opacity = 200;
        }
        #endregion

        #region create_back_sprite
        // Create background sprite
        public void create_back_sprite()
        {
            // Background 2 is transparent and needs no dim texture; every other value builds or
            // reuses one.
            switch (background)
            {
                // Transparent
                case 2:
                    dimBackground?.Dispose();
                    dimBackground = null;
                    break;
                // Dim
                default:
                    // Rebuilt only when missing or when the viewport width changed since it was
                    // made.
                    if(dimBackground == null || dimBackground.Width != Globals.Graphics.vw)
                    {
                        dimBackground?.Dispose();
                        dimBackground = null;
                        dimBackground = new Texture2D(Globals.Graphics.spriteBatch.GraphicsDevice, Globals.Graphics.vw, Globals.Graphics.height);
                        Texture2D img = null;

                        FormulaManager.Area area = unifiedDimension;
                        int height = Globals.Graphics.height;
                        EventScene event_scene = Globals.game_map.setBackdropArgs();
                        if (event_scene is EventScene_CustomMapBackdrop)
                        {
                            EventScene_CustomMapBackdrop custom_backdrop = (EventScene_CustomMapBackdrop)event_scene;
                            img = TextureLoader.LoadTexture_UI(custom_backdrop.asset_name).Texture;
                            if (custom_backdrop.repeat)
                            {
                                area.width = Globals.Graphics.vw;
                                area.nParallaxX = custom_backdrop.scroll_mod;
                                area.usesScrollRateX = true;
                            }
                            // The backdrop image holds 4 stacked bands when repeating, else 3; one
                            // band is the strip height.
                            area.height = height = img.Height / (custom_backdrop.repeat ? 4 : 3);
                        }

                        if (img != null)
                        {
                            // Copies the backdrop in strips of at most the screen height; the loop
                            // stops when height reaches 0.
                            for (int i = 0; i < Globals.Graphics.vh && height > 0; i += height)
                            {
                                area.height = height = Math.Min(Globals.Graphics.height, Globals.Graphics.height - i);
                                dimBackground.SetData(img.save(0, 0, area, true), 0, img.Width * area.height);
                            }
                            // The source image is disposed once its pixels have been copied.
                            img.Dispose();
                        }
                    }
                    break;
            }
        }
        #endregion

        #region dispose_gold_window
        public void dispose_gold_window()
        {
            if (gold_window != null)
            {
                gold_window.Dispose();
                gold_window = null;
            }
        }
        #endregion

        #region dispose_number_input_window
        // Dispose of number input window
        public void dispose_number_input_window()
        {
            if (_numberInput != null)
            {
                _numberInput.Dispose();
                _numberInput = null;
            }
        }
        #endregion

        #region dispose_back_sprite
        // Dispose of background sprite
        public void dispose_back_sprite()
        {
            if (dimBackground != null)
            {
                dimBackground.Dispose();
                dimBackground = null;
            }
        }
        #endregion

        #region update_gold_window
        // Gold window update
        public void update_gold_window()
        {
            if (gold_window != null)
            {
                // Position 0 is top (y=0), 1 middle (y=160), anything else bottom (y=288).
                switch (this.position)
                {
                    case 0:
                        gold_window.y = 0;
                        break;
                    case 1:
                        gold_window.y = 160;
                        break;
                    default:
                        gold_window.y = 320 - 32;
                        break;
                }
                gold_window.Update();
            }
        }
        #endregion

        #region update_number_input_window
        // Number input window update
        public void update_number_input_window()
        {
            if (numberSpriteWindow != null)
            {
                // Same three positions as the gold window but with a 50 px inset: y=50, 160 or
                // 270.
                switch (this.position)
                {
                    case 0:
                        numberSpriteWindow.y = 50;
                        break;
                    case 1:
                        numberSpriteWindow.y = 160;
                        break;
                    default:
                        numberSpriteWindow.y = 320 - 50;
                        break;
                }
                numberSpriteWindow.Update();
            }
        }
        #endregion

        #region update_back_sprite
        public void update_back_sprite()
        {
            // Keeps the dim texture in step with the background (made again when the screen
            // width changed).
            create_back_sprite();
        }
        #endregion

        #region update_show_fast
        public void update_show_fast()
        {
            // Fast display is checked while the window is active or while the current line is
            // forced fast.
            if (active || this.line_show_fast)
            {

                TouchState trigger;
                if (touch_available && ((trigger = Input.triggerState) != TouchState.None))
                {
                    switch (trigger)
                    {
                        // Skip when touch trigger while waiting for message
                        case TouchState.ControlLeftTouch:
                            // Left and right control touches only consume the input; only a middle
                            // touch turns on fast display.
                            Input.Update();
                            break;
                        case TouchState.ControlMiddleTouch:
                            this.show_fast = true;
                            break;
                        case TouchState.ControlRightTouch:
                            Input.Update();
                            break;
                    }
                }
                else if (Input.trigger(RGSS_Keys.B))
                {
                    // Cancel speeds up the text unless pause skipping is set.
                    if (!pause_skip)
                        this.show_fast = true;
                }
            }
            if (this.line_show_fast)
            {
                this.show_fast = true;
            }
        }
        #endregion

        #region ContinueBool
        // Continue flag
        public bool @continue
        {
            get
            {
                // True while waiting for input or while more lines can still be shown.
                return ((this.pause) || (this.line_count < MAX_LINE));
            }
        }
        #endregion

        #region start_message
        public void start_message()
        {
            setSizeCompleteText(getText());
            unifiedDimension = Globals.game_map.parallaxArguments();
            switch (background)
            {
                case 2:     // Transparent
                    unifiedDimension.nEffectType = 0;
                    change_color(null);
                    break;
                default:    // Dim
                    change_color(new Color(128, 128, 128));
                    break;
            }
            // On touch devices, a tap in the area opposite the window counts as a touch
            // confirmation.
            if (Player.touch_active && (position == 0 ? Player.game_screen.Y >= 48 : Player.game_screen.Y <= 320 - 192))
                confirmed_via_touch = true;
            else
            {
                confirmed_via_touch = false;
                switch (Globals.game_map.boostAccountantMachine)
                {
                    case 0:
                        Globals.game_map.unboostAccountantMachine = 1;
                        break;
                    case 1:
                        // Stops raising the counter once it passes 3; otherwise it grows by 2 per
                        // message.
                        if (Globals.game_map.unboostAccountantMachine > 3)
                            return;
                        else
                            Globals.game_map.unboostAccountantMachine += 2;
                        break;
                }
            }
        }
        #endregion

        #region new_page
        // New page
        public void new_page()
        {
            this.contents.clear();
            this.pieces.Clear();
            this.pen_x = 0;
            this.pen_line = 0;
            // -1 means no choice is highlighted on a fresh page.
            this.index = -1;
            this.windowskin = Player.windowskin;
            this.line_count = 0;
            // A page holds 3 lines until a "\v" in its text lowers it to 1.
            MAX_LINE = 3;
            this.line_show_fast = false;
            this.pause_skip = Player.touch_active ? Globals.Input.touchMainMenu : false;
            // Touch tracking is recreated per page so old choice hits do not carry over.
            this.touches_indexes = Player.touch_active ? new Dictionary<int, int>(4, EqualityComparer<int>.Default) : null;
            this.confirmed_via_touch = false;
        }
        #endregion

        #region new_line
        // New line
        public void new_line()
        {
            // Reaching the line limit pauses; the last allowed line also pauses right after it is
            // counted. A message closed by code (the prompt of a text input) shows all its lines.
            bool waits = Globals.game_message.close_mode != Messages_Manager.CloseMode.CodeClose;
            if (line_count >= MAX_LINE && waits)
            {
                this.pause = true;
            }
            if (line_count < MAX_LINE)
            {
                if (line_count == MAX_LINE - 1 && waits)
                {
                    this.pause = true;
                }
                line_count += 1;
            }
            this.nextLine = true;
            this.next_pen_line();
            // A 4-frame wait after each line break; nextLine ends the character loop for this
            // frame.
            this.wait_count = 4;
        }
        #endregion
        #region reset_window
        // Reset window
        public void reset_window()
        {
            // If the game message isn't blocked switch to the other position
            if ((lastWait == -1 && position < 2) ||
                (showMessageBlocking != Player.messageBlockedPositions.Count && position >= 2))
                position = 2 - position;
            this.back_opacity = 192;
            // big_choices forces the full-screen layout whatever the position is.
            switch (this.big_choices ? -1 : this.position)
            {
                #region cases position
                // upper
                case 0:
                    // The old skin is disposed before loading the message skin to avoid leaking
                    // the texture.
                    if (this.windowskin != Player.windowskin && !this.windowskin.IsDisposed)
                        this.windowskin.Dispose();
                    this.windowskin = TextureLoader.LoadTexture_UI(@"Graphics/System/WindowMessage").Texture;
                    this.width = 480;
                    this.height = 140;
                    this.x = 0;
                    this.y = 8;
                    break;
                // middle
                case 1:
                    if (this.windowskin != Player.windowskin && !this.windowskin.IsDisposed)
                        this.windowskin.Dispose();
                    this.windowskin = TextureLoader.LoadTexture_UI(@"Graphics/System/WindowMessage").Texture;
                    this.width = 480;
                    this.height = 140;
                    this.x = 0;
                    this.y = 88;
                    break;
                // lower: a box along the bottom of the screen, over the map
                case 2:
                    this.windowskin = Player.windowskin;
                    this.width = Globals.Graphics.width;
                    this.height = 140;
                    this.x = 0;
                    this.y = Globals.Graphics.height - this.height - 8;
                    break;
                default:
                    this.windowskin = Player.windowskin;
                    // Full-screen layout is 640x480 offset by -80 so the visible 480x320 area is
                    // covered with margin.
                    this.width = 640;
                    this.height = 480;
                    this.x = -80;
                    this.y = -80;
                    // Any other position is forced to 2 with a transparent back.
                    if (position != 2)
                    {
                        this.back_opacity = 0;
                        this.position = 2;
                    }
                    if (line_count >= MAX_LINE && !line_show_fast)
                        this.y += 2;
                    break;
                #endregion
            }
            // Contents bitmap is the window minus a 20 px side border and 16 px top and bottom.
            this.contents = new Bitmap(this.width - 40, this.height - 32);
            this.showMessageBlocking = Player.messageBlockedPositions.Count;
            this.visible = true;
            this.line_count = 0;
            this.line_show_fast = false;
        }
        void reset_window_small_over()
        {
            this.big_choices = false;
            this.reset_window();
        }
        #endregion

        #region update_message
        // Message update
        public void update_message()
        {
            if (active)
            {
                if (!this.pause)
                {
                    // Process one character and branch due to control
                    // characters until they are exhausted.
                    if (this.wait_count > 0)
                    {
                        this.wait_count -= 1;
                    }
                    // A line break or wait is over once its wait has run out.
                    else
                        this.nextLine = false;
                    // Consumes characters until a line break or wait sets nextLine, a letter sets
                    // a wait (unless shown fast) or the text runs out.
                    while (!(this.nextLine) && (this.wait_count == 0 || this.show_fast))
                    {
                        // Get next text character
                        if (RPG.Actor.lut_but_50 != null && RPG.Actor.lut_but_50.Length == 0)
                            RPG.Actor.lut_but_50 = null;
                        if (this.text.Length == 0)
                        {
                            break;
                        }
                        string token;
                        // Plain characters and an escaped backslash take one character; other
                        // escapes take the regex match length.
                        int length = !this.text.StartsWith("\\") || this.text[1] == '\\' ? 1 : getChar.Match(this.text).Length;
                        // When only the token remains, the whole rest is taken at once.
                        if (this.text.Length <= length)
                        {
                            token = this.text;
                            this.text = "";
                        }
                        else
                        {
                            token = this.text.Substring(0, length);
                            this.text = this.text.Substring(length);
                        }
                        // Branch with regard to control characters
                        switch (token)
                        {
                            // Switches to one line per page and pauses at once.
                            case @"\v": // Lines
                                this.line_count = 0;
                                MAX_LINE = 1;
                                this.pause = true;
                                this.wait_count = 0;
                                break;
                            case @"\n": // \n
                            case "\n":  // LF
                                this.new_line();
                                break;
                            case @"\s": // Short time waiting
                                this.nextLine = true;
                                // A 20-frame wait before the next character.
                                this.wait_count = 20;
                                break;
                            case @"\shake": // Horizontal vibration
                                Globals.game_set.screen.start_shake(4, 2, 2);
                                this.wait_count = 2;
                                break;
                            case @"\time": // Display playtime
                                Globals.Graphics.Update();
                                this.nextLine = true;
                                draw_playtime(contents.text_draw_x, contents.text_draw_y, this.contents.width - 8 - 80, 2);
                                break;
                            case "\a": // Character
                                EDFont.NCcharacterEffect = true;
                                break;
                            case @"\|": // Waiting for key input
                                this.show_fast = false;
                                this.pause = true;
                                break;
                            // Like "\|" but also asks for the window to be cleared once input
                            // arrives.
                            case @"\!":  // Waiting for key input WITH clear wind option afterwards
                                this.show_fast = false;
                                this.wait_count = 0;
                                this.pause = true;
                                Actor.clearWindow = true;
                                break;
                            case "\u0006": // Display one character at a time
                                line_show_fast = this.nextLine = true;
                                break;
                            case "\u0005":     // RESET
                                line_show_fast = false;
                                break;
                            default: // Normal character
                                // Draw a character
                                Actor.this_window = this;
                                // The first two normal characters after a tab marker set the
                                // dialogue speaker fields at y=8 and y=28 instead of drawing.
                                if (Player.dial_1_c == '\t')
                                {
                                    Player.dial_1_c = token[0];
                                    contents.draw_text_y = 8;
                                }
                                else if (Player.dial_1_n == '\t')
                                {
                                    Player.dial_1_n = token[0];
                                    contents.draw_text_y = 28;
                                }
                                else
                                    this.draw_text(token);
                                // If wait time is not 0
                                this.wait_count = Globals.Input.turbo ? 0 : Actor.text_speed;
                                break;
                        }
                    }
                    // If at end of text
                    if (this.text.Length == 0 && line_count >= MAX_LINE - 1)
                    {
                        finish_message();
                    }
                }
                else
                {
                    // If clear wait flag is set
                    if (Actor.clearWindow)
                    {
                        Actor.clearWindow = false;
                        this.input_pause();
                    }
                }
            }
        }
        #endregion

        #region finish_message
        // Message finish
        public void finish_message()
        {
            // Return halting flag and message proc state to 0
            this.message_waiting = false;
            Globals.game_map.message_waiting = 0;
            Globals.game_map.message_window_showing = false;
            dispose_gold_window();
            dispose_number_input_window();
            dispose_back_sprite();
            // Cleared again even though dispose_back_sprite already set it to null.
            Window_Message.dimBackground = null;
            wait_for_close();
        }
        #endregion

        #region start_choice
        // Start selection
        public void start_choice()
        {
            this.active = true;
            this.visible = true;
            // Top and middle layouts get an opaque back, the bottom one 192.
            this.back_opacity = position != 2 ? (byte)255 : (byte)192;
            big_choices = false;
            this.index = -1;
        }
        #endregion

        #region start_number_input
        // Start number input
        public void start_number_input()
        {
            this.pause = false;
            // Disposing before creating keeps at most one number input open.
            dispose_number_input_window();
            create_number_input_window();
            update_number_input_window();
        }
        #endregion

        #region update_cursor
        // Cursor update
        public sealed override void update_cursor()
        {
            // While a number window is open the message cursor is hidden.
            if (numberSpriteWindow == null)
                base.update_cursor();
            else
            {
                cursor_rect.empty();
            }
        }
        #endregion

        #region input_pause
        // Pause input
        public void input_pause()
        {
            // Skipping modes drop the pause without waiting for input.
            if (Actor.isSkipping || Globals.Input.turbo)
                this.pause = false;
            else if (Player.touch_active && (confirmed_via_touch = touch_available))
            {
                if (TouchState.ControlTouchTrigger != Input.triggerState)
                {
                    var settings = SystemConfig.AdvancedTouchMode;
                    // Input inside the configured message-end area leaves the pause in place.
                    if (settings.HasMessageEndBounding && settings.MessageEnd.Equals(new Vector4(game_screen.X, game_screen.Y,
                        this.width, this.height)))
                        return;
                    touchedResponseAt(-480, -320);
                }
            }
            else if (Input.trigger(RGSS_Keys.C, 300) || Input.trigger(RGSS_Keys.B))
            {
                // Back on a question answers its last choice (No).
                if (this.choosing && Input.trigger(RGSS_Keys.B))
                    this.index = this.item_max - 1;
                touchedResponse();
            }
        }

        public void closeMessageEvt()
        {
            Audio.onCancelEvent();
            pause = show_fast = false;
        }
        public void UpdateTouchScreen_Choice()
        {
            // Without choice rectangles there is nothing to hit-test.
            if (choice_element_rect == null)
                return;
            int choiceID = -1;
            touchedResponseAt();
            if (confirmed_via_touch && Input.triggerState != TouchState.None)
            {
                const int LeftEntryWidth = (int)TouchConfigureLevel.BoundingWidth;
                // The tracked choice is the mode-shift index while a key repeats, else the last
                // index.
                int ignoreTouchesAwayFrom = repeatingKey ? last_ignore_mode_shift : last_index;
                this.touches_indexes[choiceID = ignoreTouchesAwayFrom] = 10;
                TouchState state = Input.triggerState;
                switch (state)
                {
                    case TouchState.ControlLeftTouch:
                        choiceID -= getColumn(ignoreTouchesAwayFrom);
                        markSelectedTouchForPosition(-LeftEntryWidth, 0);
                        break;
                    case TouchState.ControlMiddleTouch:
                        markSelectedTouchForPosition();
                        break;
                    case TouchState.ControlRightTouch:
                        // With a single choice, a right touch acts like a left touch and plays the
                        // cancel sound.
                        if (item_max == 1)
                        {
                            Audio.onCancelEvent();
                            choiceID -= getColumn(ignoreTouchesAwayFrom);
                            markSelectedTouchForPosition(-LeftEntryWidth, 0);
                        }
                        else
                        {
                            // Moves to the matching column of the next row.
                            choiceID += column_max - getColumn(ignoreTouchesAwayFrom);
                            markSelectedTouchForPosition(LeftEntryWidth, 0);
                        }
                        break;
                }
            }
            // Only a changed choice is acted on; the value is then saved as both last indexes.
            if (choiceID != last_ignore_mode_shift)
            {
                if ((show_fast = (choice_element_rect != null)) &&
                    (pause = (confirmed_via_touch && (this.index == -1 || this.item_max == 1))))
                {
                    // Saved first, so the touch update that input_choice runs does not act on it again.
                    last_ignore_mode_shift = choiceID;
                    input_choice();
                }
                else
                    last_index = last_ignore_mode_shift = choiceID;
            }
        }

        // Select (by key input)
        // Obtain result if not key input
        public void input_choice()
        {
            this.show_fast = false;
            EDFont.NCcharacterEffect = false;
            if (Player.touch_active)
                if (confirmed_via_touch)
                    UpdateTouchScreen_Choice();
                else
                {
                    Player.popContext(last_context);
                    last_context = null;
                }
            // Only an index within 0..item_max-1 is remembered.
            if (this.index >= 0 && this.index < item_max)
                last_index = last_ignore_mode_shift = this.index;
        }
        #endregion

        #region page_row_max
        // Constant
        public sealed override int page_row_max
        {
            get
            {
                // Two rows for single-column choices, four when there are several columns.
                return column_max > 1 ? 4 : 2;
            }
        }
        #endregion

        #region draw
        // Draw in frame
        public override void Draw()
        {
            // The dim background lies behind the window, over the screen's width.
            if (dimBackground != null && !dimBackground.IsDisposed)
                Globals.Graphics.spriteBatch.Draw(dimBackground, new Rectangle(0, this.y, Globals.Graphics.vw, this.height), null, Color.White, 0, Vector2.Zero, SpriteEffects.None, this.layer_gradient);
            // The message's own skin stands in for the shared one while the window is drawn.
            Texture2D shared = Window.windowskin;
            if (this.windowskin != null && !this.windowskin.IsDisposed)
                Window.windowskin = this.windowskin;
            base.Draw();
            Window.windowskin = shared;
            this.contents.clear();
            this.drawn_lines = this.line_count;
            this.draw_text_partial(this.text);
        }
        #endregion
        #region message state
        /// <summary>
        /// The message's own skin, drawn in place of the shared one; Player.windowskin is the
        /// shared one and is never disposed here.
        /// </summary>
        private new Texture2D windowskin;
        /// <summary>
        /// The number input window, also under the name dispose_number_input_window uses.
        /// </summary>
        internal NumberSpriteWindow numberSpriteWindow;
        internal NumberSpriteWindow _numberInput
        {
            get { return numberSpriteWindow; }
            set { numberSpriteWindow = value; }
        }
        /// <summary>
        /// The map's parallax area the dim background is cut from.
        /// </summary>
        private FormulaManager.Area unifiedDimension;
        /// <summary>
        /// True from the start of a message until its text has all been shown.
        /// </summary>
        public bool message_waiting;
        /// <summary>
        /// Pause seconds of the message taken up last; -1 before the first.
        /// </summary>
        private int lastWait = -1;
        /// <summary>
        /// How many message positions were blocked when the window was last placed.
        /// </summary>
        private int showMessageBlocking;
        /// <summary>
        /// Where each choice is in the contents; null while no choices are offered.
        /// </summary>
        private Rectangle[] choice_element_rect;
        /// <summary>
        /// True while a direction key is held down past its first press.
        /// </summary>
        private bool repeatingKey;
        private int last_index = -1;
        private int last_ignore_mode_shift = -1;
        private object last_context;
        /// <summary>
        /// Lines of the page drawn, as counted when drawing.
        /// </summary>
        private int drawn_lines;
        /// <summary>
        /// True while the choices of the message are offered.
        /// </summary>
        private bool choosing;
        /// <summary>
        /// Frames left before an auto-closing message closes; -1 while not counting.
        /// </summary>
        private int close_timer = -1;
        /// <summary>
        /// What the page shows so far: each letter, code output or choice with its place.
        /// </summary>
        private readonly List<MessagePiece> pieces = new List<MessagePiece>();
        private int pen_x;
        private int pen_line;
        /// <summary>
        /// How many lines of Globals.game_message the window took up; lines added after them
        /// are left for the next message.
        /// </summary>
        private int taken_lines;
        private int taken_serial;

        private sealed class MessagePiece
        {
            public int x, y, width, align;
            public string text;
            public Color color;
        }

        /// <summary>
        /// The id of the translation the texts are shown in.
        /// </summary>
        private int requireTranslationID()
        {
            return StringData.translation_id(StringData.cur_lang);
        }

        private Rectangle game_screen
        {
            get { return Player.game_screen; }
        }

        /// <summary>
        /// Touch answers the message only on a touch screen and off the plain 480x320 one.
        /// </summary>
        private bool touch_available
        {
            get { return Player.touch_active && touchable; }
        }

        /// <summary>
        /// Takes up the message waiting in Globals.game_message: its place, background and text.
        /// </summary>
        private void start_game_message()
        {
            Game_Message message = Globals.game_message;
            this.taken_lines = message.texts.Count;
            this.taken_serial = message.serial;
            this.background = message.background;
            this.position = message.position;
            this.lastWait = message.pause_seconds;
            this.choosing = false;
            this.close_timer = -1;
            this.pause = false;
            this.show_fast = false;
            this.wait_count = 0;
            this.nextLine = false;
            if (this.windowskin == null)
                this.windowskin = Player.windowskin;
            new_page();
            reset_window();
            start_message();
            create_back_sprite();
            this.message_waiting = true;
            Globals.game_map.message_waiting = 1;
            Globals.game_map.message_window_showing = true;
            this.active = true;
        }

        /// <summary>
        /// The text of the message, its lines joined by line feeds, with its value codes replaced.
        /// </summary>
        private string getText()
        {
            return replace_text(string.Join("\n", Globals.game_message.texts));
        }

        /// <summary>
        /// The text with its value codes replaced: \V[n] by variable n, \N[n] by the name of
        /// actor n.
        /// </summary>
        internal string replace_text(string source)
        {
            string result = Regex.Replace(source, @"\\V\[(\d+)\]", m => Globals.game_variables[int.Parse(m.Groups[1].Value)].ToString());
            return Regex.Replace(result, @"\\N\[(\d+)\]", m =>
            {
                Game_Actor actor = Globals.game_actors[int.Parse(m.Groups[1].Value)];
                return actor != null ? actor.name : "";
            });
        }

        /// <summary>
        /// Takes the whole text the page shows; update_message draws it a letter or code at a time.
        /// </summary>
        private void setSizeCompleteText(string complete)
        {
            this.text = complete;
            this.pieces.Clear();
            this.pen_x = 0;
            this.pen_line = 0;
        }

        /// <summary>
        /// The colour the next letters are drawn in; null for the normal colour.
        /// </summary>
        private void change_color(Color? color)
        {
            this.fontColor = color ?? this.normal_color;
        }

        /// <summary>
        /// Draws one letter (or a run of them) at the pen and moves the pen past it; a character
        /// effect draws it in the system colour.
        /// </summary>
        private void draw_text(string letters)
        {
            int w = (int)this.contents.MeasureString(letters).X;
            this.pieces.Add(new MessagePiece { x = pen_x, y = pen_line * WLH, width = w + 1, align = RGSS_VAChar.Left, text = letters, color = EDFont.NCcharacterEffect ? this.system_color : this.fontColor });
            this.pen_x += w;
            this.contents.text_draw_x = this.pen_x;
            this.contents.text_draw_y = this.pen_line * WLH;
        }

        /// <summary>
        /// The pen goes to the start of the next line.
        /// </summary>
        private void next_pen_line()
        {
            this.pen_x = 0;
            this.pen_line += 1;
            this.contents.text_draw_x = 0;
            this.contents.text_draw_y = this.pen_line * WLH;
        }

        /// <summary>
        /// The time played so far, as h:mm:ss, in the box at (x, y).
        /// </summary>
        private void draw_playtime(int x, int y, int width, int align)
        {
            TimeSpan played = DateTime.Now - Globals.campaign_start_time;
            string time = string.Format("{0}:{1:00}:{2:00}", (int)played.TotalHours, played.Minutes, played.Seconds);
            this.pieces.Add(new MessagePiece { x = x, y = y, width = width, align = align, text = time, color = this.fontColor });
        }

        /// <summary>
        /// Draws what the page shows so far, up to line drawn_lines, and the pause arrow while the rest
        /// of the text waits for the player.
        /// </summary>
        private void draw_text_partial(string rest)
        {
            foreach (MessagePiece piece in this.pieces)
                if (piece.y / WLH <= Math.Max(this.drawn_lines, this.pen_line))
                    this.contents.draw_text(piece.x, piece.y, piece.width, WLH, piece.text, piece.align, piece.color);
            this.contents.text_draw_x = this.pen_x;
            this.contents.text_draw_y = this.pen_line * WLH;
            if (this.pause && !this.choosing && rest.Length > 0)
                draw_continuation_arrow(255);
        }

        /// <summary>
        /// The column of a choice.
        /// </summary>
        private int getColumn(int index)
        {
            return column_max > 0 ? index % column_max : 0;
        }

        /// <summary>
        /// Where the touch is now, or null without one.
        /// </summary>
        private Vector2? touch_position
        {
            get
            {
                var touches = Microsoft.Xna.Framework.Input.Touch.TouchPanel.GetState();
                if (touches.Count == 0)
                    return null;
                return touches[0].Position;
            }
        }

        /// <summary>
        /// Selects the choice under the touch.
        /// </summary>
        private void markSelectedTouchForPosition()
        {
            markSelectedTouchForPosition(0, 0);
        }

        /// <summary>
        /// Selects the choice under the touch moved by (dx, dy).
        /// </summary>
        private void markSelectedTouchForPosition(int dx, int dy)
        {
            Vector2? at = touch_position;
            if (at == null || choice_element_rect == null)
                return;
            Point p = new Point((int)at.Value.X + dx - this.x - this.contents_x, (int)at.Value.Y + dy - this.y - this.contents_y);
            for (int i = 0; i < choice_element_rect.Length; i++)
                if (choice_element_rect[i].Contains(p))
                {
                    this.index = i;
                    if (touches_indexes != null)
                        touches_indexes[i] = 10;
                }
        }

        /// <summary>
        /// Answers the message for a touch that began this frame.
        /// </summary>
        private void touchedResponseAt()
        {
            touchedResponseAt(0, 0);
        }

        /// <summary>
        /// Answers the message for a touch that began this frame, at its place moved by (dx, dy).
        /// </summary>
        private void touchedResponseAt(int dx, int dy)
        {
            if (Input.triggerState == TouchState.None || touch_position == null)
                return;
            markSelectedTouchForPosition(dx, dy);
            touchedResponse();
        }

        /// <summary>
        /// The player's answer to a pause: the text goes on (on a new page once this one is
        /// full); at its end the choices are offered, and an answered choice or a message without
        /// choices closes the window.
        /// </summary>
        private void touchedResponse()
        {
            if (this.choosing)
            {
                if (this.index >= 0)
                    close_message();
                return;
            }
            if (this.text.Length > 0)
            {
                this.pause = false;
                if (this.pen_line >= MAX_LINE)
                {
                    this.pieces.Clear();
                    this.pen_x = 0;
                    this.pen_line = 0;
                    this.contents.clear();
                }
                return;
            }
            if (Globals.game_message.choices != null)
                offer_choices();
            else
                close_message();
        }

        /// <summary>
        /// At the end of the text: a message with choices or closed by the player waits for the
        /// answer; an auto-closing one closes pause_seconds later; one closed by code stays until
        /// its text is taken back.
        /// </summary>
        private void wait_for_close()
        {
            Game_Message message = Globals.game_message;
            if (!message.busy)
            {
                close_message();
                return;
            }
            if (message.choices != null || message.close_mode == Messages_Manager.CloseMode.UserClose)
            {
                this.pause = true;
                return;
            }
            if (message.close_mode == Messages_Manager.CloseMode.AutoClose)
            {
                if (this.close_timer < 0)
                    this.close_timer = message.pause_seconds * Globals.Graphics.frame_rate;
                if (this.close_timer-- == 0)
                    close_message();
            }
        }

        /// <summary>
        /// Shows the choices of the message on a page of their own, one per 32 px row.
        /// </summary>
        private void offer_choices()
        {
            string[] choices = Globals.game_message.choices;
            this.choosing = true;
            start_choice();
            this.pieces.Clear();
            this.contents.clear();
            this.item_max = choices.Length;
            this.column_max = 1;
            this.spacing = this.contents.width;
            this.choice_element_rect = new Rectangle[choices.Length];
            for (int i = 0; i < choices.Length; i++)
            {
                this.choice_element_rect[i] = new Rectangle(0, i * 32, this.contents.width, 32);
                this.pieces.Add(new MessagePiece { x = 8, y = i * 32, width = this.contents.width - 8, align = RGSS_VAChar.Left, text = choices[i], color = this.normal_color });
            }
            this.pen_line = choices.Length;
            if (!touch_available)
                this.index = 0;
            this.pause = true;
        }

        /// <summary>
        /// Closes the window and hands the message back: Globals.game_message is emptied (but
        /// for lines added since it was taken up), so the interpreter goes on, and the choice
        /// picked goes to the message's choice_proc.
        /// </summary>
        private void close_message()
        {
            Action<int> proc = Globals.game_message.choice_proc;
            int choice = this.choosing ? this.index : -1;
            this.choosing = false;
            this.choice_element_rect = null;
            this.close_timer = -1;
            this.pause = false;
            this.active = false;
            this.visible = false;
            // Set without the cursor sound of the index setter, as nothing is selected any more.
            this._index = -1;
            this.item_max = 0;
            this.pieces.Clear();
            this.message_waiting = false;
            Globals.game_map.message_waiting = 0;
            Globals.game_map.message_window_showing = false;
            List<string> texts = Globals.game_message.texts;
            List<string> later = texts.GetRange(Math.Min(taken_lines, texts.Count), Math.Max(0, texts.Count - taken_lines));
            Globals.game_message.terminateMessage();
            Globals.game_message.texts.AddRange(later);
            if (proc != null && choice >= 0)
                proc(choice);
        }
        #endregion
        #region static_constructor
        static Window_Message()
        {
            // Default page height of 3 lines; a "\v" command lowers it to 1 until the next
            // message's page.
            MAX_LINE = 3;
            dimBackground = null;
        }
        #endregion
    }
}

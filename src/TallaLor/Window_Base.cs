/*
 * Gives every game window a contents bitmap, a list of kept text, an open and close animation on
 * top of Window's, and shared helpers that draw actor stats, gauges, faces, icons, item names and
 * state changes. Most helpers draw at once into the contents through draw_text, fill_rect, blt or
 * put, after setting the contents layer. The list overload of draw_text_blt, draw_text_now and
 * set_xkas instead queue TextToDraw entries in textToDraw at screen positions, and DrawText draws
 * them each frame. Most colours take their alpha from cursorAlpha, which Window.Update drives from
 * a cosine wave, so text and faces blink with the cursor. initialize must set the window's size
 * before create_contents, because the bitmap is sized from the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TallaLor
{
    internal partial class Window_Base : Window
    {
        #region properties
        /// <summary>
        /// Text kept from frame to frame, in screen coordinates. create_contents replaces it,
        /// set_xkas and Dispose clear it, and DrawText draws only its TextToDraw entries.
        /// </summary>
        internal List<MessageItem> textToDraw;

        /// <summary>
        /// Line height in pixels, used as the row step and the text box height by the helpers
        /// below. It is static, so changing it affects every window.
        /// </summary>
        public static int WLH = 24;

        /// <summary>
        /// After open or close, at most one of these two flags is set, and Update moves openness 48
        /// a frame while it is.
        /// </summary>
        public bool opening;
        public bool closing;
        /// <summary>
        /// Offsets added to queued text positions, to faces drawn by (x, y) and to the right arrow.
        /// </summary>
        public int contents_x;
        public int contents_y;
        public static Color rpgBrown = new Color(33,29,18);
        /// <summary>
        /// A palette of 36 colours picked by number; draw_actor_class uses entry 0.
        /// </summary>
        public static Color[] _text_color = new Color[] {
            new Color(193, 193, 161), new Color(128, 202, 255), new Color(255, 182, 182), new Color(159, 201, 159),
            new Color(176, 121, 171), new Color(217, 217, 146), new Color(172, 125, 125), new Color(157, 157, 157),
            new Color(132, 152, 194), new Color(149, 120, 122), new Color(120, 127, 149), new Color(127, 161, 124),
            new Color(158, 141, 162), new Color(141, 145, 174), new Color(180, 180, 128), new Color(185, 185, 185),
            new Color(204, 77, 133), new Color(255, 198, 255), new Color(255, 175,   0), new Color(192, 151, 151),

            new Color(155, 136, 136), new Color(255, 246, 141), new Color(179, 213, 255), new Color(201, 255, 201),
            new Color(227, 110, 142), new Color(174, 232, 255), new Color( 48, 187,  48), new Color(226, 161, 212),
            new Color(255, 179, 179), new Color(221, 221, 221), new Color(205, 144, 143), new Color(162, 176, 234),
            new Color(255, 142,   6), new Color(107, 167, 180), new Color(172, 172, 152), new Color(255, 188, 147)
        };
        /// <summary>
        /// Eight colours indexed by parameter type. They start as default Color values until
        /// something assigns them.
        /// </summary>
        static internal Color[] statColor = new Color[8];
        /// <summary>
        /// Scratch field that holds the colour last picked by the HP, MP and parameter helpers.
        /// </summary>
        private Color IconColor;
        /// <summary>
        /// Shared by all windows. Window_BattleHelp.Draw sets it and clears it.
        /// </summary>
        public static Game_Battler current_Battler;
        protected bool isDrawingText;

        #endregion
        #region constructors

        /// <summary>
        /// A 64x64 window at the origin, which gives 32x32 contents.
        /// </summary>
        public Window_Base() : base() {
            this.initialize(new Rectangle(0, 0, 64, 64));
        }
        public Window_Base(Rectangle r) : base() {
            this.initialize(r);
        }
        public Window_Base(int x, int y, int width, int height) : this(new Rectangle(x, y, width, height)) {
        }
        #endregion

        /// <summary>
        /// base.initialize has to set the place and size first, because create_contents sizes the
        /// bitmap from width and height.
        /// </summary>
        public override void initialize(Rectangle r) {
            base.initialize(r);
            this.opening = false;
            this.closing = false;
            this.create_contents();
        }
        #region dispose
        /// <summary>
        /// Clearing the list means no queued text is drawn for this window after disposal.
        /// </summary>
        public override void Dispose() {
            if(textToDraw!=null)textToDraw.Clear();
            base.Dispose();
        }
        #endregion
        public void create_contents() {
            // The window is taken off the screen stack while its text list is replaced, then put
            // back, so the stack never holds it with a stale list.
            bool mustAdd = Globals.floating_windows.Contains(this);
            if (mustAdd)
                Globals.floating_windows.Remove(this);
            // Any text queued before this call is dropped with the old list.
            textToDraw = new List<MessageItem>();
            // The bitmap is the window less 32 pixels each way. For example a 320x120 window gives
            // 288x88 contents.
            this.contents = new Bitmap(this.contents_width, this.height - 32);
            if (mustAdd)
                Globals.floating_windows.Add(this);
        }
        /// <summary>
        /// Builds the contents as above, then sets their width field to the given width.
        /// draw_segno_spunta, center and set_xkas read that field.
        /// </summary>
        public void create_contents(int contents_width) {
            this.create_contents();
            this.contents.width = contents_width;
        }
        private Bitmap _contents;
        /// <summary>
        /// The window's drawing surface, drawn at the window's place less ox and oy.
        /// </summary>
        public Bitmap contents {
            get => this._contents;
            // Assigning a bitmap also makes this window its owner. Assigning null only clears the
            // field.
            set {
                this._contents = value;
                if (value != null)
                    value.owner = this;
            }
        }
        /// <summary>
        /// What the window draws its items with: its surface.
        /// </summary>
        public Bitmap Renderer => this.contents;
        /// <summary>
        /// Width left for contents inside the 16 pixel padding on each side.
        /// </summary>
        public int contents_width => this.width - 32;
        /// <summary>
        /// Width of the text in the contents' font.
        /// </summary>
        public int text_width(string text) => (int)this.contents.MeasureString(text ?? "").X;
        #region update & draw
        /// <summary>
        /// base.Update runs first, so the layer depths and the width animation are set before
        /// openness changes.
        /// </summary>
        public override void Update() {
                base.Update();               // Window::Update();
            // An opening window grows to full openness and a closing one shrinks to none, 48 a
            // frame.
            if (this.opening) {
                // From 0 the steps are 48, 96, 144, 192, 240, then 288, which the setter clamps to
                // 255, so opening takes 6 frames. In Normal transition mode each step also sets
                // width to the openness.
                this.openness += 48;
                // The equality test works only because the setter clamps to 255.
                if (this.openness == 255)
                    this.opening = false;
            } else if (this.closing) {
                // From 255 the steps are 207, 159, 111, 63, 15, then -33, which clamps to 0, so
                // closing also takes 6 frames.
                this.openness -= 48;
                if (this.openness == 0)
                    this.closing = false;
            }
        }
        private Color shadow_color;
        #region transition

        /// <summary>
        /// A call while the window is already opening does nothing. Otherwise the call cancels any
        /// closing.
        /// </summary>
        public virtual void open() {
            if (!this.opening) {
                this.opening = true;
                this.closing = false;
            }
        }

        /// <summary>
        /// Mirrors open: a call that is already closing is ignored, and otherwise opening stops.
        /// </summary>
        public virtual void close() {
            if (!this.closing) {
                this.opening = false;
                this.closing = true;
            }
        }

        #endregion
        #endregion

        #region common drawing (icons values and gauges, faces)
        /// <summary>
        /// Each colour from here to power_down_color uses the blink alpha except gauge_back_color,
        /// which is a fixed faint grey.
        /// </summary>
        public Color normal_color => new Color(255, 255, 255, this.cursorAlpha);

        public Color system_color => new Color(193, 193, 161,cursorAlpha);

        public Color crisis_color => new Color(255, 0, 0, cursorAlpha);

        public Color knockout_color => new Color(255, 255, 0, cursorAlpha);

        public Color gauge_back_color => new Color(32, 32, 32, 32);


        public Color hp_gauge_color1 => new Color(96, 0, 24, cursorAlpha);

        public Color hp_gauge_color2 => new Color(232, 148, 0, cursorAlpha);

        public Color mp_gauge_color1 => new Color(0, 16, 96, cursorAlpha);

        public Color mp_gauge_color2 => new Color(0, 156, 232, cursorAlpha);

        public Color power_up_color => new Color(255, 255, 136, cursorAlpha);

        public Color power_down_color => new Color(153, 153, 255, cursorAlpha);

        /// <summary>
        /// Draws without overlay.
        /// </summary>
        public void draw_icon(int icon_index, int x, int y) {
            this.draw_icon(icon_index, x, y, false);
        }
        /// <summary>
        /// Sheet read by draw_segno_spunta. It has to be loaded before anything draws a rank mark.
        /// </summary>
        public static Texture2D ranks;
        public void draw_segno_spunta(Vector2 pos, Color col)
        {
            // Vector2 is a struct, so the null test is never true; only a zero position skips
            // drawing.
            if(pos==null || pos == Vector2.Zero)
            return;
            // pos is a cell and not a pixel: its whole part times 16 gives the top left, on the
            // screen and not offset by the window. For example contents 288 wide give w 36 and
            // scale.X 2, so the mark fills 32x32 at (pos.X*16, pos.Y*16), taken from the 16x12
            // cell at (266, 300) of ranks.
            Point scale = Point.Zero;
            int cols = 8;
            var w = this.contents.width/cols;
            // The scale factor is integer division, so a column narrower than 16 pixels gives
            // width 0 and draws nothing.
            scale.X = w / 16;
            scale.Y = 32 / 16;
            Rectangle dest = new Rectangle(0, 0, 16, 16);
            dest.X = (int)pos.X * 16;
            dest.Y = (int)pos.Y * 16;
            dest.Width *= scale.X;
            dest.Height*=scale.Y;
            var rect = new Rectangle(14 * 19, 10 * 30, 16, 12);
            Globals.Graphics.spriteBatch.Draw(ranks, dest, rect, col, 0, Vector2.Zero, SpriteEffects.None, layer_cursor * 10);
        }
        public void draw_resource_icon(int icon_index, int x, int y, bool overlay) {
            // The icon sheet is 30 icons per row of 19x20 cells. For example index 65 maps to (95,
            // 40).
            this.draw_icon(Resources.IconSet(icon_index), icon_index % 30 * 19, icon_index / 30 * 20, x, y, 0, overlay);
        }
        public void draw_icon(int icon_index, int x, int y, bool overlay) {
            this.draw_icon(Resources.IconSet(icon_index), icon_index%30*19, icon_index/30*20, x, y, 0, overlay);
        }
        /// <summary>
        /// Copies an 18x18 square from the top left of the 19x20 cell onto the contents at (x, y),
        /// on the icon layer with the neutral tone.
        /// </summary>
        public void draw_icon(Texture2D bmp, int icon_x, int icon_y, int x, int y, int opacity, bool overlay) {
            this.contents.blt(x, y, bmp, new Rectangle(icon_x, icon_y, 18, 18), this.layer_icons, Globals.tone_neutral);
        }
        public void draw_face(string face_name, int face_index, int x, int y) {
            this.draw_face(face_name, face_index, x, y, 255, false);
        }
        public void draw_face(string face_name, int face_index, int x, int y, bool flip) {
            this.draw_face(face_name, face_index, x, y, 255, flip);
        }
        public void draw_face(string face_name, int face_index, int x, int y, int opacity, bool flip) {
            // Face brightness follows the blink alpha between 50% and 100%, times the opacity.
            this.draw_face(face_name, face_index, new Rectangle(this.contents_x + x, this.contents_y + y, 96, 96), Color.White * (opacity / 255f * (this.cursorAlpha / 255f * 0.5f + 0.5f)), flip);
        }
        /// <summary>
        /// rect is used as given, without the contents offsets, in white scaled by the blink alpha.
        /// </summary>
        public void draw_face(string face_name, int face_index, Rectangle rect) {
            this.draw_face(face_name, face_index, rect, Color.White * (this.cursorAlpha / 255f), false);
        }
        /// <summary>
        /// Draws face face_index (4 a row, 96x96 each) of Graphics/Faces/face_name into rect of
        /// the contents; mirrored when flip is set.
        /// </summary>
        public void draw_face(string face_name, int face_index, Rectangle rect, Color color, bool flip) {
            // A face sheet that cannot be loaded draws nothing.
            Texture2D bitmap = RPG.Cache.LoadGraphic("Faces", face_name, true);
            if (bitmap == null)
                return;
            // Faces sit 4 to a row. For example index 5 reads the cell at (96, 96).
            Rectangle src = new Rectangle(face_index % 4 * 96, face_index / 4 * 96, 96, 96);
            float depth = this.layer_faces;
            // The source, colour, flip and depth are captured now. The draw goes to contents.put
            // as an action of an offset, which is added to rect's place.
            Action<Vector2> draw = o => Globals.Graphics.spriteBatch.Draw(bitmap, new Rectangle((int)o.X + rect.X, (int)o.Y + rect.Y, rect.Width, rect.Height), src, color, 0, Vector2.Zero, flip ? SpriteEffects.FlipHorizontally : SpriteEffects.None, depth);
            this.contents.put(draw);
        }
        /// <summary>
        /// Character graphics go through the face loader into a 48x48 box at (x, y), with no
        /// contents offsets.
        /// </summary>
        public void draw_classcharacter(string face_name, int face_index, int x, int y) {
            this.draw_face(face_name, face_index, new Rectangle((x),(y),48,48), 
                Color.White*(this.cursorAlpha / 255f)
                , false);
        }

        public void draw_actor_face(RPG.Actor actor, int x, int y) {
            this.draw_actor_face(actor, x, y, 255);
        }
        /// <summary>
        /// Only exactly 255 gives full opacity; any other value gives 128.
        /// </summary>
        public void draw_actor_face(RPG.Actor actor, int x, int y, int enabled) {
            // The overload called next adds the contents offsets; a disabled actor's face is dimmed.
            this.draw_face(actor.face_name, actor.face_index, x, y, enabled == 255 ? 255 : 128, false);
        }

        public void draw_actor_face_to_rect(RPG.Actor actor, Rectangle rect) {
            this.draw_face(actor.face_name, actor.face_index, rect);
        }
        /// <summary>
        /// Names default to a 120 pixel box.
        /// </summary>
        public void draw_actor_name(Game_Battler actor, int x, int y) {
            this.draw_actor_name(actor, x, y, 120);
        }
        public void draw_actor_name(Game_Battler battler, int x, int y, int width) {
            // Names at x or y of 0 or less are skipped.
            if (x >0 &&  y>0) this.draw_text(x, y, width, Window_Base.WLH , battler.name);
        }
        public void draw_actor_character(Game_Actor battler, int x, int y) {
            this.draw_classcharacter(battler.character_name, battler.character_index, x, y);
        }
        /// <summary>
        /// The class name uses palette colour 0 in a 120 pixel box.
        /// </summary>
        public void draw_actor_class(Game_Actor actor, int x, int y) {
            this.draw_text(x, y, 120, Window_Base.WLH, actor.class_name, Window_Base._text_color[0]);
        }
        /// <summary>
        /// Every state in the database that the battler holds gets its tokens at the same x and y.
        /// </summary>
        public void draw_actor_state(Game_Battler battler, int x, int y, int width) {
            foreach (RPG.State state in Database.states_data.GetData().Values) {
                if (state != null && battler.state(state.id))
                    this.draw_state_tokens(battler, x, y, width, state);
            }
        }
        private void draw_state_tokens(Game_Battler battler,int x, int y, int width,RPG.State state) {
            // Each full 1000 of hold_turn adds one icon 122, moving x right by 24 pixels before
            // each one.
            for(int i=state.hold_turn; i > 999; i -= 1000)
                this.draw_icon(122, x += 24, y, true);
            // For example x 0 and hold_turn 2500 give icons at 24 and 48, then the name at 72.
            // Passive states show their icons but no name.
            if (state.passive_state) return;
            I18N.String stateName = state.name;
            // The state's name gets the battler's remaining turns for it as its duration argument.
            // desc_getname then fills in its name and variable codes.
            stateName.SetArgs("duration", battler.status_turns[state.id].ToString() );
            this.draw_text_blt(x + 24, y, width, 24, desc_getname(stateName.ToString()), this.system_color, RGSS_VAChar.Left,true);
        }
        // draw parameters with icon & bonus/malus color 
        public void draw_actor_state_Param(Game_Battler battler, int x, int y, int width, int i_par) {
            // The icon id base is 1000 for a bonus and 2000 for a malus, plus the parameter index.
            int icon_base = battler.plus(i_par)>=0?1000:2000;
            // Color compares the current change with the base equipment change; a positive
            // difference uses the power-up color.
            int change = battler.act_changes[i_par] - battler.actor.base_equip_change[i_par];
            IconColor = change > 0 ? this.power_up_color : change < 0 ? this.power_down_color : this.normal_color;
            this.draw_text_blt(x, y, width, 24, Vocab.parameter_names[i_par], IconColor, RGSS_VAChar.Left, true);
            // The icon is sent as a text tag, right-aligned with a shadow in a 48 pixel box. For
            // example a bonus on parameter 2 gives "[icon_eqpar_1002]".
            this.draw_text_blt(x + 128, y, 48, 24, "[icon_eqpar_" + (icon_base+i_par).ToString() + "]", normal_color, RGSS_VAChar.Right, true);
            this.draw_text(x + 128, y, 48, 24, RegExp.Exp("[icon_eqpar", "").ToString(), normal_color, RGSS_VAChar.Right);
        }
        /// <summary>
        /// The same comparison as the parameter row, for element resistances, against the base
        /// equipment resistance change.
        /// </summary>
        public void draw_actor_state_ResWeak(Game_Battler battler, int x, int y, int width, int i_res) {
            int change = battler.act_res_changes[i_res] - battler.actor.base_equip_res_change[i_res];
            IconColor = change > 0 ? this.power_up_color : change < 0 ? this.power_down_color : this.normal_color;
            // Element names come from the system data, indexed by i_res.
            this.draw_text_blt(x, y, width, 24, Database.system_data.GetData().elements[i_res], IconColor, RGSS_VAChar.Left, true);
            // Elements below 13 add 15 and the rest add 38. For example i_res 3 gives "[icon_18]"
            // and i_res 13 gives "[icon_51]".
            this.draw_text_blt(x + 128, y, 48, 24, "[icon_"+((i_res<13? 15 : 38)+i_res)+"]", normal_color, RGSS_VAChar.Right, true);
            this.draw_text(x + 128, y, 48, 24, RegExp.Exp("[icon_"+(i_res < 13 ? 15 : 38)+"]", "").ToString(), normal_color, RGSS_VAChar.Right);
        }


        /// <summary>
        /// Name and class in wheat, drawn directly with no check on position, then the HP frame
        /// icon. It uses the same thresholds as draw_actor_state_compact.
        /// </summary>
        internal void draw_actor_state_compact_on_selection(int actorCmdX, int actorCmdY, Game_Actor actor) {
            draw_text_blt(actorCmdX + 32, actorCmdY + 10, 72, 24, actor.name, Color.Wheat);
            draw_text_blt(actorCmdX + 32, actorCmdY + 24, 72, 24, actor.class_name, Color.Wheat);
            int frame = 0;
            // The HP frame thresholds are 0, below 20%, 50%, 90% and 99% of max, using integer
            // math. For example maxhp 50 and hp 9 gives 50*20/100 = 10, so frame 4.
            if (actor.hp == 0) frame = 6;
            else if (actor.hp < actor.maxhp * 20 / 100) frame = 4;
            else if (actor.hp < actor.maxhp * 50 / 100) frame = 3;
            else if (actor.hp < actor.maxhp * 90 / 100) frame = 2;
            else if (actor.hp < actor.maxhp * 99 / 100) frame = 1;
            // The icon is 125 plus the frame, 9 pixels in and 11 pixels down.
            draw_icon(125 + frame, actorCmdX + 9, actorCmdY + 11);
        }
        /// <summary>
        /// Like the selection variant, but the name goes through draw_actor_name and the class uses
        /// palette colour 0.
        /// </summary>
        internal void draw_actor_state_compact(int actorCmdX, int actorCmdY, Game_Actor actor)
        {
            draw_actor_name(actor, actorCmdX + 32, actorCmdY + 10, 72);
            draw_actor_class(actor, actorCmdX + 32, actorCmdY + 24);
            int frame = 0;
            if (actor.hp == 0) frame = 6;
            else if (actor.hp < actor.maxhp * 20 / 100) frame = 4;
            else if (actor.hp < actor.maxhp * 50 / 100) frame = 3;
            else if (actor.hp < actor.maxhp * 90 / 100) frame = 2;
            else if (actor.hp < actor.maxhp * 99 / 100) frame = 1;
            draw_icon(125 + frame, actorCmdX + 9, actorCmdY + 11);
        }
        /// <summary>
        /// The compact block plus HP and MP gauges 88 wide, starting 25 pixels right of the block.
        /// The HP gauge sits 8 pixels above row_y.
        /// </summary>
        internal void draw_actor_state_small(int actorCmdX, int actorCmdY, int actorCmdWidth, int actorCmdHeight , Game_Actor actor,int row_y, int row_width)
        {
            this.draw_actor_state_compact(actorCmdX, actorCmdY, actor); 
            this.draw_actor_hp_gauge(actor, actorCmdX + 32 - 7, row_y - 8, 72 + 16);
            this.draw_actor_mp_gauge(actor, actorCmdX + 32 - 7, row_y, 72 + 16);
        }
        /// <summary>
        /// The compact block with the experience figures 89 pixels to the right.
        /// </summary>
        internal void draw_actor_state_experience(int actorCmdX, int actorCmdY, Game_Actor actor, int row_width, int row_y, int row_height) {
            this.draw_actor_state_compact(actorCmdX, actorCmdY, actor); 
            this.DrawActorEXPt(actor, actorCmdX + 89, row_y, row_height);   
    }
        /// <summary>
        /// The actor's experience against what the next level needs, e.g. "120/300".
        /// </summary>
        internal void DrawActorEXPt(Game_Actor actor, int x, int y, int height) {
            // The target is the next level's entry while the list has one. Past the end it is the
            // current exp, so a top-level actor shows something like "500/500".
            int next = actor.level + 1 < actor.exp_list.Length ? actor.exp_list[actor.level + 1] : actor.exp;
            this.draw_text(x, y, 120, height, actor.exp + "/" + next, this.normal_color, RGSS_VAChar.Right);
        }
        /// <summary>
        /// The same ladder with rows 14 pixels apart from the top, and the icon 1 pixel down.
        /// </summary>
        internal void draw_actor_state_super_compact(int actorCmdX,int actorCmdY,Game_Actor actor) {
            draw_actor_name(actor, actorCmdX + 32, actorCmdY + 0, 72);
            draw_actor_class(actor, actorCmdX + 32, actorCmdY + 14);
            int frame = 0;
            if (actor.hp == 0) frame = 6;
            else if (actor.hp < actor.maxhp * 20 / 100) frame = 4;
            else if (actor.hp < actor.maxhp * 50 / 100) frame = 3;
            else if (actor.hp < actor.maxhp * 90 / 100) frame = 2;
            else if (actor.hp < actor.maxhp * 99 / 100) frame = 1;
            draw_icon(125 + frame, actorCmdX + 9, actorCmdY + 1);
        }

        public void draw_actor_hp(Game_Battler actor, int x, int y) {
            this.draw_actor_hp(actor, x, y, 72);
        }
        public void draw_actor_hp(Game_Battler actor, int x, int y, int width) {
            // Yellow at 0 HP, red at or below 20%, light yellow while dying, white otherwise.
            IconColor = actor.hp == 0 ? new Color(255, 255, 0, this.cursorAlpha) : actor.hp <= actor.maxhp * 20 / 100 ? new Color(255, 0, 0, this.cursorAlpha) : actor.dying ? new Color(255, 255, 136, this.cursorAlpha) : new Color(255, 255, 255, this.cursorAlpha);
            // The label is left-aligned in a box of half the width plus 12, and the value is
            // right-aligned in the full width. For example width 72 gives a 48 pixel label box.
            this.draw_text(x, y, width / 2 + 12, Window_Base.WLH, Database.system_data.GetData().terms.hp, IconColor);
            this.draw_text(x, y, width, Window_Base.WLH, actor.hp.ToString(), IconColor, RGSS_VAChar.Right);
        }
        public void draw_actor_hp_gauge(Game_Battler actor, int x, int y, int width) {
            this.draw_gauge(x, y, width, actor.hp_rate(), this.hp_gauge_color1, this.hp_gauge_color2);
        }
        public void draw_actor_mp(Game_Battler actor, int x, int y) {
            this.draw_actor_mp(actor, x, y, 72);
        }
        public void draw_actor_mp(Game_Battler actor, int x, int y, int width) {
            // Unlike HP, there is no separate case for 0, so 0 MP shows red. For example maxmp 50
            // turns red at 10 or below.
            IconColor = actor.mp <= actor.maxmp * 20 / 100 ? new Color(255, 0, 0, this.cursorAlpha) : actor.dying ? new Color(255, 255, 136, this.cursorAlpha) : new Color(255, 255, 255, this.cursorAlpha);
            this.draw_text(x, y, width / 2 + 12, Window_Base.WLH, Database.system_data.GetData().terms.mp, IconColor);
            this.draw_text(x, y, width, Window_Base.WLH, actor.mp.ToString(), IconColor, RGSS_VAChar.Right);
        }
        public void draw_actor_mp_gauge(Game_Battler actor, int x, int y, int width) {
            this.draw_gauge(x, y, width, actor.mp_rate(), this.mp_gauge_color1, this.mp_gauge_color2);
        }

        /// <summary>
        /// A gauge from color1 to color2, filled by rate (0 to 1), under a text line at (x, y).
        /// </summary>
        public void draw_gauge(int x, int y, int width, float rate, Color color1, Color color2) {
            // For example width 88 and rate 0.5 give fill 44: 22 pixels in color1, then 22 in
            // color2. An odd fill of 45 splits 22 and 23.
            int fill = (int)(width * MathHelper.Clamp(rate, 0, 1));
            // The bar is 6 pixels tall and sits 8 pixels above the bottom of a WLH-high line.
            int gauge_y = y + Window_Base.WLH - 8;
            // The layer is state on the contents, so it is set before each fill. The back is drawn
            // under the colour fill.
            this.contents.layer = this.layer_gauge1;
            this.contents.fill_rect(x, gauge_y, width, 6, this.gauge_back_color);
            this.contents.layer = this.layer_gauge2;
            this.contents.fill_rect(x, gauge_y, fill / 2, 6, color1);
            this.contents.fill_rect(x + fill / 2, gauge_y, fill - fill / 2, 6, color2);
        }
        public void draw_generic_gauge(int x, int y, int width, int current, int max, int gBackColor, int width_of_gauge) {
        }
        public void draw_generic_gauge(int x, int y, int width, int current, int max, int gBackColor, int width_of_gauge, bool noBorders) {
        }
        public void draw_generic_gauge(int x, int y, int width, int current, int max, int gBackColor, int width_of_gauge, bool noBorders, int cWidth) {
        }

        /// <summary>
        /// The sign goes at x + 90, shifted down by y_order, while the name and value stay at y. A
        /// plus of 0 shows "+". For example type 5 shows "ATK".
        /// </summary>
        public void draw_actor_parameter(Game_Actor actor, int x, int y, int y_order, int type, int plus, Color color) {
            string[] param_names = new [] { "MAXHP","MAXMP","ATK","DEF","INT","WIS","AGI","SPI" };
            if (plus < 0)
            {
                this.draw_text(x + 90, y + y_order, 20, 24, "-", this.power_down_color);
                plus = -plus;
            }
            else {
                this.draw_text(x + 90, y + y_order, 20, 24, "+", this.power_up_color);
            }


            // type must be 3 or more, because the name table is indexed by type-3.
            this.draw_text(x, y, 92, 24, param_names[type-3], Window_Base.statColor[type]);
            this.draw_text(x + 120, y, 44, 24, plus.ToString(), color, RGSS_VAChar.Left);
        }
        /// <summary>
        /// As draw_actor_parameter, but the name is the "[rpgstat_&lt;type&gt;]" tag in the normal
        /// colour.
        /// </summary>
        public void draw_actor_parameter_change(Game_Actor actor, int x, int y, int y_order, int type, int plus, Color color) {
            if (plus < 0)
            {
                this.draw_text(x + 90, y + y_order, 20, 24, "-", this.power_down_color);
                plus = -plus;
            }
            else {
                this.draw_text(x + 90, y + y_order, 20, 24, "+", this.power_up_color);
            }

            this.draw_text(x, y, 92, 24, "[rpgstat_"+type+"]", normal_color, RGSS_VAChar.Left);
            this.draw_text(x + 120, y, 44, 24, plus.ToString(), color, RGSS_VAChar.Left);
        }
        /// <summary>
        /// Unless on_the_state is set, a sign goes at x + width0 + offset, with ":" for no change.
        /// The value is centred from 23 pixels after that, out to maxWidthCol.
        /// </summary>
        public void draw_actor_parameter_for_LevelUp(Game_Actor actor, int x, int y, int y_order, int type, int plus, Color color, int width0, int offset, bool on_the_state, bool draw_nextLevel_param, int maxWidthCol) {
            if (!on_the_state)
            {
                if (plus == 0) this.draw_text(x + width0 + offset, y + y_order, 20, 24, ":", color, RGSS_VAChar.Center, true);
                else if (plus < 0)
                {
                    this.draw_text(x + width0 + offset, y + y_order, 20, 24, "-", this.power_down_color, RGSS_VAChar.Center, true);
                    plus = -plus;
                }
                else
                {
                    this.draw_text(x + width0 + offset, y + y_order, 20, 24, "+", this.power_up_color, RGSS_VAChar.Center, true);
                }
            }
            this.draw_text(x, y, width0 - 2, Window_Base.WLH, Vocab.parameter_names[type], Window_Base.statColor[type]);
            if(draw_nextLevel_param)
            this.draw_text(x + width0 + offset + 23, y, maxWidthCol - (width0 + offset) - 23, Window_Base.WLH, (plus).ToString(), color, RGSS_VAChar.Center, true);
            else
            this.draw_text(x + width0 + offset + 23, y, maxWidthCol - (width0 + offset) - 23, Window_Base.WLH, plus.ToString(), color, RGSS_VAChar.Center, true);
        }
        #region common icon draw
        public void draw_item_name(RPG.BaseItem item, int x, int y) {
            this.draw_item_name(item, x, y, true);
        }
        public void draw_item_name(RPG.BaseItem item, int x, int y, bool enabled) {
            // A null item draws nothing.
            if (item == null)
                return;
            // Rank equipment gets no icon, and its name starts 12 pixels further right, at x + 36.
            if (!item.IsRankEquipment()) this.draw_baseitem_icon(item, x, y, false); 
            this.draw_text(x + 24 + (item.IsRankEquipment()?12:0), y, 200, 24, item.ToString(), enabled?normal_color: Color.DarkGray);
        }
        private void draw_baseitem_icon(RPG.BaseItem item, int x, int y, bool enabled) {
            // Skills and equipment have the plain frame; items the device or the both frame.
            this.draw_icon(18 + (!(item is RPG.Item) ? 0 : (item as RPG.Item).device? 4 : (item as RPG.Item).both?2:0), x, y, false);
            // The item's own icon sits 2 pixels inside the frame icon.
            this.draw_icon(item.icon_index, x + 2, y + 2, false);
        }
        public void draw_scrolling_item_name(RPG.BaseItem item, int x, int y, bool enabled, int width) {
            this.draw_scrolling_item_name(item, x, y, enabled, width, 0);
        }
        /// <summary>
        /// Enabled names are white and disabled ones yellow. The name box starts overrideXOffset
        /// after the icon and narrows by the same amount.
        /// </summary>
        public void draw_scrolling_item_name(RPG.BaseItem item, int x, int y, bool enabled, int width, int overrideXOffset) {
            if (item == null)
                return;
            Color col = enabled ? new Color(255, 255, 255, this.cursorAlpha) : new Color(255, 255, 0, this.cursorAlpha);
            this.draw_baseitem_icon(item, x, y, enabled);
            this.draw_text_blt(overrideXOffset + x + 24, y, width - 24 - overrideXOffset , Window_Base.WLH, item.ToString(), col);
        }
        #endregion
        #endregion
        #region xkas & message
        /// <summary>
        /// Positions are already absolute, so each call shifts every kept text again by half the
        /// contents size.
        /// </summary>
        internal void center() {
            foreach (MessageItem message in textToDraw)
            {
                message.pos.X += (this.contents.width / 2);
                message.pos.Y += (this.contents.height / 2);
            }
        }
        /// <summary>
        /// Queues the text on a WLH-high line in fontColor. The width comes first among the
        /// arguments here.
        /// </summary>
        internal void draw_text_now(int text_width, int x, int y,  int text_align , string text) {
            draw_text_blt(this.textToDraw, x, y, text_width, WLH, text, this.fontColor,text_align);
        }

        internal void draw_scrolling_text_now(int text_width, int x, int y, int text_align, string text, int xOffset, int YOffset, int word_x, int word_y, int width_available) {
            draw_scrolling_text_blt(this.textToDraw, x, y, text_width, WLH, text,xOffset,YOffset,word_x,word_y,width_available, this.fontColor, text_align);
        }
        /// <summary>
        /// Colour of the text drawn by the helpers that take none.
        /// </summary>
        public Color accent_color = Color.White;
        public void draw_text(int x, int y, int width, int height, string text) {
            this.draw_text(x, y, width, height, text, this.normal_color);
        }
        public void draw_text(int x, int y, int width, int height, string text, Color color) {
            this.draw_text(x, y, width, height, text, color, RGSS_VAChar.Left);
        }
        public void draw_text(int x, int y, int width, int height, string text, Color color, int align) {
            this.draw_text(x, y, width, height, text, color, align, false);
        }
        /// <summary>
        /// Text in a box of the contents, aligned; with shadow, the shadow colour is drawn one
        /// pixel down and right first.
        /// </summary>
        public void draw_text(int x, int y, int width, int height, string text, Color color, int align, bool shadow) {
            // The layer is set on every call because the gauge and rectangle helpers change it.
            this.contents.layer = this.layer_text;
            if (shadow)
                this.contents.draw_text(x + 1, y + 1, width, height, text, align, this.shadow_color);
            this.contents.draw_text(x, y, width, height, text, align, color);
        }
        public void draw_text(Rectangle rect, string text, int align) {
            this.draw_text(rect.X, rect.Y, rect.Width, rect.Height, text, this.normal_color, align);
        }
        /// <summary>
        /// A mark (e.g. a triangle) followed by the text, in one box.
        /// </summary>
        public void draw_text(Rectangle rect, string mark, string text, Color color, int align) {
            this.draw_text(rect.X, rect.Y, rect.Width, rect.Height, mark + text, color, align);
        }
        /// <summary>
        /// Unlike the list overload, the overloads without a list draw at once, like draw_text.
        /// </summary>
        public void draw_text_blt(int x, int y, int width, int height, string text, Color color) {
            this.draw_text(x, y, width, height, text, color);
        }
        public void draw_text_blt(int x, int y, int width, int height, string text, Color color, int align, bool shadow) {
            this.draw_text(x, y, width, height, text, color, align, shadow);
        }
        /// <summary>
        /// Adds the text to a list of texts kept and drawn each frame (DrawText), aligned in the
        /// box at (x, y) of the window.
        /// </summary>
        internal void draw_text_blt(List<MessageItem> list, int x, int y, int width, int height, string text, Color color, int align) {
            // Null or empty text queues nothing.
            if (string.IsNullOrEmpty(text))
                return;
            Vector2 size = this.contents.MeasureString(text);
            // For example a box 100 wide and text 40 wide give left 30 when centred and 60 when
            // right-aligned.
            float left = align == RGSS_VAChar.Center ? (width - size.X) / 2 : align == RGSS_VAChar.Right ? width - size.X : 0;
            // The window's x and y are added now, so moving the window later leaves queued text
            // where it was.
            list.Add(new TextToDraw { text = text, color = color, pos = new Vector2(this.x + this.contents_x + x + left, this.y + this.contents_y + y + (height - size.Y) / 2), zOrder = this.layer_text });
        }
        /// <summary>
        /// As draw_text_blt, for a word of a text that scrolls: the word sits at (word_x, word_y)
        /// of the text, which is scrolled by (xOffset, YOffset); a word outside width_available is
        /// left out.
        /// </summary>
        internal void draw_scrolling_text_blt(List<MessageItem> list, int x, int y, int width, int height, string text, int xOffset, int YOffset, int word_x, int word_y, int width_available, Color color, int align) {
            // For example word_x 120 with xOffset 100 draws at 20. word_x 50 gives -50 and is
            // skipped.
            int at = word_x - xOffset;
            if (at < 0 || at > width_available)
                return;
            this.draw_text_blt(list, x + at, y + word_y - YOffset, width, height, text, color, align);
        }
        /// <summary>
        /// A rectangle of the contents from (x, y), width wide, down to y_end, in the font colour.
        /// </summary>
        internal void draw_rect(int x, int y, int width, int y_end, float layer) {
            // The rectangle is drawn on the given layer, with height y_end - y.
            this.contents.layer = layer;
            this.contents.fill_rect(x, y, width, y_end - y, this.fontColor);
        }
        /// <summary>
        /// The text with its name codes filled in: \N[n] the name of actor n, \V[n] the value of
        /// variable n.
        /// </summary>
        internal string desc_getname(string text) {
            if (text == null)
                return null;
            // Variable codes are replaced before actor codes, and either letter case matches. For
            // example "\V[3]" becomes variable 3's value. A run of digits beyond int's range makes
            // int.Parse throw.
            text = System.Text.RegularExpressions.Regex.Replace(text, @"\\[Vv]\[(\d+)\]", m => Globals.game_variables[int.Parse(m.Groups[1].Value)].ToString());
            return System.Text.RegularExpressions.Regex.Replace(text, @"\\[Nn]\[(\d+)\]", m => Globals.game_actors[int.Parse(m.Groups[1].Value)].name);
        }
        /// <summary>
        /// Sets the window's kept text: at most max_lines lines of it, one a row, aligned.
        /// </summary>
        internal void set_xkas(string text, int max_lines, int align) {
            // The list is cleared even for null text, so null empties the kept text.
            this.textToDraw.Clear();
            if (text == null)
                return;
            // Only '\n' splits the text. For example three lines with max_lines 2 keep the first
            // two, at y 0 and 24.
            string[] lines = text.Split('\n');
            for (int i = 0; i < lines.Length && i < max_lines; i++)
                this.draw_text_now(this.contents.width, 0, i * WLH, align, lines[i]);
        }
        internal Rectangle CreateRect(int x, int y, int width, int height) {
            return new Rectangle(x, y, width, height);
        }
        #region draw()
        /// <summary>
        /// Replaces Window.Draw: background, cursor, contents bitmap, then kept text. Draw_Border
        /// and Window's openness check are not part of it.
        /// </summary>
        public override void Draw() {
            this.DrawBackGround();
            this.Draw_Cursor(contents_y);
            this.contents.Draw();
            this.DrawText();
        }
        #endregion
        public void DrawText() {
            if (this.viewport != null)
                foreach (TextToDraw toDraw in this.textToDraw.OfType<TextToDraw>())
                {
                    // Each entry uses its own font, scale and depth, and its colour is scaled by
                    // the blink alpha.
                    Globals.Graphics.spriteBatch.DrawString(Globals.Fonts[toDraw.font], toDraw.text, toDraw.pos, toDraw.color * (this.cursorAlpha / 255f), 0,
                        Vector2.Zero, toDraw.scale,
                      SpriteEffects.None, toDraw.zOrder);
                }
        }
        #endregion

        #region messageProcessor

        protected void draw_right_arrow(bool enabled) {
            // Icon 240 in the bottom right corner, 18 pixels in from both edges.
            this.draw_icon(240, this.contents_x + this.viewport.width - 18, this.contents_y + this.viewport.height - 18);
        }
        /// <summary>
        /// Icon 240 centred at the bottom, without contents_x.
        /// </summary>
        protected void draw_continuation_arrow(int opacity) {
            this.draw_icon(240, (this.viewport.width - 18) / 2, this.viewport.height - 18);
        }
        /// <summary>
        /// The source is the cell of the first number on a 30-wide grid of 19x20. It is drawn
        /// straight to the screen at column*19, row*14 of the second number, at depth 0.9875. For
        /// example 31 gives (19, 14).
        /// </summary>
        internal void DisegnaIconaClick(int id_iconaDaDisegnare, int toBlink) {
            Rectangle r = new Rectangle(id_iconaDaDisegnare % 30 *19, id_iconaDaDisegnare/30*20, 19, 20);
            Globals.Graphics.spriteBatch.Draw(iconNumbers, new Vector2(toBlink%30*19, toBlink/30*14), r, this.normal_color, 
                0, Vector2.Zero, 1f, SpriteEffects.None, 0.9875f);
        }

        /// <summary>
        /// A bar on the left, text_x_offset - 5 wide, from row scroll_index down to text_start_y +
        /// 20 * text_per_page. fontColor and accent_color are put back before drawing ends, and a
        /// lengthtot of 0 or less draws nothing.
        /// </summary>
        internal void draw_scrollbar(int text_x_offset, int text_start_y, int i, int scroll_index, int text_per_page, int lengthtot)
        {
            Color def = accent_color;
            accent_color = Color.LightSteelBlue;
            int maxscroll = scroll_index + text_per_page;
            float filled_scrollbar_space = -1;
            if (lengthtot > 0)
            {
                // The window start is shifted back until it ends at lengthtot. For example scroll
                // 8, 5 per page and 10 total gives start 5.
                while (maxscroll > lengthtot)
                {
                    maxscroll -= 1;
                    scroll_index -= 1;
                }
                int bar_end_y = text_start_y + 20 * text_per_page;
                int bar_start_y = text_start_y + 20 * scroll_index;
                int minscroll = scroll_index;
                // The range is inclusive, so it covers text_per_page + 1 rows.
                if (i >= minscroll && i <= maxscroll)
                {
                    // For example 5 rows a page at scroll 0 with i 0: 255 * sqrt(100 * 20 / 101^2)
                    // / 20 + 1 gives about 6.6, so alpha 7.
                    filled_scrollbar_space =
                     255
                     * (float)Math.Sqrt((bar_end_y - bar_start_y) * (double)(20 * (i + 1)) / ((20 * text_per_page + 1) * (20 * text_per_page + 1)))
                     / 20 + 1;
                    // The accent is dimmed between 50% and 100% by the blink, then its alpha is
                    // replaced.
                    this.fontColor = this.accent_color * (0.5f + this.cursorAlpha / 255f * 0.5f);
                    // Alpha grows with the square root of the row index inside the visible range.
                    this.fontColor.A = (byte)(Math.Round(filled_scrollbar_space));
                    this.draw_rect(0, bar_start_y, text_x_offset - 5, bar_end_y, this.layer_cursor);
                    this.fontColor = def;
                    return;
                }
                // cursorAlpha/224 is 0 or 1, so the shade is 224 or 225.
                var shade  = 224 + cursorAlpha/224;
                this.fontColor = new Color( shade,shade,shade,255);
                this.draw_rect(0, bar_start_y, text_x_offset - 5, bar_end_y, this.layer_cursor);
            }// if
            this.fontColor = def;
        }

        /// <summary>
        /// Entries with a key of 0 are skipped and do not move the rectangle.
        /// </summary>
        public void draw_stateset(ref Rectangle rect, int stateSetWidth, ref KeyValuePair<int, int>[] plusminus, int len) {
            accent_color = new Color(193, 193, 161,(this.cursorAlpha));
            for (int i = 0; i < len; i++)
                if (plusminus[i].Key != 0) {
                    this.drawState(ref rect, plusminus[i]);
                }
        }
        public void drawState(ref Rectangle rect, KeyValuePair<int,int> change) {
            // The value picks the arrow and the colour, and the key is shown in brackets. For
            // example key 3 with value 2 gives a down triangle and "(3)" in tomato.
            switch (change.Value) {
                case 1:
                    this.draw_text(rect, Resources.TRIANGLE_UP, "(" + change.Key + ")", Color.RoyalBlue, RGSS_VAChar.Center);
                    break;
                case 2:
                    this.draw_text(rect, Resources.TRIANGLE_DOWN, "(" + change.Key + ")", Color.Tomato, RGSS_VAChar.Center);
                    break;
                case 3:
                    this.draw_text(rect, Resources.TRIANGLE_UP, "(" + change.Key + ")", Color.PaleVioletRed, RGSS_VAChar.Center);
                    break;
                case 4:
                    this.draw_text(rect, Resources.TRIANGLE_DOWN, "(" + change.Key + ")", Color.LightBlue, RGSS_VAChar.Center);
                    break;
            }
            // The rect advances one line even for unknown values, so rows stay aligned.
            rect.Y+=Window_Base.WLH;
        }

        /// <summary>
        /// For example rank 11 gives (0.5, 1.5), which draw_segno_spunta truncates to the cell (0,
        /// 1), that is (0, 16). Any rank from 0 to 7 divisible by 8, that is 0, lands on the zero
        /// vector and draws nothing.
        /// </summary>
        public void draw_rank(int x, int y, int rank) {
            y += Window_Base.WLH;
            // draw_rank ignores x and y, and the rank gives a half-scaled grid cell of rank/8 by
            // rank%8.
            this.draw_segno_spunta(Vector2.Multiply(new Vector2(rank / 8, rank % 8), 1f / 2f), Color.White);
        }

        public void draw_rank_device_Icon(int x, int y, int rank, bool ranked) {
            // The pixel position becomes a cell. For example (40, 70) gives (2, 4), drawn at (32,
            // 64). Anything under 16 on both axes draws nothing.
            if (ranked)
                draw_segno_spunta(new Vector2(x/16, y/16), Color.White);
        }

        /// <summary>
        /// The result icon, icon number index, at (x, y).
        /// </summary>
        internal void draw_battleResultIcon(int x, int y, int index, bool win) {
            // win is passed on inverted, as the overlay flag.
            this.draw_icon(index, x, y, !win);
        }
        #endregion

    }
}

using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using RPG;
using System.Collections.Generic;

namespace TallaLor
{
    internal abstract class Scene_Base
    {
        static Scene_Base()
        {
        }

        public bool can_pause;
        public abstract Scene_Type scene_type { get; }
        public abstract Screen_Type screen_type { get; }

        /// <summary>
        /// Every window the scene owns, gathered so they can be updated and drawn together.
        /// </summary>
        internal List<Window> all_windows = new List<Window>();

        #region windows
        /// <summary>
        /// A single pause menu shared by all scenes because it is static.
        /// </summary>
        internal static Window_Action window_pausemenu;

        #endregion

        protected abstract void returnScene();

        public Scene_Base()
        {
        }

        protected static void restore_gauges(List<Game_Battler> battlers)
        {
        }

        /// <summary>
        /// Backing field for paused. The setter is where the pause menu gets shown or hidden.
        /// </summary>
        protected bool _paused;

        public bool paused
        {
            get
            {
                return _paused;
            }
            set
            {
                _paused = value;
                if (_paused)
                    showPauseMenu();
                else
                    hidePauseMenu();
            }
        }

        /// <summary>
        /// True by default. Scenes override it to keep the pause menu from offering a save.
        /// </summary>
        protected virtual bool savegame_enabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Whether the shared pause menu was made with the save entry.
        /// </summary>
        static bool pausemenu_with_save;

        void showPauseMenu()
        {
            // The menu is made again for a scene that differs in offering a save.
            if (window_pausemenu != null && pausemenu_with_save != savegame_enabled)
                invalidatePauseMenu();
            if (window_pausemenu == null)
                createPauseMenu();
            window_pausemenu.index = 0;
            window_pausemenu.visible = true;
            window_pausemenu.active = true;
            showOverlay();
        }

        /// <summary>
        /// Leaves this scene and goes back to the one below it on the stack; with refresh the
        /// scene below is started again so it rebuilds its windows from the current state.
        /// </summary>
        public void returnToBackGroundScene(bool refresh)
        {
            Globals.scene_stack_pop();
            Scene_Base below = Globals.scene;
            if (below == null)
                return;
            below.go_foreground();
            if (refresh)
            {
                below.terminate();
                below.start();
            }
        }

        void hidePauseMenu()
        {
            if (window_pausemenu != null)
            {
                window_pausemenu.visible = false;
                window_pausemenu.active = false;
            }
            hideOverlay();
        }


        public void invalidatePauseMenu()
        {
            if (window_pausemenu != null)
                window_pausemenu.Dispose();
            window_pausemenu = null;
        }

        public static Texture2D pauseMenuOverlay;
        void createPauseMenu()
        {
            List<string> entries = new List<string>();
            List<Action> actions = new List<Action>();
            entries.Add(Vocab.resume);
            actions.Add(() => Globals.scene.paused = false);
            if (savegame_enabled)
            {
                entries.Add(Vocab.File);
                actions.Add(() => Globals.scene.call_scene(new Scene_File(true, FromScene.Pause)));
            }
            entries.Add(Vocab.to_title);
            actions.Add(() =>
            {
                Globals.scene.paused = false;
                Globals.clear_stack();
                Globals.new_scene = new Scene_Title();
            });
            pausemenu_with_save = savegame_enabled;
            window_pausemenu = new Window_Action(0, entries.ToArray(), actions.ToArray(), w / 2 - 80, h / 2 - 16 * entries.Count, 1);
            window_pausemenu.visible = false;
            window_pausemenu.active = false;
            if (pauseMenuOverlay == null)
            {
                pauseMenuOverlay = new Texture2D(Globals.Graphics.spriteBatch.GraphicsDevice, 1, 1);
                pauseMenuOverlay.SetData(new Color[] { Color.Black });
            }
        }


        /// <summary>
        /// Puts the scene on top of this one; this one keeps a picture of itself that the new
        /// scene draws as its background.
        /// </summary>
        public void call_scene(Scene_Base scene)
        {
            paused = false;
            go_background();
            scene.image = image;
            Globals.scene_stack_push(scene);
        }

        protected void updatePauseMenu()
        {
            window_pausemenu.Update();
            // A cancel leaves a negative index: it closes the menu like the resume entry.
            if (window_pausemenu.index < 0)
                paused = false;
        }

        #region overlays
        /// <summary>
        /// Alpha of the dark overlay behind the pause menu; it rises to overlayTarget.
        /// </summary>
        float overlayAlpha = 0;
        float overlayTarget = 0;

        private void showOverlay()
        {
            overlayTarget = 0.6f;
        }

        void hideOverlay()
        {
            overlayTarget = 0;
        }

        void updateOverlay()
        {
            if (overlayAlpha < overlayTarget)
                overlayAlpha = Math.Min(overlayTarget, overlayAlpha + 0.05f);
            else if (overlayAlpha > overlayTarget)
                overlayAlpha = Math.Max(overlayTarget, overlayAlpha - 0.05f);
        }
        #endregion

        public Color backColor = new Color(0, 0, 0);

        /// <summary>
        /// Menu positions for the achievement entries. They are static, so every scene shares them.
        /// </summary>
        static int login_achi_menuIndex;
        static int sync_achi_menuIndex;
        static int show_achi_menuIndex;

        #region transitions

        /// <summary>
        /// Run once when the out-transition finishes. Null means nothing runs.
        /// </summary>
        protected Action onTransitionOutFinished = null;
        /// <summary>
        /// Transition alpha goes from startA to targetA, 1 to 0 by default, with transitionTimer
        /// setting the pace.
        /// </summary>
        internal int startA = 1;
        internal int targetA = 0;

        protected bool transitioningIn = false;
        protected bool transitioningOut = false;
        private float transitionTimer = 0;
        public float transitionDelta = 0;

        public void StartTransitionIn()
        {
            transitioningIn = true;
            transitioningOut = false;
            transitionTimer = 0;
            transitionDelta = startA;
        }

        protected void StartTransitionOut()
        {
            transitioningOut = true;
            transitioningIn = false;
            transitionTimer = 0;
            transitionDelta = targetA;
        }

        /// <summary>
        /// Steps the running transition by one frame; a transition lasts transitionFrames frames.
        /// </summary>
        protected void UpdateTransitions()
        {
            if (!transitioning)
                return;
            transitionTimer = Math.Min(1f, transitionTimer + 1f / transitionFrames);
            if (transitioningIn)
            {
                transitionDelta = MathHelper.Lerp(startA, targetA, transitionTimer);
                if (transitionTimer >= 1f)
                    transitioningIn = false;
            }
            else
            {
                transitionDelta = MathHelper.Lerp(targetA, startA, transitionTimer);
                if (transitionTimer >= 1f)
                {
                    transitioningOut = false;
                    if (onTransitionOutFinished != null)
                        onTransitionOutFinished();
                }
            }
        }

        protected int transitionFrames = 20;

        /// <summary>
        /// True while either transition is running. Input handling can check this to ignore taps
        /// partway through a fade.
        /// </summary>
        public bool transitioning
        {
            get
            {
                return transitioningIn || transitioningOut;
            }
        }
        #endregion

        internal bool returnToMap = false;
        virtual protected void DrawBackTex()
        {
            if (image != null && !image.IsDisposed)
                Globals.Graphics.spriteBatch.Draw(image, new Rectangle(0, 0, w, h), Color.White);
        }
        protected Texture2D image;
        internal void drawDarkOverlay()
        {
            if (overlayAlpha > 0 && pauseMenuOverlay != null)
                Globals.Graphics.spriteBatch.Draw(pauseMenuOverlay, new Rectangle(0, 0, w, h), Color.White * overlayAlpha);
        }

        /// <summary>
        /// Size of the screen the scene draws on.
        /// </summary>
        public int w
        {
            get
            {
                return Globals.Graphics.spriteBatch.GraphicsDevice.Viewport.Width;
            }
        }
        public int h
        {
            get
            {
                return Globals.Graphics.spriteBatch.GraphicsDevice.Viewport.Height;
            }
        }

        /// <summary>
        /// Set for one frame when the back button is pressed and the pause menu did not take it;
        /// scenes read it to leave or close what is open.
        /// </summary>
        protected bool back_pressed;
        /// <summary>
        /// Opens the command window
        /// </summary>
        void open_command_window()
        {
        }

        /// <summary>
        /// Processing when executing scene
        /// </summary>
        virtual public void start()
        {
        }

        /// <summary>
        /// This function is executed after the first draw, but before the transition 
        /// </summary>
        virtual public void post_start()
        {
        }

        /// <summary>
        /// Update calls since the scene started.
        /// </summary>
        protected int UpdateCalls = 0;

        /// <summary>
        /// Scene screen update
        /// </summary>
        virtual public void Update()
        {
            UpdateCalls++;
            UpdateTransitions();
            updateOverlay();
            back_pressed = false;
            if (_paused)
            {
                updatePauseMenu();
                return;
            }
            if (!transitioning && Input.trigger(RGSS_Keys.B))
            {
                if (can_pause)
                    paused = true;
                else
                    back_pressed = true;
            }
        }

        /// <summary>
        /// Leaves the scene when the back button was pressed.
        /// </summary>
        protected void update_return_scene()
        {
            if (back_pressed)
            {
                back_pressed = false;
                returnScene();
            }
        }

        virtual public void pre_draw() { }

        /// <summary>
        /// Scene screen drawing
        /// </summary>
        virtual public void draw()
        {
            Globals.Graphics.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            DrawBackTex();
            DrawWindows();
            if (transitioning)
                Globals.Graphics.spriteBatch.Draw(fadeTexture, new Rectangle(0, 0, w, h), Color.Black * transitionDelta);
            drawDarkOverlay();
            if (_paused && window_pausemenu != null)
                DrawOverlayWindow(window_pausemenu);
            Globals.Graphics.spriteBatch.End();
            if (!post_started)
            {
                post_started = true;
                post_start();
                StartTransitionIn();
            }
        }

        /// <summary>
        /// Set once post_start has run, after the first draw.
        /// </summary>
        protected bool post_started = false;

        virtual public void post_draw()
        {
            close_scene_update();
        }

        #region closing
        /// <summary>
        /// The scene to go to when this one closes; the scene below it means going back to it.
        /// </summary>
        protected Scene_Base scene_to_go;

        /// <summary>
        /// True once the scene has begun to close.
        /// </summary>
        protected bool finishScene;

        /// <summary>
        /// Begins to close the scene with the out-transition; close_scene_update then goes to
        /// scene_to_go.
        /// </summary>
        protected void close_scene()
        {
            finishScene = true;
            StartTransitionOut();
        }

        /// <summary>
        /// Goes to scene_to_go once it is set and no out-transition is running.
        /// </summary>
        protected void close_scene_update()
        {
            if (scene_to_go == null || transitioningOut)
                return;
            Scene_Base next = scene_to_go;
            scene_to_go = null;
            if (next == Globals.previous_scene)
                returnToBackGroundScene(false);
            else
                Globals.new_scene = next;
        }
        #endregion

        #region texts
        /// <summary>
        /// The name the player has on the game's server.
        /// </summary>
        public string UserDisplayName
        {
            get
            {
                return UserAccountInfo.UserName;
            }
        }

        /// <summary>
        /// A line of text to write with spriteBatch.Draw_Font1 and then place with draw_centered.
        /// </summary>
        protected StringBitmap GetBitmapOfString(string text)
        {
            return new StringBitmap(text);
        }

        protected sealed class StringBitmap
        {
            string text;
            Color color = Color.White;
            Vector2 offset;

            public StringBitmap(string text)
            {
                this.text = text;
            }

            /// <summary>
            /// The surface the text is written on: the bitmap itself.
            /// </summary>
            public StringBitmap spriteBatch
            {
                get
                {
                    return this;
                }
            }

            /// <summary>
            /// Writes text in the first font at (x, y) of the bitmap.
            /// </summary>
            public void Draw_Font1(int x, int y, string text, Color color)
            {
                this.text = text;
                this.color = color;
                this.offset = new Vector2(x, y);
            }

            /// <summary>
            /// Draws the bitmap's text centred across the rectangle, down by its y.
            /// </summary>
            public void draw_centered(int x, int y, int width, int height)
            {
                SpriteFont font = Globals.Fonts[0];
                Vector2 size = font.MeasureString(text);
                Vector2 position = new Vector2(x + offset.X + (width - size.X) / 2, y + offset.Y + (height - offset.Y - size.Y) / 2);
                MySpriteBatch batch = Globals.Graphics.spriteBatch;
                batch.Begin();
                batch.DrawString(font, text, position, color);
                batch.End();
            }
        }
        #endregion

        #region music and screens
        /// <summary>
        /// Set once the scene's music has begun to fade out for the scene's end.
        /// </summary>
        public bool finishJingles;

        /// <summary>
        /// Fades the music and the background sounds out.
        /// </summary>
        protected void fadeOutBgs()
        {
            finishJingles = true;
            global::RPG.AudioFile.Sound.bgm_fade(1000);
            global::RPG.AudioFile.Sound.stop_BGS(true);
        }

        /// <summary>
        /// Forgets the scene to go to, so that a new one can be set.
        /// </summary>
        protected void Reset_nextScene()
        {
            scene_to_go = null;
        }

        /// <summary>
        /// The screen the scene is shown on now: screen_type, or the one changed to.
        /// </summary>
        public Screen_Type current_screen
        {
            get
            {
                return changed_screen ?? screen_type;
            }
        }
        Screen_Type? changed_screen;

        protected void changeScreen(Screen_Type screen)
        {
            changed_screen = screen;
        }
        #endregion

        #region online procedures
        /// <summary>
        /// Set when the player asks to cancel the battle procedure running for this scene.
        /// </summary>
        public bool battle_procedure_cancel_requested;

        /// <summary>
        /// Set once the scene's procedure has gone through to its end.
        /// </summary>
        public bool full_process_has_terminated;

        /// <summary>
        /// Scenes that may break into this scene's initialization, e.g. with a new-mail popup.
        /// </summary>
        public List<Scene_Base> scenes_which_can_interrupt_initialization = new List<Scene_Base>();
        #endregion

        #region threads
        /// <summary>
        /// Worker threads started for this scene, e.g. server requests; forgotten when it ends.
        /// </summary>
        List<System.Threading.Thread> threads = new List<System.Threading.Thread>();

        public void add_thread(System.Threading.Thread thread)
        {
            lock (threads)
                threads.Add(thread);
        }
        #endregion

        protected void DrawWindows()
        {
            foreach (Window win in all_windows)
            {
                if (win.visible)
                    win.Draw();
            }
        }

        /// <summary>
        /// A plain texture for the transition fade, made on first use.
        /// </summary>
        static Texture2D fadeTexture
        {
            get
            {
                if (_fadeTexture == null)
                {
                    _fadeTexture = new Texture2D(Globals.Graphics.spriteBatch.GraphicsDevice, 1, 1);
                    _fadeTexture.SetData(new Color[] { Color.White });
                }
                return _fadeTexture;
            }
        }
        static Texture2D _fadeTexture;

        /// <summary>
        /// Processing when ending scene
        /// </summary>
        virtual public void terminate()
        {
            if (_paused)
                paused = false;
            foreach (Window win in all_windows)
                win.Dispose();
            all_windows.Clear();
            lock (threads)
                threads.Clear();
        }

        /// <summary>
        /// The skills that the scene has set for the actor it edits, not yet saved; a scene that
        /// edits no skills has none.
        /// </summary>
        internal virtual List<int> saveSkills()
        {
            return new List<int>();
        }

        /// <summary>
        /// Builds the list of skills that the scene shows again, after one was learned or
        /// discarded; a scene that shows none has nothing to build.
        /// </summary>
        internal virtual void create_skill_list()
        {
        }

        #region background
        /// <summary>
        /// Sets the screen as the world on the screen when pausing and used for other save
        /// </summary>
        public void snapshot_for_background()
        {
            GraphicsDevice device = Globals.Graphics.spriteBatch.GraphicsDevice;
            RenderTarget2D target = new RenderTarget2D(device, w, h);
            saveScreenTo(target);
            image = target;
        }

        #region onSaveFile
        public void onSaveData()
        {
        }


        public void onLoadData()
        {
        }

        #endregion

        virtual protected void saveScreenTo(RenderTarget2D target)
        {
            GraphicsDevice device = target.GraphicsDevice;
            device.SetRenderTarget(target);
            device.Clear(backColor);
            // The windows draw into the picture as they do on the screen.
            bool drawing = Globals.Graphics.drawing;
            Globals.Graphics.drawing = true;
            pre_draw();
            draw();
            Globals.Graphics.drawing = drawing;
            device.SetRenderTarget(null);
        }
        /// <summary>
        /// The picture the scene drew behind itself before it went to the background.
        /// </summary>
        Texture2D behind;

        /// <summary>
        /// Back on top of the stack: the picture taken for the scene above is no longer needed,
        /// and the scene's own background comes back.
        /// </summary>
        public void go_foreground()
        {
            if (image != null)
                image.Dispose();
            image = behind;
        }

        /// <summary>
        /// screen transition
        /// </summary>
        public void go_background()
        {
            // The picture in use is kept for the return; the new one, of this scene over it, is
            // for the scene above.
            behind = image;
            snapshot_for_background();
        }

        /// <summary>
        /// Draws a window over the dark overlay, above every window of the scene.
        /// </summary>
        protected void DrawOverlayWindow(Window win)
        {
            win.z = 1000;
            win.Draw();
        }
        #endregion

    }
}

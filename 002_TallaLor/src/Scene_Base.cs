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

        protected static void restore_gauges(List<Game_Battler> interpreter)
        {
        }

        /// <summary>
        /// Backing field for paused. The setter is where the pause menu gets shown or hidden.
        /// </summary>
        protected bool _paused;

        public bool paused
        {
            set
            {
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

        void showPauseMenu()
        {
        }

        public void returnToBackGroundScene(bool refresh)
        {
        }

        void hidePauseMenu()
        {
        }


        public void invalidatePauseMenu()
        {
        }

        public static Texture2D pauseMenuOverlay;
        void createPauseMenu()
        {
        }


        public void call_scene(Scene_Base scene)
        {
        }

        protected void updatePauseMenu()
        {
        }

        #region overlays
        private void showOverlay()
        {
        }

        void hideOverlay()
        {
        }

        void updateOverlay()
        {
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
        }

        protected void StartTransitionOut()
        {
        }

        protected void UpdateTransitions()
        {
        }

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
        }
        protected Texture2D image;
        internal void drawDarkOverlay()
        {
        }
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
        /// Scene screen update
        /// </summary>
        virtual public void Update()
        {
        }

        protected void update_return_scene()
        {
        }

        virtual public void pre_draw() { }

        /// <summary>
        /// Scene screen drawing
        /// </summary>
        virtual public void draw()
        {
        }

        virtual public void post_draw()
        {
        }

        protected void DrawWindows()
        {
        }

        /// <summary>
        /// Processing when ending scene
        /// </summary>
        virtual public void terminate()
        {
        }

        #region background
        /// <summary>
        /// Sets the screen as the world on the screen when pausing and used for other save
        /// </summary>
        public void snapshot_for_background()
        {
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
        }
        public void go_foreground()
        {
        }

        /// <summary>
        /// screen transition
        /// </summary>
        public void go_background()
        {
        }

        protected void DrawOverlayWindow(Window win)
        {
        }
        #endregion

    }
}

/*
 * Runs the game on iOS through the XNA Game loop. The constructor sets up the back buffer.
 * Initialize hooks the activation and exit events, calls base.Initialize (which runs LoadContent),
 * then sets the hardware limits, the language, the web services and the ad and achievement
 * providers. Each Update drives the network activity indicator and holds the game while it is
 * locked or resuming. Otherwise it calls update_internal, which runs queued actions, steps Globals
 * one or more times, updates sound and draws. Draw is empty, so a frame is drawn only when an
 * update runs.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using UIKit;

using Common;
using RPG;
using System.Threading;
using System.Collections.Concurrent;
using Xamarin.iOS;
using Foundation;
using ObjCRuntime;
using HockeyApp.iOS;

namespace TallaLor {
    public sealed class Game1 : Microsoft.Xna.Framework.Game {
#region XNA_Member
		static int mainThreadId;

		/// <summary>
		/// Logic steps per frame; update_internal multiplies this by 10 while Globals.autowin is
		/// set.
		/// </summary>
		public int updatePerFrame = 1;

		public GraphicsDeviceManager graphics;

		public SpriteBatch spriteBatch;

		/// <summary>
		/// The constructor sets this to the newest Game1.
		/// </summary>
		public static Game1 Instance1;

		/// <summary>
		/// The pointer on the game's window.
		/// </summary>
		internal static MouseCursor mouse = new MouseCursor();

		/// <summary>
		/// Challenge sections announced in the chat.
		/// </summary>
		internal static ChallengeSections challenge_sections = new ChallengeSections();

		/// <summary>
		/// Bottom of the band drawn over the top of the screen; the online screens write below it.
		/// </summary>
		internal static int _temporary_component_bottom;

		/// <summary>
		/// The batch the rank animation of the online arena is drawn with.
		/// </summary>
		internal static MySpriteBatch rank_batch
		{
			get
			{
				return Globals.Graphics.spriteBatch;
			}
		}

		public static bool ExitRequested = false;

		/// <summary>
		/// Frames still to wait after the game unlocks; lockgame_elapsed sets it to 10.
		/// </summary>
		static int resume_timer = 0;

		bool doUpdate = false;
		bool doDraw = false;
		bool first_frame = true;

		Texture2D ResumingTexture;
        /// <summary>
        /// Actions posted by RunOnUIThread, run in order at the start of the next update_internal.
        /// </summary>
        static Queue<System.Action> uiThreadActions = new Queue<System.Action>();
		/// <summary>
		/// Back buffer size and fullscreen come from ConstMy. The depth buffer keeps an 8-bit
		/// stencil, multisampling is off, and content loads from the Content folder.
		/// </summary>
		public Game1() {

			graphics = new GraphicsDeviceManager(this);

			graphics.PreferredBackBufferWidth = ConstMy.PIXEL_WIDTH;
			graphics.PreferredBackBufferHeight = ConstMy.PIXEL_HEIGHT;

			graphics.IsFullScreen = ConstMy.FULLSCREEN;
			graphics.PreferredDepthStencilFormat = DepthFormat.Depth24Stencil8;

			Content.RootDirectory = "Content";

			graphics.PreferMultiSampling = false;

            Instance1 = this;
		}

		#region private 

		private void Init_Web_Services()
		{
			Kkapture.ServerInterface.Load();
		}
        /// <summary>
        /// Nothing happens without a server checker. A stored authorisationStatus that is missing
        /// or not a number counts as not granted, and the stack check starts only when it is
        /// granted.
        /// </summary>
        private void Init_Notifications() {
            
			if (Kkapture.ServerInterface.Checker == null)
				return;

			NSUserDefaults defaults = NSUserDefaults.StandardUserDefaults;

			var authorisationStatusObject = defaults.ValueForKey(new NSString("authorisationStatus")) as NSNumber;
			DeviceUtility.notification_granted = authorisationStatusObject != null && authorisationStatusObject.BoolValue;


			if (DeviceUtility.notification_granted) {
				Kkapture.ServerInterface.Checker.StartStackCheck();
			}
        }


		#endregion

		/// <summary>
		/// The main thread id is captured first. base.Initialize runs LoadContent, so the content,
		/// options and first scene exist before ApplicationUtilities.Init sets the Globals limits
		/// and the providers are created.
		/// </summary>
		protected override void Initialize() {
			mainThreadId = Thread.CurrentThread.ManagedThreadId;

			Exiting += Game1_Exiting;

			this.Activated += Game1_Activated;
			this.Deactivated += Game1_Deactivated;

			base.Initialize();

			ApplicationUtilities.Init(this, this.graphics);

			Common.LocalDictionary.Set_Language_Code(Globals.original_culture.ToString());

			Init_Web_Services();

            Globals.AdProvider = AdProviderBase.CreateInstance(this);
			Globals.AchiProvider = AchievementProviderBase.CreateInstance(this);
		}

		/// <summary>
		/// Saves the options and cleans up the strings when the game exits; OnExiting also cleans
		/// the strings just before this event is raised.
		/// </summary>
		void Game1_Exiting(object sender, EventArgs e) {

            Globals.game_options.Dispose_Save();
            Globals.game_strings.Cleanup();
		}

        /// <summary>
        /// Keeps the screen awake and unlocks the game; the resume countdown set at deactivation
        /// still has to run out.
        /// </summary>
        void Game1_Activated(object sender, EventArgs e)
        {
			ApplicationUtilities.ScreenDimEnabled = false;
            ApplicationUtilities.LockGame = false;
        }

		void Game1_Deactivated(object sender, EventArgs e) {
			lockgame_elapsed();
			ApplicationUtilities.ScreenDimEnabled = true;
		}

		/// <summary>
		/// Locks the game, arms a countdown of 10 frames for the resume, and saves the options.
		/// </summary>
		void lockgame_elapsed () {

			ApplicationUtilities.LockGame = true;
			resume_timer = 10;

            Globals.game_options.Dispose_Save();
		}

		/// <summary>
		/// Runs inside base.Initialize, once the graphics device exists: the stores, the caches, the
		/// sound, the language, the saved options, the fonts and the first scene.
		/// </summary>
		protected override void LoadContent() {
			base.LoadContent();

			Globals.DeviceManager = graphics;
			Globals.Device = GraphicsDevice;
			// A separate content manager with the same services and root directory is kept in
			// Globals.
			Globals.Content = new MyContentManager(Services) { RootDirectory = Content.RootDirectory };
			spriteBatch = Globals.Graphics.spriteBatch;

			FileTools.Init(System.IO.Path.Combine(AppContext.BaseDirectory, Content.RootDirectory));
			Cache.initialize(new GameServices { GraphicsDevice = GraphicsDevice, graphics = graphics, spriteBatch = spriteBatch, contentManager = Content }, spriteBatch);
			AudioFile.Sound = new SoundManager();

			// The language of the culture when its dictionary is there, else English.
			Common.LocalDictionary.Set_Language_Code(Globals.original_culture.ToString());
			string code = Common.LocalDictionary.Language_Code;
			// When the culture's code has no .lcf dictionary under path_character, the language
			// falls back to English ("en").
			Vocab.lang = FileTools.Content.FileExists(Common.LocalDictionary.path_character + code + ".lcf") ? code : "en";
			Vocab.Load();

			// Saved options are read only when the file exists; the volumes are applied either
			// way, from defaults on a first run.
			if (FileTools.Saves.FileExists(Game_Options.OPTIONS_FILE))
				using (var reader = new System.IO.BinaryReader(FileTools.Saves.OpenStreamRead(Game_Options.OPTIONS_FILE)))
					Globals.game_options.binary_read(reader);
			Globals.game_options.applyVolumes();

			// Builds the view matrices, then the half-transparent pixel and the fonts, and finally
			// pushes and starts the content download scene as the first scene.
			Globals.Initialize(true);
			Globals.CreateBlack();
			Globals.LoadInitialTextures();
			Globals.scene_stack_push(new Scene_ContentDownload());
		}

		protected override void UnloadContent() {
		}

        protected override void Update(GameTime gameTime)
        {
            // The indicator shows while network_active is above zero and hides once it reaches
            // zero; each frame here and each logic step in update_internal takes one from it.
            int prev_active = UIApplication.SharedApplication.NetworkActivityIndicatorVisible ? 1 : 0;

            if (Globals.game_options.network_active > 0)
            {
                if(!UIApplication.SharedApplication.NetworkActivityIndicatorVisible) 
					UIApplication.SharedApplication.NetworkActivityIndicatorVisible = true;
                Globals.game_options.network_active--;
            }
            else
            {
                if (UIApplication.SharedApplication.NetworkActivityIndicatorVisible ||
                    prev_active > 0)
					UIApplication.SharedApplication.NetworkActivityIndicatorVisible = false;
            }

			doUpdate = false;

			// While the game is locked no logic runs and the resume countdown is frozen.
			if(ApplicationUtilities.LockGame) {
				// do nothing
			}else{
				// With resume_timer at 10 after deactivation, each unlocked frame counts it down.
				// On the ninth frame it reaches 1 and the Resumed handlers run; on the tenth it
				// reaches 0 and updates start again.
				if(resume_timer > 0) resume_timer--;
				if(resume_timer == 1) {

					ApplicationUtilities.onResumed();
				}
				if(resume_timer > 0) {
				}else{
					doUpdate = true;
				}
			}

			// Reapplies the locked fullscreen state when the status bar has reappeared.
			if (Globals.Fullscreen_Resolution_locked && !UIApplication.SharedApplication.StatusBarHidden)
				Globals.goFullScreen();

			if (doUpdate) {
				update_internal(gameTime);
			}

			doDraw = true;
		}

        internal void update_internal(GameTime gameTime)
        {
            Globals.ElapsedGameTime = gameTime.ElapsedGameTime;
            // Actions queued by RunOnUIThread during this loop run in the same drain.
            while (uiThreadActions.Count > 0)
            {
                var act = uiThreadActions.Dequeue();
                act();
            }

            // Under autowin each frame runs ten times the steps, e.g. updatePerFrame 1 gives 10
            // steps. Each step has its own draw-context reset and Globals.Update.
            int updatePerFrame_checked = Globals.autowin ? updatePerFrame * 10 : updatePerFrame;

            for (int i = 0; i < updatePerFrame_checked; i++)
            {
                DrawContext.Reset();

				int prev_active = UIApplication.SharedApplication.NetworkActivityIndicatorVisible ? 1 : 0;
                // Public data is updated before Globals.Update in every step.
                Globals.net_publicData.Update();

                Globals.Update();

				if (Globals.game_options.network_active > 0)
				{
					if(!UIApplication.SharedApplication.NetworkActivityIndicatorVisible) 
						UIApplication.SharedApplication.NetworkActivityIndicatorVisible = true;
					Globals.game_options.network_active--;
				}
				else
				{
					if (UIApplication.SharedApplication.NetworkActivityIndicatorVisible ||
						prev_active > 0)
						UIApplication.SharedApplication.NetworkActivityIndicatorVisible = false;
				}

            }

            // Sound advances once per frame by the real elapsed time, however many steps ran.
            AudioFile.Sound.update((float)gameTime.ElapsedGameTime.TotalSeconds);

            // Drawing happens here, so a frame that skips update_internal draws nothing new.
            DoDraw();
        }


        private void updateCallFullscreen() {
			Globals.goFullScreen();
        }

		void Draw_Locked() {
		}

		/// <summary>
		/// Left empty because the frame is drawn by DoDraw at the end of update_internal.
		/// </summary>
		protected override void Draw(GameTime gameTime) {
        }

		static void DrawGame()
		{

		}
		/// <summary>
		/// Draws the top scene, then forces the screen draw context so later drawing targets the
		/// screen.
		/// </summary>
		void DoDraw()
		{
			DrawContext.Reset();
			Globals.Draw();

            DrawContext.ForceScreenDrawContext();
		}

        /// <summary>
        /// Defers the action to the start of the next update_internal on the game thread; nothing
        /// runs while the game is locked or resuming.
        /// </summary>
        public static void RunOnUIThread(System.Action action)
        {
            uiThreadActions.Enqueue(action);
        }

		/// <summary>
		/// The strings are cleaned before base.OnExiting raises Exiting, which then runs
		/// Game1_Exiting.
		/// </summary>
		protected override void OnExiting(object sender, ExitingEventArgs args) {

			Globals.game_strings.Cleanup();

			base.OnExiting(sender, args);
		}

		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
		}

		private void init_console() {
        }
        #endregion
    }
}

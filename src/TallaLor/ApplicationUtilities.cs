/*
 * Static bridge from the game to iOS services. Game1.Initialize passes the game and the graphics
 * manager to Init, which also fixes map and content limits in Globals. The other members open the
 * store, the rating prompt or a web link, request exit and keep the screen awake. They also track
 * the lock state: Game1 sets LockGame on deactivation and clears it on activation, and onResumed
 * clears it again and raises the Resumed event.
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
using Xamarin.iOS;
using Xamarin;
using Foundation;
using Microsoft.Xna.Framework.GamerServices;
using AppStoreReviewPrompter;

namespace TallaLor {
    public static class ApplicationUtilities {
        private static GraphicsDeviceManager graphics;
        private static Action onResume;

		public static bool LockGame = false;

		private static Game1 game = null;


		static bool _dimEnabled = true;

		public static void Init(Game1 game2, GraphicsDeviceManager graphics2) {

			game = game2;
			graphics = graphics2;
			SetupByIOSHW();
		}

		public static void SetGraphic() {
        }

		/// <summary>
		/// Fixed limits for this device family: 50 secrets, equipment tier 6, tile limits of 17 and
		/// 13, and maps up to 512 by 256.
		/// </summary>
		private static void SetupByIOSHW() {

            Globals.max_secrets = 50;
            Globals.max_equipment_tier = 6;

			Globals.tile_width_limit = 17;
			Globals.tile_height_limit = 13;
			Globals.mapMaxWidth = 512;
			Globals.mapMaxHeight = 256;
		}

		/// <summary>
		/// The options are saved before the store URL opens and the app leaves the foreground.
		/// </summary>
		internal static void open_buy_screen() {
            Globals.game_options.Dispose_Save();
			UIApplication.SharedApplication.OpenUrl(new NSUrl(@ConstMy.App_URL));
		}
		internal static void open_rate_screen() {
			ARPrompter.PromptForRating();
		}
		/// <summary>
		/// UIKit must be called on the main thread, so the open is posted there and may run after
		/// this method returns.
		/// </summary>
		internal static void open_http(string http) {
			UIApplication.SharedApplication.InvokeOnMainThread(delegate()
			{
             
				UIApplication.SharedApplication.OpenUrl(new NSUrl(@http));
			});
		}

		/// <summary>
		/// Only sets a flag; no exit happens here.
		/// </summary>
		internal static void ExitGame() {
			Game1.ExitRequested = true;
		}

		/// <summary>
		/// Game1.Update calls this when the resume countdown reaches 1; it clears the lock and then
		/// calls every Resumed handler.
		/// </summary>
		internal static void onResumed() {
            ApplicationUtilities.LockGame = false;
            if (onResume != null)
                onResume();
        }

		internal static void restart_game()
		{
		}
        /// <summary>
        /// True lets iOS dim the screen when idle and false keeps it awake. Game1 writes false on
        /// activation and true on deactivation, and a repeated write of the same value is skipped.
        /// </summary>
        public static bool ScreenDimEnabled {
            set {
                if(_dimEnabled == value) return;
                UIApplication.SharedApplication.IdleTimerDisabled = !value;
                _dimEnabled = value;
            }
        }

        internal static void OpenTranslation(FixedList<string> list)
        {
        }

        /// <summary>
        /// Handlers are chained on onResume, so onResumed calls them in the order they were added.
        /// </summary>
        public static event Action Resumed
        {
            add { onResume = (Action)Delegate.Combine(onResume, value); }
            remove { onResume = (Action)Delegate.Remove(onResume, value); }
        }
    }
}

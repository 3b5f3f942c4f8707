/*
 * Reports achievements to Game Center on iOS. Connect starts sign-in by installing an
 * authentication handler, which shows any sign-in view that Game Center supplies. Connected reads
 * the local player's authentication. Progress is sent as a percentage on the main thread through
 * GameCenterManager, which also resets achievements. Disconnecting is not offered.
 */
using GameKit;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using UIKit;

namespace TallaLor
{
    public sealed class AchievementProvider : AchievementProviderBase
    {
        Dictionary<int, string> id_to_apple_identifier;
        GameCenterManager gameCenterManager = new GameCenterManager();

        public AchievementProvider(Game1 game)
        {
            id_to_apple_identifier = new Dictionary<int, string>();
        }


        public override bool CanDisconnect
        {
            get
            {
                return false;
            }
        }
        public override void Connect()
        {
            // A second sign-in is skipped when the local player is already authenticated.
            if (Connected) return;
            initGameCenter(true);
        }
        public override bool Connected
        {
            get
            {
                return GKLocalPlayer.LocalPlayer.Authenticated;
            }
        }
        public override void publish_steps(int achi_id, int steps, int max_steps)
        {
			UIApplication.SharedApplication.InvokeOnMainThread(delegate
			{
				var identifier = id_to_apple_identifier[achi_id];

				// Game Center counts in percent, e.g. steps 3 of max_steps 4 gives 75. Only rising
				// progress is reported, so it cannot move backwards.
				gameCenterManager.submitAchievement(identifier, steps * 100.0 / max_steps, identifier);
			});

        }
        public override void reset_achievements()
        {
            gameCenterManager.resetAchievements();
        }
        public void initGameCenter(bool force_login)
        {
            // Setting the handler starts the sign-in.
            setAuthenticateHandler();
        }
        /// <summary>
        /// Game Center calls this handler with a view controller when sign-in needs the player's
        /// input; with no controller there is nothing to show.
        /// </summary>
        void setAuthenticateHandler(){
			GKLocalPlayer.LocalPlayer.AuthenticateHandler =
			(viewController, error) =>
			{
				if (viewController != null)
				{
					var baseVC = UIApplication.SharedApplication.KeyWindow.RootViewController;
					// UIKit will not present from a controller that is already presenting another,
					// so the sign-in view goes over the root's presented controller, or over the
					// root when nothing is presented.
					var currVC = baseVC.PresentedViewController ?? baseVC;
					currVC.PresentViewController(viewController, true, null);
				}
			};
        }
    }
}

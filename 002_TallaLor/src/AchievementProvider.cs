using GameKit;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using UIKit;

namespace TallaLor
{
    /// <summary>
    /// Reports achievement progress to Game Center. Maps game achievement ids to Game Center
    /// identifiers through id_to_apple_identifier.
    /// </summary>
    public sealed class AchievementProvider : AchievementProviderBase
    {
        Dictionary<int, string> id_to_apple_identifier;
        GameCenterManager gameCenterManager = null;

        /// <summary>
        /// The game argument is not used. The map starts empty, so lookups throw until entries are
        /// added.
        /// </summary>
        public AchievementProvider(Game1 game)
        {
            id_to_apple_identifier = new Dictionary<int, string>();
        }


        /// <summary>
        /// Game Center sign-in cannot be ended from inside the app.
        /// </summary>
        public override bool CanDisconnect
        {
            get
            {
                return false;
            }
        }
        public override void Connect()
        {
            // Connect is a no-op once the local player is authenticated.
            if (Connected) return;
            initGameCenter(true);
        }
        public override bool Connected
        {
            get
            {
                return GameCenterManager.LocalPlayer.IsAuthenticated;
            }
        }
        /// <summary>
        /// Runs on the main thread because Game Center UI and submission go through UIKit. An
        /// unknown achi_id throws KeyNotFoundException inside the delegate.
        /// </summary>
        public override void publish_steps(int achi_id, int steps, int max_steps)
        {
			UIApplication.SharedApplication.InvokeOnMainThread(delegate
			{
				var identifier = id_to_apple_identifier[achi_id];

				var achi = GameCenterManager.GetAchievementByIdentifier(identifier);

				// Completed achievements are never resubmitted, so progress cannot move backwards.
				if (achi.IsCompleted) return;

				// This is a 0 to 1 fraction, e.g. steps 3 of max_steps 4 gives 0.75. If max_steps
				// is 0, the float division yields infinity or NaN instead of throwing.
				achi.PercentComplete = steps / (float)max_steps;
				achi.ShowsCompletionBanner = true;

				// The explicit notification fires only on exact equality, so steps above max_steps
				// show no banner.
				if (steps == max_steps)
					GameCenterManager.ShowAchievementCompleteNotificationForAchievement(achi);

				achi.SubmitAchievementAsync();
			});

        }
        /// <summary>
        /// Only completed achievements are reset. Partial progress is left as it is.
        /// </summary>
        public override void reset_achievements()
        {
            foreach (var pair in id_to_apple_identifier)
            {
                string identifier = pair.Value;

                var achi = GameCenterManager.GetAchievementByIdentifier(identifier);
                if (!achi.IsCompleted) continue;

                achi.ResetAchievementAsync();
            }
        }
        /// <summary>
        /// force_login is not read.
        /// </summary>
        public void initGameCenter(bool force_login)
        {
            gameCenterManager = GameCenterManager.SharedManager;

            // The handler must be attached before Authenticate so the first authentication result
            // is not missed.
            setAuthenticateHandler();

            GameCenterManager.Authenticate();
        }
        void setAuthenticateHandler(){
			// Each call adds another handler. Calling initGameCenter repeatedly stacks handlers.
			GameCenterManager.AuthenticationChanged +=
			(isAuthenticated, viewController, error) =>
			{
				if (gameCenterManager.ShouldShowAuthenticationController)
				{
					var baseVC = UIApplication.SharedApplication.KeyWindow.RootViewController;
					// Presents on top of any controller already shown, because UIKit cannot
					// present from a controller that is already presenting.
					var currVC = baseVC.PresentedViewController ?? baseVC;
					currVC.PresentViewController(viewController, true, null);
				}
				else if (GameCenterManager.LocalPlayer.IsAuthenticated)
					GameCenterManager.RetrieveAchievementMetadataAsync();
			};
        }
    }
}

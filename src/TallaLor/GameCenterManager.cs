using Foundation;
using UIKit;
using GameKit;
using System.Runtime.CompilerServices;

namespace TallaLor
{
	/// <summary>
	/// Reports achievement progress to Game Center and remembers fully earned ones for the rest of
	/// this instance's life.
	/// </summary>
	public sealed class GameCenterManager
	{
		/// <summary>
		/// This dictionary caches the achievements already earned, so that reporting them again does not
		/// contact Apple's system.
		/// </summary>
        private NSMutableDictionary earnedAchievementCache;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public GameCenterManager()
		{
			earnedAchievementCache = null;
		}


		/// <summary>
		/// Submits a new achievement to Game Center.
		/// </summary>
		/// <param name="identifier">The unique ID of the achievement.</param>
		/// <param name="percentComplete">The progress the user has made.</param>
		/// <param name="achievementName">Text to be displayed in a console, if the achievement fails to report.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
        public void submitAchievement(string identifier, double percentComplete, string achievementName)
		{
			// Without an authenticated local player nothing is reported and nothing is cached.
			if (!GKLocalPlayer.LocalPlayer.Authenticated)
				return;

			//find an existing achievement or make a new one
			GKAchievement achievementToSubmit = null;
			if (earnedAchievementCache == null)
				achievementToSubmit = new GKAchievement(identifier);
			else
			{
				// A cached achievement keeps its recorded percentage, so the check below skips
				// re-reporting it.
				if (earnedAchievementCache[new NSString(identifier)] != null)
				{
					achievementToSubmit = (GKAchievement)earnedAchievementCache[new NSString(identifier)];
				}
				else
				{
					achievementToSubmit = new GKAchievement(identifier);
				}
			}

			//only report this achievement if it's new
			if (percentComplete > achievementToSubmit.PercentComplete)
			{
				// Only progress that rises is reported; equal or lower values are dropped.
				achievementToSubmit.PercentComplete = percentComplete;

				void achievementReportingHasResult(NSError error)
				{
					if (error == null)
					{
						// Only 100 percent completions enter the cache, and only after Game Center
						// reports no error.
						if (percentComplete >= 100.0d)
						{
							//add this achievement to our cache of earned achievements
							if (earnedAchievementCache == null)
							{
								earnedAchievementCache = new NSMutableDictionary();
							}

							earnedAchievementCache[new NSString(achievementToSubmit.Identifier)] = achievementToSubmit;
						}
					}
				}

				//submit the achievement to Apple
				achievementToSubmit.ReportAchievement(achievementReportingHasResult);
			}
		}

		/// <summary>
		/// Resets all Game Center achievements. Also clears all local cache of achievement data.
		/// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void resetAchievements()
		{
			//clear our cache and clear all achievement data from Game Center
			earnedAchievementCache = null;

			//clear all progress saved on Game Center
			GKAchievement.ResetAchievements((NSError error) =>
			{
			});
		}
	}
}

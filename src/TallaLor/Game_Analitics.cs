using System;
using System.Collections.Generic;

namespace TallaLor
{
	/// <summary>
	/// Reports play to the analytics service: gameplay stats every five minutes of play time (60 frames a
	/// second), and the time spent in the app every ten minutes.
	/// </summary>
	public sealed class Game_Analitics
	{
		const int STATS_FRAMES = 60 * 60 * 5;
		static readonly TimeSpan PARTICIPATION_INTERVAL = TimeSpan.FromMinutes(10);
		long last_stats_frame;
		DateTime session_start = DateTime.UtcNow;
		DateTime last_participation = DateTime.UtcNow;
		public int steps;

		public bool ShouldPublishGameplayStats()
		{
			return Globals.Graphics.frame_count - last_stats_frame >= STATS_FRAMES;
		}

		public void PublishGameplayStats()
		{
			last_stats_frame = Globals.Graphics.frame_count;
			Flurry.Analytics.iOS.Flurry.LogEvent("GameplayStats", new Dictionary<string, string> {
				{ "PlayTime", Convert.ToString(last_stats_frame / 60) },
				{ "Steps", Convert.ToString(steps) },
				{ "MapId", Convert.ToString(Globals.game_map._map_id) } });
		}

		public bool ShouldPublishTimeParticipation()
		{
			return DateTime.UtcNow - last_participation >= PARTICIPATION_INTERVAL;
		}

		public void PublishTotalParticipationTime()
		{
			last_participation = DateTime.UtcNow;
			Flurry.Analytics.iOS.Flurry.LogEvent("TotalParticipationTime", new Dictionary<string, string> {
				{ "Seconds", Convert.ToString((long)(last_participation - session_start).TotalSeconds) } });
		}
	}
}

// Stand-in for Xamarin.iOS GameKit (Game Center): the local player signs in when its handler is set; reported achievement progress is kept in memory.
using System;
using System.Collections.Generic;
using Foundation;
using UIKit;

namespace GameKit
{
	public class GKLocalPlayer : NSObject
	{
		public static readonly GKLocalPlayer LocalPlayer = new GKLocalPlayer();

		public bool Authenticated { get; private set; }

		public Action<UIViewController, NSError> AuthenticateHandler
		{
			set
			{
				Authenticated = true;
				value(null, null);
			}
		}
	}

	public class GKAchievement : NSObject
	{
		// Game Center's record: the highest percentage reported per identifier.
		internal static readonly Dictionary<string, double> reported = new Dictionary<string, double>();

		public GKAchievement(string identifier) { Identifier = identifier; }

		public string Identifier { get; }
		public double PercentComplete { get; set; }

		public void ReportAchievement(Action<NSError> completionHandler)
		{
			double previous;
			reported.TryGetValue(Identifier, out previous);
			reported[Identifier] = Math.Max(previous, PercentComplete);
			completionHandler?.Invoke(null);
		}

		public static void ResetAchievements(Action<NSError> completionHandler)
		{
			reported.Clear();
			completionHandler?.Invoke(null);
		}
	}
}

// Stand-in for the AppStoreReviewPrompter component (ARPrompter): the rating prompt is written to the console.
using System;

namespace AppStoreReviewPrompter
{
	public static class ARPrompter
	{
		public static void PromptForRating()
		{
			Console.WriteLine("Rate this app");
		}
	}
}

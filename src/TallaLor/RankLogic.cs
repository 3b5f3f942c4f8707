using System;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using RPG;

namespace TallaLor
{
	/// <summary>
	/// The player's standing in the online arena and the animation of a ranked result: the rank
	/// points counting from before the battle to now, and the jump to a new rank.
	/// </summary>
	internal static class RankLogic
	{
		internal sealed class RankActor
		{
			/// <summary>
			/// The player's rank points now.
			/// </summary>
			public int rp
			{
				get
				{
					return SocialUtilities.RankPoint;
				}
			}
		}

		public static readonly RankActor actor = new RankActor();

		/// <summary>
		/// The player's rank (1 the first) in the ladder the server sent, 1 when not in it.
		/// </summary>
		public static int currentRank
		{
			get
			{
				if (SocialUtilities.classifica != null)
					foreach (Item_Classifica row in SocialUtilities.classifica)
						if (row.display_name == UserAccountInfo.UserName)
							return Math.Max(1, row.rank);
				return 1;
			}
		}

		/// <summary>
		/// The rank points before the battle's result.
		/// </summary>
		public static int previousRP
		{
			get
			{
				return SocialUtilities.rpo;
			}
		}

		public static bool startVictory_Animation;

		static MySpriteBatch batch;
		static int jump_from, jump_to;
		static int frame;

		/// <summary>
		/// Begins the jump from one rank to another, drawn with batch.
		/// </summary>
		public static void rankJump(MySpriteBatch batch, int from, int to)
		{
			RankLogic.batch = batch;
			jump_from = from;
			jump_to = to;
			frame = 0;
		}

		/// <summary>
		/// The jump is shown: the music of the new rank plays.
		/// </summary>
		public static void play_rank_music()
		{
			CommonContent.Bgm.play(CommonContent.Bgm.GameRank[Math.Min(jump_to, CommonContent.Bgm.GameRank.Length) - 1]);
		}

		/// <summary>
		/// Draws the rank points counting up from previousRP to the points now, and the rank
		/// jump while it runs; gives the height of a line, negative while a jump is drawn.
		/// </summary>
		public static int draw_on_screen_arena()
		{
			frame++;
			int shown = previousRP + (int)((actor.rp - previousRP) * Math.Min(1f, frame / 60f));
			if (batch == null)
				batch = Globals.Graphics.spriteBatch;
			var font = Globals.Fonts[0];
			int line = font.LineSpacing;
			batch.Begin();
			batch.DrawString(font, shown + " RP", new Vector2(16, Game1._temporary_component_bottom + 2 * line), Color.White);
			bool jumping = jump_to > jump_from && frame < 120;
			if (jumping)
				batch.DrawString(font, "Rank " + jump_from + " -> " + jump_to, new Vector2(16, Game1._temporary_component_bottom + 3 * line), Color.Gold);
			batch.End();
			return jumping ? -line : line;
		}
	}

	/// <summary>
	/// The sounds and the music of the online and start-up screens.
	/// </summary>
	internal static class CommonContent
	{
		internal enum Sounds
		{
			Cancel,
		}

		public static void Play(Sounds sound)
		{
			switch (sound)
			{
			case Sounds.Cancel:
				AudioFile.Sound.play_cancel();
				break;
			}
		}

		internal static class Bgm
		{
			/// <summary>
			/// The music of each arena rank, the first rank first.
			/// </summary>
			public static readonly string[] GameRank = { "Rank1", "Rank2", "Rank3", "Rank4" };

			/// <summary>
			/// Set while the music plays past the memory of the map's music.
			/// </summary>
			public static bool byPassMem;

			public static void play(string name)
			{
				byPassMem = true;
				AudioFile.Sound.play_BGM(name, 100, 100);
			}
		}
	}

	internal static class CommonMethods
	{
		/// <summary>
		/// The English ordinal suffix of a number: 1st, 2nd, 3rd, 4th, 11th, 21st...
		/// </summary>
		public static string getOrdinalIndicator(int number)
		{
			int last_two = number % 100;
			if (last_two >= 11 && last_two <= 13)
				return number + "th";
			switch (number % 10)
			{
			case 1:
				return number + "st";
			case 2:
				return number + "nd";
			case 3:
				return number + "rd";
			default:
				return number + "th";
			}
		}
	}

	internal static class General
	{
		/// <summary>
		/// A call made later, on the game's update.
		/// </summary>
		internal sealed class OnComplet
		{
			readonly Action callback;

			public OnComplet(Action callback)
			{
				this.callback = callback;
			}

			/// <summary>
			/// Makes the call after the given seconds.
			/// </summary>
			public void delay(float seconds)
			{
				Task.Delay(TimeSpan.FromSeconds(Math.Max(0f, seconds))).ContinueWith(t => Globals.RunOnNextUpdate(callback));
			}
		}
	}

	internal static class BattleEngine
	{
		internal static class BattleContainer
		{
			/// <summary>
			/// The result of the last ranked battle, kept until its screen ends.
			/// </summary>
			public static BattleResult Victory_result;

			public static void Victory_result_destroy()
			{
				Victory_result = null;
			}
		}
	}
}

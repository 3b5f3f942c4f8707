/*
 * Plain data for one fought battle: a hash id, DN and rank for both sides, and completed.
 */
namespace TallaLor
{
	internal sealed class FoughtBattle
	{
		public string hash_id;
		public string attack_DN;
		public int attack_rank;
		public string opponent_DN;
		public int opponent_rank;
		public int completed;
	}
}

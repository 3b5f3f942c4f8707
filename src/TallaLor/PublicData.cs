namespace TallaLor
{
	/// <summary>
	/// What another player publishes for challenge and online battles; PublicActorData is the
	/// part that stands for one of that player's actors.
	/// </summary>
	public sealed class PublicData
	{
		public sealed class PublicActorData
		{
		}
	}
}

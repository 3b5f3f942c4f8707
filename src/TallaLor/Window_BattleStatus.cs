namespace TallaLor
{
	/// <summary>
	/// The party in battle, a column for each member: his state icon, name and class, then his HP
	/// and MP with their gauges.
	/// </summary>
	internal sealed class Window_BattleStatus : Window_Base
	{
		public Window_BattleStatus(int x, int y, int width, int height) : base(x, y, width, height)
		{
		}

		public sealed override void Draw()
		{
			this.DrawBackGround();
			// Four members are shown, as the battle's sprites hold them.
			int column = this.contents_width / 4;
			int i = 0;
			foreach (Game_Actor actor in Globals.game_party.members)
			{
				int x = i++ * column;
				this.draw_actor_state_compact_on_selection(x, 0, actor);
				this.draw_actor_hp(actor, x + 32 - 7, 40, 72 + 16);
				this.draw_actor_hp_gauge(actor, x + 32 - 7, 40, 72 + 16);
				this.draw_actor_mp(actor, x + 32 - 7, 64, 72 + 16);
				this.draw_actor_mp_gauge(actor, x + 32 - 7, 64, 72 + 16);
			}
		}
	}
}

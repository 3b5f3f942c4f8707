namespace TallaLor
{
	using System.Xml.XPath;
	using System.Xml.Serialization;
	
	using Microsoft.Xna.Framework;
	
	
	
	/// <summary>
	/// Battle counterpart of a map set. Setup and update run their steps in a fixed order, events
	/// before scroll and parallax.
	/// </summary>
	public sealed class Game_Battle : Game_Set
	{
		/// <summary>
		/// Initializes a new instance of the Game_Battle class.
		/// </summary>
		public Game_Battle() : base()
		{
			initialize();
		}
		
		public void initialize()
		{
			screen			= new Game_Screen();
			eventClones		= new SDictionary<int, Game_EventClone>();
			setup_events();
			setup_scroll();
			setup_parallax();
		}
		
		public void setup(int map_id)
		{
			setup_events();
			// Battles always start with the display at the origin.
			setup_scroll();
			setup_parallax();
		}
		
		/// <summary>
		/// A battle starts with no events of its own; setup_event adds them.
		/// </summary>
		public void setup_events()
		{
			events				= new SDictionary<int, Game_Event>();
			si_update_events	= new SDictionary<int, Game_Event>();
			no_update_events	= new SDictionary<int, Game_Event>();
		}
		
		/// <summary>
		/// Adds the event; only an active one is updated each frame.
		/// </summary>
		private void setup_event(RPG.Event @event, bool active)
		{
			Game_Event e		= new Game_Event(map_id, @event);
			events[@event.id]	= e;
			if (active)
				si_update_events[@event.id]	= e;
			else
				no_update_events[@event.id]	= e;
		}
		
		public void setup_scroll()
		{
			set_display_pos(0, 0);
		}
		
		public void setup_parallax()
		{
			parallax_name		= "";
			parallax_loop_x		= false;
			parallax_loop_y		= false;
			parallax_sx			= 0;
			parallax_sy			= 0;
			parallax_x			= 0;
			parallax_y			= 0;
		}
		
		public void set_display_pos(int x, int y)
		{
			display_x			= x;
			display_y			= y;
			parallax_x			= x;
			parallax_y			= y;
		}
		
		internal int map_id
		{
			get
			{
				// A battle has no map of its own, so this is always 0.
				return 0;
			}
		}
		
		public void refresh()
		{
			foreach (Game_Event e in events.Values)
				e.refresh();
		}

		public void update()
		{
			update_events();
			update_parallax();
		}
		
		public void update_events()
		{
			foreach (Game_Event e in si_update_events.Values)
				e.update();
		}
		
		/// <summary>
		/// A looping parallax scrolls by its speed each frame.
		/// </summary>
		public void update_parallax()
		{
			if (parallax_loop_x)
				parallax_x	+= parallax_sx * 4;
			if (parallax_loop_y)
				parallax_y	+= parallax_sy * 4;
		}
		
		/// <summary>
		/// The gold that the day's battle of each troop level is worth: the gold of the enemy of
		/// that level (troop levels run over the enemies, the last one being the last boss).
		/// </summary>
		internal static int[] dailyBattleRewards
		{
			get
			{
				var enemies	= Database.enemies_data.GetData();
				int[] rewards	= new int[enemies.Count + 1];
				foreach (var e in enemies)
					if (e.Key >= 0 && e.Key < rewards.Length)
						rewards[e.Key]	= e.Value.gold;
				return rewards;
			}
		}
	}
}

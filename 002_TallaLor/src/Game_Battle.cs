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
		}
		
		public void setup(int map_id)
		{
			setup_events();
			// Battles always start with the display at the origin.
			setup_scroll();
			setup_parallax();
		}
		
		public void setup_events()
		{
		}
		
		private void setup_event(RPG.Event @event, bool active)
		{
		}
		
		public void setup_scroll()
		{
			set_display_pos(0, 0);
		}
		
		public void setup_parallax()
		{
		}
		
		public void set_display_pos(int x, int y)
		{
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
		}

		public void update()
		{
			update_events();
			update_parallax();
		}
		
		public void update_events()
		{
		}
		
		public void update_parallax()
		{
		}
	}
}

using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using RPG;

namespace TallaLor
{
	internal sealed class Window_Gold : Window_Base
	{

		private int nVarItems;

		private int[] varItems;

		private List<int> items;

		private int w;

		internal int close_timer;

		/// <summary>
		/// Width of the gold window.
		/// </summary>
		internal const int width_window_gold = 160;

		public Window_Gold()
		{
			this.items = new List<int>();
		}

		public void initialize(int item_number, int item_max)
		{
			this.initialize(new Rectangle(10, 10, Window_Gold.width_window_gold, Configuration.DefaultMessageHeight));
		}

		public sealed override void Update()
		{
			base.Update();
		}

		/// <summary>
		/// The party's gold with its unit, and under it the names of the items added.
		/// </summary>
		public sealed override void Draw()
		{
			this.DrawBackGround();
			this.draw_text(0, 0, this.contents_width, Window_Base.WLH, Globals.game_party.gold + " " + Vocab.gold, this.normal_color, RGSS_VAChar.Right);
			for (int i = 0; i < this.items.Count; i++)
				this.draw_item_name(Database.items_data.GetData()[this.items[i]], 0, (i + 1) * Window_Base.WLH);
		}
        
		/// <summary>
		/// Adds an item (by id) to the ones shown.
		/// </summary>
		internal void add(int item_id)
		{
			this.items.Add(item_id);
		}

		public sealed override void close()
		{
			// If items is null, this throws before Any is called.
			if (!this.items.Any())
				return;
		}

		public sealed override void open()
		{
		}
	}
}

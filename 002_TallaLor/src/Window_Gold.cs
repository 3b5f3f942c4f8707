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

		public Window_Gold()
		{
		}

		public void initialize(int pitem_num, int pitem_max)
		{
			this.initialize(new Rectangle(10, 10, Window_Gold.width_window_gold, Configuration.DefaultMessageHeight));
		}

		public sealed override void Update()
		{
			base.Update();
		}

		public sealed override void Draw()
		{
		}
        
		internal void add(int p0)
		{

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

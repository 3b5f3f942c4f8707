using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TallaLor
{
	internal sealed class Window_LadderInfo : Window_Base
	{
		public Game_PublicTable user_public_table;
		private Item_Classifica _item_classifica;

		public Item_Classifica item_classifica
		{
			set
			{
				_item_classifica = value;
			}
		}

		/// <summary>
		/// The same data string is parsed both as a public table and as a ranking row.
		/// </summary>
		private void show_data(string data)
		{
			this.user_public_table =  new Game_PublicTable(data);
			this.item_classifica = new Item_Classifica(data);
		}

		public Window_LadderInfo(Rectangle p0) : base(p0)
		{
		}

		public sealed override void Draw()
		{
			
		}
	}
}

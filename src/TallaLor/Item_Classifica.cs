/*
 * Parses one ';'-separated ladder row into position, display name, points and rank.
 */
using System;
using Microsoft.Xna.Framework;

namespace TallaLor
{
	public sealed class Item_Classifica
	{
		public int posizione;
		public string display_name;
		public int punti;
		public int rank;

		public Item_Classifica(string row)
		{
			// Fields 1 and 3 are skipped; a row with fewer than six fields makes an index throw.
			string[] fields = row.Split(new char[] { ';' });
			this.posizione = Convert.ToInt32(fields[0]);
			this.display_name = fields[2];
			this.punti = Convert.ToInt32(fields[4]);
			this.rank = Convert.ToInt32(fields[5]);
		}


    }
}

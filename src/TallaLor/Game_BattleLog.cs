/*
 * Collects battle log messages in order. After each added line it trims the oldest so that no more
 * than maxLines remain, and Clear empties the list.
 */
namespace TallaLor
{
	using System.Collections.Generic;
	
	using System.Xml.XPath;
	using System.Xml.Serialization;
	
	
	
	/// <summary>
	/// Battle Log Massages
	/// </summary>
	internal sealed class Game_BattleLog
	{
		private				List<string>		log				= new List<string>();
		private				int					maxLines		= 0;
		public				bool				newline			= false;
		
		public void AddLine(string message)
		{
			log.Add(message);
			
			removeFirst();
		}
		
		public int lines
		{
			get
			{
				return log.Count;
			}
		}
		
		internal void removeFirst()
		{
			// Removes from the front, so the newest lines are kept.
			while (lines > maxLines)
			{
				log.RemoveAt(0);
			}
		}
		
		internal void Clear()
		{
			while (lines > 0)
			{
				log.RemoveAt(0);
			}
		}
	}
}

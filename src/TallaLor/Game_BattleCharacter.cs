/*
 * Holds the graphic state of an enemy character shown in battle: sprite name and index, plus
 * opacity, blend type and animation pattern. Both constructors take the name and index, then reset
 * the rest through initialize. binary_read and binary_write use the same field order.
 */
namespace TallaLor
{
	using System.IO;
	
	using System.Xml.XPath;
	using System.Xml.Serialization;
	
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;
	
	using Microsoft.Xna.Framework.Input;
	using Microsoft.Xna.Framework.Input.Touch;
	
	
	
	/// <summary>
	/// Replacement of enemy character in battle scene
	/// </summary>
	internal sealed class Game_BattleCharacter : IBinarizable
	{
		public	string						character_name;
		public	int							character_index;
		public	byte						opacity;
		public	int							blend_type;
		public	int							pattern;
		
		
		/// <summary>
		/// Initializes a new instance of the Game_BattleCharacter class.
		/// </summary>
		public Game_BattleCharacter(Game_EnemyCharacter enemy)
		{
			// Copies only the enemy's name and index; nothing else of the enemy is kept.
			character_name			= enemy.name;
			character_index			= enemy.index;
			
			initialize();
		}
		
		/// <summary>
		/// Initializes a new instance of the Game_BattleCharacter class.
		/// </summary>
		public Game_BattleCharacter(string name, int index)
		{
			character_name			= name;
			character_index			= index;
			
			initialize();
		}
		
		
		public void initialize()
		{
			opacity		= 255;
			blend_type	= 0;
			pattern		= 0;
		}
		
		
		
		#region IBinarizable
		public void binary_read(BinaryReader reader)
		{
			character_name	= reader.ReadString();
			character_index	= reader.ReadInt32();
			
			// Opacity is stored as a single byte, matching the write of the byte field; the other
			// numbers are four-byte ints.
			opacity			= reader.ReadByte();
			blend_type		= reader.ReadInt32();
			pattern			= reader.ReadInt32();
		}
		
		public void binary_write(BinaryWriter writer)
		{
			writer.Write(character_name);
			writer.Write(character_index);
			
			writer.Write(opacity);
			writer.Write(blend_type);
			writer.Write(pattern);
		}
		#endregion
	}
}

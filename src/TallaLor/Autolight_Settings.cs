/*
 * Holds the autolight options and saves them in a fixed binary order. Turning the enabled flag on
 * or off also walks every character in Game_Temp.shell, so that store must exist whenever enabled
 * is set, including from the constructor and from binary_read.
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
	/// Autolight Options
	/// </summary>
	public sealed class Autolight_Settings : IBinarizable
	{
		private	bool						_enabled	= false;
		public	bool						character	= false;
		public	Color						lightColor	= Color.FromNonPremultiplied(255, 255, 255, 128);
		public	Color						darknessColor	= Color.FromNonPremultiplied(128, 128, 128, 128);
		public	SpecialEffect				specialEffect	= SpecialEffect.NONE;
		public	ObstacleGenMode				obstacles	= ObstacleGenMode.OFF;
		
		/// <summary>
		/// Write-only. On true, each character that has a light is flagged to rebuild its
		/// autolight. On false, that autolight is switched off. Characters without a light are
		/// skipped either way.
		/// </summary>
		public bool							enabled
		{
			set
			{
				foreach (Game_Character character in Game_Temp.shell.character.Values)
				{
					if (character.light != null)
					{
						if (value)
						{
							character.regen_autolight	= true;
						}
						else
						{
							character.enable_autolight	= false;
						}
					}
				}
				
				_enabled							= value;
			}
		}
		
		
		public Autolight_Settings()
		{
		}
		
		public Autolight_Settings(bool enabled, bool character, ObstacleGenMode obstacles)
		{
			this.enabled	= enabled;
			
			this.character	= character;
			this.obstacles	= obstacles;
		}
		
		
		
		#region IBinarizable
		/// <summary>
		/// Reads the fields in the order binary_write writes them: two bools, two packed colours,
		/// then the two enums as ints.
		/// </summary>
		public void binary_read(BinaryReader reader)
		{
			enabled		= reader.ReadBoolean();
			character	= reader.ReadBoolean();
			
			lightColor.PackedValue		= reader.ReadUInt32();
			darknessColor.PackedValue	= reader.ReadUInt32();
			
			specialEffect	= (SpecialEffect)reader.ReadInt32();
			
			obstacles	= (ObstacleGenMode)reader.ReadInt32();
		}
		
		public void binary_write(BinaryWriter writer)
		{
			writer.Write(_enabled);
			writer.Write(character);
			
			writer.Write(lightColor.PackedValue);
			writer.Write(darknessColor.PackedValue);
			
			writer.Write((int)specialEffect);
			
			writer.Write((int)obstacles);
		}
		#endregion
	}
}

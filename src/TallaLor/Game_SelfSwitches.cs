/*
 * Keeps the self switches of map events, keyed by map id, event id and a letter, in a dictionary
 * that holds only switches set on. setData adds or drops keys, and Compact rebuilds the dictionary
 * without false entries. The data is saved and loaded through SDictionary's binary methods.
 */
using System.IO;
using System.Collections.Generic;
using RPG;

namespace TallaLor
{
    public struct SelfSwitchKey : IBinarizable
    {
        public int mapId;
        public int eventId;
        public char character;
        public SelfSwitchKey(BinaryReader b)
        {
            // Map and event ids are stored as single bytes, so only ids 0 to 255 read back
            // unchanged.
            mapId = b.ReadByte();
            eventId = b.ReadByte();
            character = b.ReadChar();
        }
        /// <summary>
        /// Empty; loading builds keys through the BinaryReader constructor instead.
        /// </summary>
        public void binary_read(BinaryReader b) { }
        public void binary_write(BinaryWriter b)
        {
            b.Write((byte) mapId);
            b.Write((byte) eventId);
            b.Write(character);
        }
    }
    public sealed class Game_SelfSwitches : IBinarizable
    {
        public SDictionary<SelfSwitchKey, bool> _data;
        public Game_SelfSwitches()
        {
			this._data = new SDictionary<SelfSwitchKey, bool>();
        }
        public void setData(SelfSwitchKey key, bool on)
        {
			bool exists = _data.ContainsKey(key);
			
			if (on == false) {
				if (!exists)
					return; 
				_data.Remove(key);
				return;
			}
			
			if (exists && (_data[key] == on))
				return;
			
			_data[key] = on;
        }
		
        public void binary_write(BinaryWriter b)
        {
			_data.binary_write(b);
        }
        internal void Compact()
        {
			var newData = new SDictionary<SelfSwitchKey, bool>();
			foreach (KeyValuePair<SelfSwitchKey, bool> kv in _data)
				if (kv.Value)
					newData[kv.Key] = kv.Value;
			_data = newData;
        }
		
        public void binary_read(BinaryReader b)
        {
			_data = b.binary_read(() => new SelfSwitchKey(b), () => b.ReadBoolean());
        }
    }
}

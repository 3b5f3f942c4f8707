using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using RPG;
namespace TallaLor
{
    /// <summary>
    /// XmlInclude lets XmlSerializer handle this dictionary type. The binary path below does not
    /// need it. As XML, the record is one element holding its binary form in base 64.
    /// </summary>
    [XmlInclude(typeof(SDictionary<int,bool>))]
    public sealed class SaveDataGame : IBinarizable, IXmlSerializable
    {
        //variabili di gioco, simili ma non potenzialmente identiche a quelle in DataBase, specificamente pensate per il save/load
        public Game_Variables game_variables;//danni subiti, atti di buddhismo, etc..ecc..
        public Game_System game_system;//switch dei save, del menu, etc..
        public Game_Message game_message;
        public Game_Switches game_switches;//gli switch a km
        public Temp_Save temp;
        public Data_Base data_base;
        public Game_SelfSwitches game_self_switches;
        public Game_Actors game_actors;
        public Game_Classes game_classes;
        public Game_Party game_party;
        public Game_Player game_player;
        public Game_Map game_map;
        public SaveDataGame()
        {
        }
        /// <summary>
        /// Field order is the file format; binary_read must read in the same order.
        /// </summary>
        public void binary_write(BinaryWriter b)
        {
            game_variables.binary_write(b);
            game_system.binary_write(b);
            game_message.binary_write(b);
            game_switches.binary_write(b);
            b.Write(temp != null && temp.account != null ? temp.account.pid ?? "" : "");
            data_base.binary_write(b);
            game_self_switches.binary_write(b);
            game_actors.binary_write(b);
            game_classes.binary_write(b);
            game_party.binary_write(b);
            b.Write(game_map._map_id);
            b.Write(game_map.events.Count);
            foreach (var e in game_map.events)
            {
                b.Write(e.Key);
                e.Value.binary_write(b);
            }
            game_player.binary_write(b);
        }
        /// <summary>
        /// Reads into the existing objects, so the fields must be set before the call (stored()
        /// sets them), or it throws NullReferenceException.
        /// </summary>
        public void binary_read(BinaryReader b)//non abbiamo il costruttore binary perchè di base non ce ne occorre alcun'altro
        {
            game_variables.binary_read(b);
            game_system.binary_read(b);
            game_message.binary_read(b);
            game_switches.binary_read(b);
            string pid = b.ReadString();
            temp = new Temp_Save();
            if (pid != "")
                temp.account = new Temp_Save.Account(pid);
            data_base.binary_read(b);
            game_self_switches.binary_read(b);
            game_actors.binary_read(b);
            game_classes.binary_read(b);
            game_party.binary_read(b);
            int map_id = b.ReadInt32();
            if (map_id != game_map._map_id)
                game_map.setup(map_id);
            int event_count = b.ReadInt32();
            for (int i = 0; i < event_count; i++)
            {
                int id = b.ReadInt32();
                Game_Event e;
                if (!game_map.events.TryGetValue(id, out e))
                    game_map.events[id] = e = new Game_Event();
                e.binary_read(b);
            }
            game_player.binary_read(b);
        }

        /// <summary>
        /// Points the record at the live game and returns it, ready to be written. The save
        /// belongs to the selected player id.
        /// </summary>
        internal SaveDataGame stored()
        {
            game_variables = Globals.game_variables;
            game_system = Globals.game_system;
            game_message = Globals.game_message;
            game_switches = Globals.game_switches;
            temp = new Temp_Save();
            temp.account = new Temp_Save.Account(HBTemp.selected_player_id);
            data_base = Flags.data_base;
            game_self_switches = Globals.game_self_switches;
            game_actors = Globals.game_actors;
            game_classes = Globals.game_classes;
            game_party = Globals.game_party;
            game_player = Globals.game_player;
            game_map = Globals.game_map;
            return this;
        }

        /// <summary>
        /// The record as a save file: XML, packed with bzip2.
        /// </summary>
        internal byte[] packed()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                new XmlSerializer(typeof(SaveDataGame)).Serialize(ms, this);
                return Encryption.bzip2_w_pack_v(ms.ToArray());
            }
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the binary form into the live game (see stored()).
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            byte[] data = Convert.FromBase64String(reader.ReadElementContentAsString());
            stored();
            using (BinaryReader b = new BinaryReader(new MemoryStream(data)))
                binary_read(b);
        }

        public void WriteXml(XmlWriter writer)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter b = new BinaryWriter(ms))
                    binary_write(b);
                writer.WriteString(Convert.ToBase64String(ms.ToArray()));
            }
        }
    }
}

using System.IO;
using System.Xml.Serialization;
using RPG;
namespace TallaLor
{
    /// <summary>
    /// XmlInclude lets XmlSerializer handle this dictionary type. The binary path below does not
    /// need it.
    /// </summary>
    [XmlInclude(typeof(SDictionary<int,bool>))]
    public sealed class SaveDataGame : IBinarizable
    {
        //variabili di gioco, simili ma non potenzialmente identiche a quelle in DataBase, specificamente pensate per il save/load
        public Game_Variables game_variables;//danni subiti, atti di buddhismo, etc..ecc..
        public Game_System game_system;//switch dei save, del menu, etc..
        public Game_Message game_message;
        public Game_Switches game_switches;//gli switch a km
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
        }
        /// <summary>
        /// Reads into the existing objects, so all four fields must be set before the call, or it
        /// throws NullReferenceException.
        /// </summary>
        public void binary_read(BinaryReader b)//non abbiamo il costruttore binary perchè di base non ce ne occorre alcun'altro
        {
            game_variables.binary_read(b);
            game_system.binary_read(b);
            game_message.binary_read(b);
            game_switches.binary_read(b);
        }
    }
}

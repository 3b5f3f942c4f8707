using System.IO;
using RPG.Objects;

namespace RPG
{
    /// <summary>
    /// One account's login and play state; binary_read must mirror binary_write in order.
    /// </summary>
    public sealed class AccountData : IBinarizable
    {
        private int _account_number;
        /// <summary>
        /// Only code inside this assembly may change the account number.
        /// </summary>
        public int account_number { get { return _account_number; } internal set { _account_number = value; } }
        public string username;
        public string password;
        public bool plus_mode;
        public bool file_exists;
        /// <summary>
        /// Display name on empty saves, saves within the plain account menu interface and when fetching account names.
        /// 
        /// If empty, username will be displayed.
        /// </summary>
        public string displayname;

        /// <summary>
        /// Last slot id played
        /// </summary>
        public int slot_id;

        /// <summary>
        /// isPlaying and game_id describe the session in progress; game_id of -1 means none is
        /// active.
        /// </summary>
        public bool isPlaying;

        /// <summary>
        /// When ID is -1, no game is active
        /// </summary>
        public int game_id;

        public AccountData(int account_number)
        {
            _account_number = account_number;
            game_id = -1;
        }

        /// <summary>
        /// Builds the account from a stream positioned at its serialized data.
        /// </summary>
        public AccountData(BinaryReader reader)
        {
            binary_read(reader);
        }

        public void binary_write(BinaryWriter writer)
        {
            writer.Write(_account_number);
            writer.Write(username ?? "");
            writer.Write(password ?? "");
            writer.Write(plus_mode);
            writer.Write(file_exists);
            writer.Write(displayname ?? "");
            writer.Write(slot_id);
            writer.Write(isPlaying);
            writer.Write(game_id);
        }

        public void binary_read(BinaryReader reader)
        {
            _account_number = reader.ReadInt32();
            username = reader.ReadString();
            password = reader.ReadString();
            plus_mode = reader.ReadBoolean();
            file_exists = reader.ReadBoolean();
            displayname = reader.ReadString();
            slot_id = reader.ReadInt32();
            isPlaying = reader.ReadBoolean();
            game_id = reader.ReadInt32();
        }
    }
}

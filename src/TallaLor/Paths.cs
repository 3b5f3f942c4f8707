/*
 * Gives the content paths of the system graphics, the icons, the per-language data files and the
 * save folder.
 */
namespace TallaLor
{
    static partial class Paths
    {
        /// <summary>
        /// Content folders of the system pictures and of the icons.
        /// </summary>
        public const string SYSTEM = "Graphics/System";
        public const string ICONS = "Graphics/Icons";

        /// <summary>
        /// A picture of the game's content, by its path without extension.
        /// </summary>
        public static Microsoft.Xna.Framework.Graphics.Texture2D get_project_grx(string path)
        {
            // Loads through the UI texture loader and returns only its texture.
            return TextureLoader.LoadTexture_UI(path).Texture;
        }
        /// <summary>
        /// Folder of the save files ("Saves" in the documents), made when missing.
        /// </summary>
        public static string SAVES
        {
            get
            {
                // DocumentsPath is joined with no separator, so it must end in one.
                // CreateDirectory does nothing when the folder already exists, so every read both
                // checks for and creates the folder.
                string path = FileManager.DocumentsPath + "Saves";
                System.IO.Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>
        /// Content folder of the data files of one language, e.g. "Data/it/".
        /// </summary>
        static string massaggi_path_bin(string lang)
        {
            // Used with Vocab.lang; a null language gives "Data//".
            return "Data/" + lang + "/";
        }
        public static string item
        {
            get
            {
                // Built on each read, so these paths follow any later change of Vocab.lang.
                return massaggi_path_bin(Vocab.lang) + "item.bin";
            }
        }
        public static string data
        {
            get
            {
                return massaggi_path_bin(Vocab.lang) + "data.bin";
            }
        }
        public static string quests
        {
            get
            {
                return massaggi_path_bin(Vocab.lang) + "quests.bin";
            }
        }
        public static string Sidequests
        {
            get
            {
                return massaggi_path_bin(Vocab.lang) + "SQ.bin";
            }
        }
        public static string HelpPages
        {
            get
            {
                return massaggi_path_bin(Vocab.lang) + "HC.bin";
            }
        }
        public static string Credits
        {
            get
            {
                return massaggi_path_bin(Vocab.lang) + "Credits.bin";
            }
        }
        /// <summary>
        /// These _en forms always point at the English folder, for example Data/en/item.bin,
        /// whatever Vocab.lang holds.
        /// </summary>
        public static string item_en
        {
            get
            {
                return massaggi_path_bin("en") + "item.bin";
            }
        }
        public static string data_en
        {
            get
            {
                return massaggi_path_bin("en") + "data.bin";
            }
        }
        public static string quests_en
        {
            get
            {
                return massaggi_path_bin("en") + "quests.bin";
            }
        }
        public static string Sidequests_en
        {
            get
            {
                return massaggi_path_bin("en") + "SQ.bin";
            }
        }
        public static string HelpPages_en
        {
            get
            {
                return massaggi_path_bin("en") + "HC.bin";
            }
        }
        public static string Credits_en
        {
            get
            {
                return massaggi_path_bin("en") + "Credits.bin";
            }
        }
    }
}

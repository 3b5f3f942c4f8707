/*
 * Keeps the process-wide file managers for save data and for read-only content, each paired with a
 * zip manager built over that same manager. Init chooses the content root and the save backend,
 * then sets initialized. The Saves, Content, ZipSaves and ZipContent getters return null until
 * Init or one of the set*Manager calls has run.
 */
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;

namespace RPG
{
    public static class FileTools
    {
        private static FileManager _saves;
        private static FileManager _content;
        private static ZipManager _zipSaves;
        private static ZipManager _zipContent;
        private static FileManager _oldFM;
        private static ZipManager _zipOld;

        public static SaveException storage_error;

        /// <summary>
        /// The private setters are empty, so only setSaveManager and setContentManager change the
        /// backing fields.
        /// </summary>
        public static FileManager Saves { get { return _saves; } private set { } }
        public static FileManager Content { get { return _content; } private set { } }
        public static ZipManager ZipSaves { get { return _zipSaves; } private set { } }
        public static ZipManager ZipContent { get { return _zipContent; } private set { } }

        private static FileManager OldFM { set { } }
        private static ZipManager ZipOld { set { } }


        /// <summary>
        /// Set a custom filemanager that will retrieve files from save data.
        /// </summary>
        public static void setSaveManager( FileManager manager )
        {
            _saves = manager;
            // The zip manager is rebuilt on every call, so archives in save data are read through
            // the manager just passed in and not through an earlier one.
            _zipSaves = new ZipManager_SharpZipLib( manager );
        }


        /// <summary>
        /// Set a custom filemanager that will retrieve files from readonly content data.
        /// </summary>
        public static void setContentManager( FileManager manager )
        {
            _content = manager;
            _zipContent = new ZipManager_SharpZipLib( manager );
        }

        public static void setOldManager( FileManager manager )
        {
        }

        public static bool initialized;

        public static void Init( string path )
        {
            setContentManager( new FileManager_StorageFolder( path, false ) );
            setSaveManager( new FileManager_StorageFolder( FileManager_StorageFolder.documents(), true ) );
            initialized = true;
        }

        public static void Init( SaveMethod method )
        {
            // Content is read from a Content folder beside the executable. Only the save backend
            // depends on method: isolated storage for ISOLATEDSTORAGE, and the documents folder
            // for any other value.
            setContentManager( new FileManager_StorageFolder( global::System.IO.Path.Combine( global::System.AppContext.BaseDirectory, "Content" ), false ) );
            if (method == SaveMethod.ISOLATEDSTORAGE)
                setSaveManager( new FileManager_IsolatedStorage() );
            else
                setSaveManager( new FileManager_StorageFolder( FileManager_StorageFolder.documents(), true ) );
            initialized = true;
        }

        static string name;

        public static void Update()
        {
        }
    }

    /// <summary>
    /// A storage failure, kept in FileTools.storage_error.
    /// </summary>
    public sealed class SaveException : global::System.IO.IOException
    {
    }
}

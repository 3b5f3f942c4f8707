using Microsoft.Xna.Framework.Input;

namespace RPG
{
    /// <summary>
    /// Static front over the active AccountPreferences; most setters write through to that
    /// instance.
    /// </summary>
    public static class Preferences
    {
        static AccountPreferences _instance;

        public static AccountPreferences instance { set { } }

        #region Volume Control
        public static bool IsMuted { set { } }
        #endregion

        /// <summary>
        /// Language string for the active account's favored_language.
        /// </summary>
        public static string active_language_string { get; }

        /// <summary>
        /// Set *all* values to factory settings.
        /// Optionally, followed with Save();
        /// </summary>
        internal static void SetToDefault()
        {
        }

        public static void Save()
        {
        }

        /// <summary>
        /// Folder that holds the active account's files.
        /// </summary>
        public static string account_folder { get; }

        /// <summary>
        /// Save failures are tolerated here instead of being thrown to the caller.
        /// </summary>
        public static void try_save_options()
        {
        }

        /// <summary>
        /// If exists, load last options.
        /// </summary>
        internal static void try_load_options()
        {

        }

        /// <summary>
        /// Default scale for on-screen touch input, 0.07 of the view.
        /// </summary>
        static float _baseInputScale = .07f;
        public static float baseInputScale { set { } }
        /// <summary>
        /// Integer form of the input scale, backed by _inputScaleX in the account preferences.
        /// </summary>
        public static int inputScaleX
        {
            set
            {
            }
        }

        public static int touchOpacityX
        {
            set
            {
            }
        }

        public static int account_number { set { } }

        public static string username { set { } }

        public static string password { set { } }

        public static string displayname { set { } }

        /// <summary>
        /// Dictates at what rate the overscan will expand or shrink the usable window area, in percentage of the view area.
        /// Positive overscan_ratio makes the scene smaller while negative overscan_ratio will make the scene bigger. 
        /// </summary>

        public static float overscanSizePercent { set { } }

        #region Game
        public static bool run;
        #endregion

        public static int changeLog_last_timestamp;

        #region Language
        /// <summary>
        /// all_languages, all_locales and all_language_names are parallel arrays: one index names
        /// the same language in each.
        /// </summary>
        public static string[] all_languages;
        public static string[] all_locales;
        public static string[] all_language_names;

        /// <summary>
        /// Beta language lists follow the same rule of parallel indices.
        /// </summary>
        public static string[] all_languages_beta;
        public static string[] all_languages_beta_enabled;
        public static string[] all_language_names_beta;
        public static int max_languages;
        #endregion
    }
}

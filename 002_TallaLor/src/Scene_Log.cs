using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TallaLor
{
    // Displays a history of what the player has been doing
    internal sealed class Scene_Log : Scene_Base
    {
        #region properties
        public sealed override Screen_Type screen_type
        {
            get
            {
                return Screen_Type.World;
            }
        }

        public sealed override Scene_Type scene_type
        {
            get
            {
                return Scene_Type.Log;
            }
        }
        #endregion

        /// <summary>
        /// Controls which parts of a log entry's timestamp are shown.
        /// </summary>
        private enum Date_Filter {None, TimeOnly, DateOnly, Full};

        #region members
        /// <summary>
        /// Raw log lines, in the order they were recorded.
        /// </summary>
        private List<string> log_list;
        private Window_Command log_window;
        private Date_Filter datefilter;
        /// <summary>
        /// Pattern used to find the date part in log entries so that datefilter can apply to it.
        /// </summary>
        private System.Text.RegularExpressions.Regex dateMatch;
        #endregion

        #region ctor
        public Scene_Log()
        {
        }
        #endregion

        #region methods
        public sealed override void start()
        {
        }

        public void create_window()
        {
        }

        public sealed override void Update()
        {
        }
        #endregion
        private void FilterLog()
        {
        }

        public void Draw()
        {
        }

        protected sealed override void returnScene()
        {
        }
    }
}

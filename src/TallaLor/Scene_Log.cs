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
        /// <summary>
        /// The lines are those of the game's log file, where FileLogger writes each with its date
        /// and time.
        /// </summary>
        public sealed override void start()
        {
            base.start();
            string file = FileManager.DocumentsPath + "log.txt";
            log_list = System.IO.File.Exists(file) ? new List<string>(System.IO.File.ReadAllLines(file)) : new List<string>();
            dateMatch = new System.Text.RegularExpressions.Regex(@"^(?<date>\d{4}-\d{2}-\d{2}) (?<time>\d{2}:\d{2}:\d{2})Z? ");
            datefilter = Date_Filter.Full;
            create_window();
        }

        public void create_window()
        {
            FilterLog();
        }

        /// <summary>
        /// The X button shows the next part of the timestamps: none, the time, the date, both.
        /// </summary>
        public sealed override void Update()
        {
            base.Update();
            log_window.Update();
            if (Input.trigger(RGSS_Keys.X))
            {
                datefilter = (Date_Filter)(((int)datefilter + 1) % 4);
                FilterLog();
            }
            update_return_scene();
        }
        #endregion
        /// <summary>
        /// Shows the log, newest first, with the part of each timestamp that datefilter asks for.
        /// </summary>
        private void FilterLog()
        {
            List<string> lines = new List<string>();
            for (int i = log_list.Count - 1; i >= 0; i--)
            {
                string line = log_list[i];
                System.Text.RegularExpressions.Match date = dateMatch.Match(line);
                if (date.Success)
                {
                    string text = line.Substring(date.Length);
                    switch (datefilter)
                    {
                    case Date_Filter.None:
                        line = text;
                        break;
                    case Date_Filter.TimeOnly:
                        line = date.Groups["time"].Value + " " + text;
                        break;
                    case Date_Filter.DateOnly:
                        line = date.Groups["date"].Value + " " + text;
                        break;
                    }
                }
                lines.Add(line);
            }
            if (log_window != null)
            {
                all_windows.Remove(log_window);
                log_window.Dispose();
            }
            // An empty log is an empty page, with no line under the cursor.
            log_window = new Window_Command(new Rectangle(0, 0, w, h), lines.ToArray(), lines.Count > 0 ? 0 : -1, 0, 1);
            all_windows.Add(log_window);
        }

        public sealed override void draw()
        {
            base.draw();
        }

        protected sealed override void returnScene()
        {
            returnToBackGroundScene(false);
        }
    }
}

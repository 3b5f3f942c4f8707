using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RPG;

namespace TallaLor
{
    internal sealed class Scene_File : Scene_Base
    {
        public sealed override Screen_Type screen_type
        {
            get
            {
                return Screen_Type.SaveLoad;
            }
        }

        public sealed override Scene_Type scene_type
        {
            get
            {
                return Scene_Type.File;
            }
        }

        /// <summary>
        /// Number of save slots scanned. Slots run from 0 to 19 and are passed to
        /// Storage_RPG.storage_name.
        /// </summary>
        private int MAX_SAVEFILES = 20;
        public bool saving;

        public FromScene from;

        public Scene_File(bool b, FromScene from)
        {
        }

        int index;
        int item_max;

        int top_row;
        int last_index;

        Window_Help help_window;
        Window_FileInfo fileinfo_window;
        List<Window_SaveFile> savefile_windows;

        /// <summary>
        /// Scene start processing
        /// </summary>
        public sealed override void start()
        {
        }

        void SelectLatestFileIndex()
        {
        }

        /// <summary>
        /// Scene end processing
        /// </summary>
        public sealed override void terminate()
        {
        }

        protected sealed override void returnScene()
        {
        }

        public sealed override void Update()
        {
        }

        /// <summary>
        /// Create file window
        /// </summary>
        public void create_savefile_windows()
        {
        }

        void create_showfileinfo_windows()
        {
        }

        /// <summary>
        /// Release item window
        /// </summary>
        public void dispose_item_windows()
        {
        }

        /// <summary>
        /// File window update
        /// </summary>
        public void update_savefile_windows()
        {
        }

        /// <summary>
        /// File selection update
        /// </summary>
        public void update_savefile_selection()
        {
        }

        void refreshFileinfos()
        {
        }


        /// <summary>
        /// Determine the file to use
        /// </summary>
        public void determine_savefile()
        {
        }

        /// <summary>
        /// Downcursor processing
        /// </summary>
        /// <param name="wrap">Wraparound allowed flag</param>
        public void cursor_down(bool wrap)
        {
        }

        void row_down()
        {
        }

        /// <summary>
        /// Upcursor processing
        /// </summary>
        /// <param name="wrap">Wraparound allowed flag</param>
        public void cursor_up(bool wrap)
        {
        }


        void row_up()
        {
        }
        /// <summary>
        /// Slot with the newest save, or -1 when no slot has a file. The scan runs on a worker
        /// task, but Wait() blocks the caller until it ends, so the read stays synchronous. Because
        /// the test is a strict &gt;, two equal timestamps keep the lower slot.
        /// </summary>
        public int latest_file_index
        {
            get
            {
                Task<int> latest_task = Task.Factory.StartNew<int>(() =>
                {
                    DateTime time = DateTime.MinValue;
                    int t = -1;
                    for ( int i = 0; i < MAX_SAVEFILES; i++ )
                    {
                        if ( Storage_RPG.exists( Storage_RPG.storage_name( i ), SaveData.filename ) )
                        {
                            DateTime now = Storage_RPG.lastModified( Storage_RPG.storage_name( i ), SaveData.filename );
                            if ( now > time )
                            {
                                time = now;
                                t = i;
                            }
                        }
                    }
                    return t;
                } );

                latest_task.Wait();
                return latest_task.Result;
            }
        }

        /// <summary>
        /// The first empty slot wins at once. If every slot is used, it returns the slot modified
        /// longest ago. Timestamps are compared against DateTime.Now, so if every file is stamped
        /// at or after now, the result is -1. The call blocks the caller just as latest_file_index
        /// does.
        /// </summary>
        public int oldest_or_free_file_index
        {
            get
            {
                Task<int> oldest_task = Task.Factory.StartNew<int>( () =>
                {
                    DateTime time = DateTime.Now;
                    int t = -1;
                    for ( int i = 0; i < MAX_SAVEFILES; i++ )
                    {
                        if ( !Storage_RPG.exists( Storage_RPG.storage_name( i ), SaveData.filename ) )
                        {
                            t = i;
                            break;
                        }

                        DateTime now = Storage_RPG.lastModified( Storage_RPG.storage_name( i ), SaveData.filename );

                        if ( now < time )
                        {
                            time = now;
                            t = i;
                        }
                    }
                    return t;
                } );

                oldest_task.Wait();
                return oldest_task.Result;
            }
        }

        private static void save_data(string filename)
        {
        }

        public sealed override void draw()
        {
        }

        bool wait_one_frame_to_load = false;
        protected sealed override void DrawBackTex()
        {
        }
        public int last_selected_window_index;
        /// <summary>
        /// Five windows per row. % binds tighter than +, so this is top_row*5 + (index%5). Example:
        /// top_row 1, index 2, item_max 20 gives 7. When top_row*5+index reaches item_max-1, for
        /// example top_row 3, index 4, item_max 20, the result is the fixed value 20.
        /// </summary>
        public int selected_window_index
        {
            get
            {
                if ( top_row * 5 + index >= item_max - 1 ) return 20;
                return top_row * 5 + index % 5;
            }
        }
        public static bool can_save
        {
            get
            {
                // Saving is allowed only when the active save data has a non-zero start map id.
                return SaveData.active.start_map_id != 0;
            }
        }
    }
}

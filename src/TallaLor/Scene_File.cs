/*
 * Lets the player pick one of MAX_SAVEFILES (20) save slots to save into or load from, shown five
 * to a page. The cursor is kept as top_row (the page) and index (the window on that page), and
 * selected_slot combines the two. start places the cursor, then builds the page's windows and the
 * file info of the slot. Each Update either moves the cursor or acts: a move within the page only
 * changes which window is selected, while a page change rebuilds every window. Confirm saves or
 * loads the slot, then leaves or goes to the map; back leaves through returnScene.
 */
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
        /// With 20 slots and ROW_WINDOWS at 5 there are 4 pages; row_down and row_up count pages as
        /// item_max / ROW_WINDOWS.
        /// </summary>
        private int MAX_SAVEFILES = 20;
        public bool saving;

        /// <summary>
        /// Where the scene was called from: from the title, leaving makes a new title scene instead
        /// of going back down the stack.
        /// </summary>
        public FromScene from;

        public Scene_File(bool saving, FromScene from)
        {
            this.saving = saving;
            this.from = from;
        }

        /// <summary>
        /// Windows on one page; the page begins at slot top_row * ROW_WINDOWS.
        /// </summary>
        const int ROW_WINDOWS = 5;

        /// <summary>
        /// The slot under the cursor.
        /// </summary>
        int selected_slot
        {
            get
            {
                // For example, top_row 2 and index 3 give slot 13.
                return top_row * ROW_WINDOWS + index;
            }
        }

        string slot_filename(int slot)
        {
            // Every slot's file has the same name inside its own storage.
            return Path.Combine(Storage_RPG.storage_name(slot), SaveData.filename);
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
            base.start();
            // item_max has to be set before SelectLatestFileIndex, which checks the slot against
            // it.
            item_max = MAX_SAVEFILES;
            help_window = new Window_Help();
            help_window.initialize();
            help_window.set_text(saving ? Vocab.SaveMessage : Vocab.LoadMessage);
            all_windows.Add(help_window);
            // The cursor is placed before the windows are built, because they read top_row and
            // index.
            SelectLatestFileIndex();
            create_savefile_windows();
            create_showfileinfo_windows();
        }

        void SelectLatestFileIndex()
        {
            // Saving starts on the slot used last; loading starts on the most recently written
            // file, found by scanning storage.
            int slot = saving ? Globals.game_temp.last_file_index : latest_file_index;
            // No file at all (-1) or a stored index out of range falls back to slot 0.
            if (slot < 0 || slot >= item_max)
                slot = 0;
            // For example, slot 13 gives page 2 and window 3.
            top_row = slot / ROW_WINDOWS;
            index = slot % ROW_WINDOWS;
            last_index = index;
        }

        /// <summary>
        /// Scene end processing
        /// </summary>
        public sealed override void terminate()
        {
            // The slot windows are removed from all_windows and disposed before the base disposes
            // whatever is left.
            dispose_item_windows();
            base.terminate();
        }

        protected sealed override void returnScene()
        {
            if (from == FromScene.Title)
                Globals.new_scene = new Scene_Title();
            else
                returnToBackGroundScene(false);
        }

        public sealed override void Update()
        {
            base.Update();
            help_window.Update();
            update_savefile_windows();
            update_savefile_selection();
        }

        /// <summary>
        /// Create file window
        /// </summary>
        public void create_savefile_windows()
        {
            savefile_windows = new List<Window_SaveFile>();
            for (int i = 0; i < ROW_WINDOWS; i++)
            {
                // Window i shows slot top_row * 5 + i, with the play time read from that file's
                // summary.
                string filename = slot_filename(top_row * ROW_WINDOWS + i);
                Window_SaveFile window = new Window_SaveFile(i, filename, (int)GameData.load_savefile(filename).total_sec);
                window.selected = i == index;
                savefile_windows.Add(window);
                all_windows.Add(window);
            }
        }

        void create_showfileinfo_windows()
        {
            fileinfo_window = new Window_FileInfo(selected_slot, slot_filename(selected_slot));
            all_windows.Add(fileinfo_window);
        }

        /// <summary>
        /// Release item window
        /// </summary>
        public void dispose_item_windows()
        {
            if (savefile_windows != null)
            {
                foreach (Window_SaveFile window in savefile_windows)
                {
                    // Each window is taken out of all_windows before it is disposed, so the base
                    // draw and terminate no longer reach it. The nulls make a second call do
                    // nothing.
                    all_windows.Remove(window);
                    window.Dispose();
                }
                savefile_windows = null;
            }
            if (fileinfo_window != null)
            {
                all_windows.Remove(fileinfo_window);
                fileinfo_window.Dispose();
                fileinfo_window = null;
            }
        }

        /// <summary>
        /// File window update
        /// </summary>
        public void update_savefile_windows()
        {
            foreach (Window_SaveFile window in savefile_windows)
                window.Update();
            fileinfo_window.Update();
        }

        /// <summary>
        /// File selection update
        /// </summary>
        public void update_savefile_selection()
        {
            // While paused, only the pause menu reacts.
            if (paused)
                return;
            if (Input.trigger(RGSS_Keys.C))
            {
                determine_savefile();
            }
            else if (back_pressed)
            {
                // back_pressed is cleared so the press is handled once.
                back_pressed = false;
                AudioFile.Sound.play_cancel();
                returnScene();
            }
            else
            {
                // last_index and last_row keep the cursor from before the moves, to tell whether
                // anything changed.
                last_index = index;
                int last_row = top_row;
                // A held key repeats the move, but only a fresh press may wrap from the last slot
                // to the first or back, so holding a key stops at the end.
                if (Input.repeat(RGSS_Keys.DOWN))
                    cursor_down(Input.trigger(RGSS_Keys.DOWN));
                if (Input.repeat(RGSS_Keys.UP))
                    cursor_up(Input.trigger(RGSS_Keys.UP));
                // R and L turn a whole page, always wrapping, and keep index as it is.
                if (Input.trigger(RGSS_Keys.R))
                    row_down();
                if (Input.trigger(RGSS_Keys.L))
                    row_up();
                if (index != last_index || top_row != last_row)
                {
                    AudioFile.Sound.play_cursor();
                    // On the same page only the selection flags move. A page change rebuilds the
                    // windows in refreshFileinfos, and the new windows set their own flags.
                    if (top_row == last_row)
                    {
                        savefile_windows[last_index].selected = false;
                        savefile_windows[index].selected = true;
                    }
                    refreshFileinfos();
                }
            }
        }

        /// <summary>
        /// Shows the slot under the cursor: the page's windows when the page changed, and the
        /// file info of the slot.
        /// </summary>
        void refreshFileinfos()
        {
            last_selected_window_index = selected_slot;
            // A page change shows up as the window at index holding another slot's file; in that
            // case every window is built again for the new page.
            if (savefile_windows[index].filename != slot_filename(selected_slot))
            {
                dispose_item_windows();
                create_savefile_windows();
                create_showfileinfo_windows();
                return;
            }
            // On the same page only the file info window is replaced.
            all_windows.Remove(fileinfo_window);
            fileinfo_window.Dispose();
            create_showfileinfo_windows();
        }


        /// <summary>
        /// Determine the file to use
        /// </summary>
        public void determine_savefile()
        {
            string filename = slot_filename(selected_slot);
            if (saving)
            {
                AudioFile.Sound.play_save();
                save_data(filename);
            }
            else
            {
                // An empty slot cannot be loaded: the buzzer plays and the cursor stays where it
                // is.
                if (!savefile_windows[index].file_exist)
                {
                    AudioFile.Sound.play_buzzer();
                    return;
                }
                AudioFile.Sound.play_load();
                LoadSaveUtilities.load(filename);
            }
            // The slot is remembered so the next save starts on it.
            Globals.game_temp.last_file_index = selected_slot;
            // After a save the scene leaves; after a load, the map scene starts on the loaded
            // game.
            if (saving)
                returnScene();
            else
                Globals.new_scene = new Scene_Map();
        }

        /// <summary>
        /// Downcursor processing
        /// </summary>
        /// <param name="wrap">Wraparound allowed flag</param>
        public void cursor_down(bool wrap)
        {
            // Without wrap the cursor stops at the last slot (item_max - 1). For example, from
            // slot 19 with wrap, index 4 goes to 0 and the page wraps from 3 to 0, giving slot 0.
            if (selected_slot < item_max - 1 || wrap)
            {
                if (index < ROW_WINDOWS - 1)
                    index++;
                else
                {
                    index = 0;
                    row_down();
                }
            }
        }

        void row_down()
        {
            // The page count is item_max / ROW_WINDOWS (4), so page 3 wraps to 0.
            top_row = (top_row + 1) % (item_max / ROW_WINDOWS);
        }

        /// <summary>
        /// Upcursor processing
        /// </summary>
        /// <param name="wrap">Wraparound allowed flag</param>
        public void cursor_up(bool wrap)
        {
            // For example, from slot 0 with wrap, index becomes 4 and the page wraps to 3, giving
            // slot 19.
            if (selected_slot > 0 || wrap)
            {
                if (index > 0)
                    index--;
                else
                {
                    index = ROW_WINDOWS - 1;
                    row_up();
                }
            }
        }


        void row_up()
        {
            // Adding the page count before % keeps the result non-negative, since in C# -1 % 4
            // stays -1.
            top_row = (top_row - 1 + item_max / ROW_WINDOWS) % (item_max / ROW_WINDOWS);
        }
        public int latest_file_index
        {
            get
            {
                // The scan runs on a task, but Wait blocks until it ends, so the caller gets the
                // result directly. It returns the slot with the newest modification time, the
                // lower slot on a tie, or -1 when no file exists.
                Task<int> latest_task = Task.Factory.StartNew<int>(() =>
                {
                    DateTime time = DateTime.MinValue;
                    int slot = -1;
                    for ( int i = 0; i < MAX_SAVEFILES; i++ )
                    {
                        if ( Storage_RPG.exists( Storage_RPG.storage_name( i ), SaveData.filename ) )
                        {
                            DateTime now = Storage_RPG.lastModified( Storage_RPG.storage_name( i ), SaveData.filename );
                            if ( now > time )
                            {
                                time = now;
                                slot = i;
                            }
                        }
                    }
                    return slot;
                } );

                latest_task.Wait();
                return latest_task.Result;
            }
        }

        public int oldest_or_free_file_index
        {
            get
            {
                Task<int> oldest_task = Task.Factory.StartNew<int>( () =>
                {
                    // Starting from the current time, the first free slot is returned at once.
                    // Otherwise it returns the slot with the oldest modification time, or -1 if no
                    // file is dated before now.
                    DateTime time = DateTime.Now;
                    int slot = -1;
                    for ( int i = 0; i < MAX_SAVEFILES; i++ )
                    {
                        if ( !Storage_RPG.exists( Storage_RPG.storage_name( i ), SaveData.filename ) )
                        {
                            slot = i;
                            break;
                        }

                        DateTime now = Storage_RPG.lastModified( Storage_RPG.storage_name( i ), SaveData.filename );

                        if ( now < time )
                        {
                            time = now;
                            slot = i;
                        }
                    }
                    return slot;
                } );

                oldest_task.Wait();
                return oldest_task.Result;
            }
        }

        /// <summary>
        /// Saves the game, with the summary that the file windows show beside it.
        /// </summary>
        private static void save_data(string filename)
        {
            // The game is saved first, then the summary is written for the same file.
            LoadSaveUtilities.save(filename);
            GameData.write_savefile(filename);
        }

        public sealed override void draw()
        {
            base.draw();
        }

        bool wait_one_frame_to_load = false;
        protected sealed override void DrawBackTex()
        {
            base.DrawBackTex();
        }
        public int last_selected_window_index;
        public int selected_window_index
        {
            get
            {
                // Slots from item_max - 1 (19) on give 20. Other slots give top_row * 5 + index,
                // the same as selected_slot, since index stays under 5.
                if ( top_row * 5 + index >= item_max - 1 ) return 20;
                return top_row * 5 + index % 5;
            }
        }
        public static bool can_save
        {
            get
            {
                // Saving is allowed once the active save data has a start map other than 0.
                return SaveData.active.start_map_id != 0;
            }
        }
    }
}

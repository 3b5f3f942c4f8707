/*
 * Holds one Game_Class per class record, placed at the index equal to the record's id, and saves
 * and loads them as one block. The constructor sizes data to the largest id plus one and sets the
 * shared static max_cLevel. binary_write then writes each non-null entry in index order and the
 * max level last. binary_read walks the same indexes, so a save only lines up when the loading
 * object has non-null entries at exactly the indexes that were saved. A static constructor copies
 * each class record's tags into a dictionary keyed by id, once per run, when the type is first
 * used.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using RPG;
using RPG.UI;

namespace TallaLor
{
    /// <summary>
    /// All class states, saved in array order followed by the shared max level.
    /// </summary>
    public sealed class Game_Classes : IBinarizable
    {
        /// <summary>
        /// Entries for ids with no class record stay null, so callers that walk this array must
        /// skip nulls, as both binary methods do.
        /// </summary>
        public Game_Class[] data;

        /// <summary>
        /// There is no bounds or null check: an index past the end throws IndexOutOfRangeException,
        /// and an id with no record returns null.
        /// </summary>
        public Game_Class this[int i]
        {
            get { return data[i]; }
        }

        /// <summary>
        /// One class state per class record, at the index of its id (the id of its actor); ids
        /// without a record leave their slot empty.
        /// </summary>
        public Game_Classes()
        {
            // A new game starts with the game's class level cap; a loaded one reads its own.
            Game_Class.max_cLevel = Globals.maxClassLv;
            SDictionary<int, RPG.Class> records = Database.classes_data.GetData();
            // For example, ids {1, 2, 5} give an array of length 6 with slots 0, 3 and 4 left
            // null. The Count == 0 test is needed because Max on an empty key set throws
            // InvalidOperationException.
            data = new Game_Class[records.Count == 0 ? 0 : records.Keys.Max() + 1];
            foreach (int id in records.Keys)
            {
                // Each Game_Class(id) builds its slots and experience table from the class data,
                // so the data must already be loaded.
                data[id] = new Game_Class(id);
            }
        }
        /// <summary>
        /// Each row has 22 costs starting at 0.
        /// </summary>
        private static int[][] cristal_costs =
        {
            new int[]{0,20,25,28,30,32,34,36,38,40,42,44,46,48,49,50,51,52,53,54,55,56},
            new int[]{0,20,25,28,30,32,34,36,38,40,42,44,46,48,50,51,62,63,64,65,66,67},
            new int[]{0,20,25,29,32,35,37,39,41,43,44,46,48,50,51,52,53,54,56,58,60,61},
            new int[]{0,20,25,28,31,33,35,37,39,41,42,44,46,48,49,50,51,52,53,54,55,56},
            new int[]{0,20,25,28,31,33,35,37,39,41,42,44,46,47,49,52,55,56,59,63,66,70},
            new int[]{0,20,25,28,31,33,35,37,39,41,42,44,46,47,49,50,51,52,54,56,59,62},
            new int[]{0,20,25,28,31,33,35,37,39,41,42,45,47,49,52,54,56,58,60,62,65,68},
            new int[]{0,20,25,28,31,33,35,37,40,42,44,46,48,50,51,52,53,54,55,56,57,58},
            new int[]{0,20,25,28,31,33,35,37,39,41,43,44,46,48,50,52,54,55,56,57,58,59},
            new int[]{0,20,25,28,31,33,35,37,39,41,42,44,46,47,49,50,51,52,54,55,57,58},
            new int[]{0,20,25,28,31,33,35,37,39,41,43,45,47,49,51,53,56,58,61,63,66,68},
            new int[]{0,20,25,28,30,32,34,36,38,40,42,44,47,50,52,53,55,58,60,62,65,67},
            new int[]{0,20,25,28,30,32,34,36,38,40,42,44,46,48,50,52,55,58,62,66,70,74},
            new int[]{0,20,25,28,30,32,34,36,38,40,42,44,46,48,50,52,55,58,62,66,70,74},
            new int[]{0,20,25,28,30,32,34,36,38,40,42,44,46,48,50,52,55,58,62,66,70,74},
            new int[]{0,20,25,28,30,32,34,36,38,40,42,44,46,48,50,52,55,58,62,66,70,74},
            new int[]{0,20,25,28,30,32,34,36,38,40,42,44,46,48,50,52,55,58,62,66,70,74},
            new int[]{0,20,25,28,30,32,34,36,38,40,42,44,46,48,50,52,55,58,62,66,70,74},
            new int[]{0,20,25,28,30,32,34,36,38,40,42,44,46,48,50,52,55,58,62,66,70,74},
            new int[]{0,20,25,28,30,32,34,36,38,40,42,44,46,48,50,52,55,58,62,66,70,74},
            new int[]{0,20,25,28,30,32,34,36,38,40,42,44,46,48,50,52,55,58,62,66,70,74},
            new int[]{0,20,25,28,30,32,34,36,38,40,42,44,46,48,50,52,55,58,62,66,70,74}
        };
        /// <summary>
        /// Values are distinct powers of two, so they can be combined as flags.
        /// </summary>
        private enum CT
        {
            Pure1 = 1,
            Pure2 = 4,
            Pure3 = 16,
            Mix1 = 2,
            Mix2 = 8,
            Mix3 = 32
        }
        private static CT[][] cristal_types =
        {
            new CT[]{CT.Pure3,CT.Pure1,CT.Pure3,CT.Pure3,CT.Pure3,CT.Pure3,CT.Pure1,CT.Pure1,CT.Pure2,CT.Pure2,CT.Pure2,CT.Pure1,CT.Pure3,CT.Mix3,CT.Mix3,CT.Mix3,CT.Mix2,CT.Mix2,CT.Mix1,CT.Mix3,CT.Mix3,CT.Mix3},
            new CT[]{CT.Pure3,CT.Pure1,CT.Pure3,CT.Pure3,CT.Pure3,CT.Pure3,CT.Pure1,CT.Pure1,CT.Pure2,CT.Pure2,CT.Pure2,CT.Pure1,CT.Pure2,CT.Mix3,CT.Mix3,CT.Mix3,CT.Mix1,CT.Mix2,CT.Mix3,CT.Mix2,CT.Mix3,CT.Mix3},
            new CT[]{CT.Pure3,CT.Pure2,CT.Pure3,CT.Pure3,CT.Pure3,CT.Pure3,CT.Pure1,CT.Pure1,CT.Pure2,CT.Pure2,CT.Pure2,CT.Pure1,CT.Pure3,CT.Mix3,CT.Mix3,CT.Mix3,CT.Mix3,CT.Mix2,CT.Mix2,CT.Mix1,CT.Mix3,CT.Mix3},
            new CT[]{CT.Pure3,CT.Pure1,CT.Pure3,CT.Pure3,CT.Pure3,CT.Pure3,CT.Pure1,CT.Pure1,CT.Pure2,CT.Pure2,CT.Pure2,CT.Pure1,CT.Pure3,CT.Mix3,CT.Mix3,CT.Mix3,CT.Mix2,CT.Mix2,CT.Mix3,CT.Mix3,CT.Mix2,CT.Mix1},
            new CT[]{CT.Pure3,CT.Pure2,CT.Pure3,CT.Pure3,CT.Pure3,CT.Pure3,CT.Pure1,CT.Pure1,CT.Pure2,CT.Pure2,CT.Pure2,CT.Pure1,CT.Pure3,CT.Mix3,CT.Mix3,CT.Mix3,CT.Mix2,CT.Mix2,CT.Mix2,CT.Mix2,CT.Mix1,CT.Mix3},
            new CT[]{CT.Pure3,CT.Pure1,CT.Pure3,CT.Pure3,CT.Pure3,CT.Pure3,CT.Pure1,CT.Pure1,CT.Pure2,CT.Pure2,CT.Pure2,CT.Pure3,CT.Pure3,CT.Mix3,CT.Mix3,CT.Mix1,CT.Mix2,CT.Mix2,CT.Mix1,CT.Mix3,CT.Mix3,CT.Mix3},
            new CT[]{CT.Pure3,CT.Pure1,CT.Pure3,CT.Pure3,CT.Pure3,CT.Pure3,CT.Pure1,CT.Pure1,CT.Pure2,CT.Pure2,CT.Pure2,CT.Pure1,CT.Pure3,CT.Mix3,CT.Mix3,CT.Mix3,CT.Mix3,CT.Mix2,CT.Mix3,CT.Mix2,CT.Mix2,CT.Mix1},
            new CT[]{CT.Pure3,CT.Pure1,CT.Pure3,CT.Pure3,CT.Pure3,CT.Pure3,CT.Pure1,CT.Pure1,CT.Pure2,CT.Pure2,CT.Pure2,CT.Pure1,CT.Pure3,CT.Pure2,CT.Mix1,CT.Mix3,CT.Mix3,CT.Mix1,CT.Mix2,CT.Mix1,CT.Mix1,CT.Mix3,CT.Mix2},
            new CT[]{CT.Pure3,CT.Pure1,CT.Pure3,CT.Pure3,CT.Pure3,CT.Pure3,CT.Pure1,CT.Pure1,CT.Pure2,CT.Pure2,CT.Pure2,CT.Pure1,CT.Pure3,CT.Mix3,CT.Mix2,CT.Mix2,CT.Mix3,CT.Mix1,CT.Mix2,CT.Mix2,CT.Mix1,CT.Mix3},
            new CT[]{CT.Pure3,CT.Pure1,CT.Pure3,CT.Pure3,CT.Pure3,CT.Pure3,CT.Pure1,CT.Pure1,CT.Pure2,CT.Pure2,CT.Pure2,CT.Pure3,CT.Pure3,CT.Mix3,CT.Mix3,CT.Mix2,CT.Mix3,CT.Mix3,CT.Mix3,CT.Mix2,CT.Mix2,CT.Mix1},
        };
        /// <summary>
        /// No count and no index is written for the entries, so the stream depends on the reader
        /// having the same pattern of null and non-null slots.
        /// </summary>
        public void binary_write(BinaryWriter writer)
        {
            foreach (Game_Class game_Class in data)
            {
                if (game_Class != null)
                    game_Class.binary_write(writer);
            }
            // max_cLevel is static and shared by every Game_Class, so it is written once, after
            // all the entries.
            writer.Write(Game_Class.max_cLevel);
        }

        public void binary_read(BinaryReader reader)
        {
            // Reading fills existing entries, so data must already be sized and filled before
            // binary_read.
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] != null)
                    data[i].binary_read(reader);
            }
            // This overwrites the value the constructor took from Globals.maxClassLv. Because it
            // is read after the entries, max_cLevel still holds the constructor's value while each
            // Game_Class.binary_read runs.
            Game_Class.max_cLevel = reader.ReadInt32();
        }

        /// <summary>
        /// Filled once by the static constructor from the class data loaded at that time; later
        /// changes to the records are not reflected.
        /// </summary>
        public static Dictionary<int, string[]> tags;
        /// <summary>
        /// Duplicate class IDs in the data would make Add throw.
        /// </summary>
        static Game_Classes()
        {
            tags = new Dictionary<int, string[]>();
            foreach (RPG.Class klass in Database.classes_data.GetData().Values)
            {
                // ToArray gives each id its own array, separate from the record's tag collection.
                tags.Add(klass.id, klass.tags.ToArray());
            }
        }

        private enum CC
        {
            Red = 1,
            Purple = 2,
            Blue = 3,
            Green = 4,
            Yellow = 5,
            Orange = 6,
            RedBlue = 12,
            BlueYellow = 14,
            YellowRed = 16,
        }
        private static CC[] colors = new CC[]{CC.Orange, CC.Red, CC.Blue, CC.Green, CC.Yellow,
            CC.Orange, CC.Red, CC.Purple, CC.Green, CC.Blue,
            CC.Yellow, CC.Blue, CC.Red, CC.BlueYellow, CC.YellowRed, CC.RedBlue,
            CC.Yellow, CC.Red, CC.Blue, CC.Green, CC.Orange,
            CC.Orange, CC.Red, CC.Purple, CC.Green, CC.Blue,
            CC.Orange, CC.Red, CC.Blue, CC.Green, CC.BlueYellow,
            CC.Red, CC.Blue, CC.Green, CC.BlueYellow, CC.RedBlue};

        /// <summary>
        /// Not assigned in this class, so it stays null until something sets it.
        /// </summary>
        public static int[] max_cLevel_unlock;

        /// <summary>
        /// Not assigned in this class either, so it is null until set.
        /// </summary>
        public static int[] locked_classes_in_free_version;
    }
}

/*
 * Ties a saved clone record to a live map event. refresh finds the event on the map, or puts an
 * archived one back, then moves it to the stored x and y. error marks a record whose event could
 * not be found. binary_write saves the live event's position when linked and the stored one
 * otherwise.
 */
using System.Linq;
using System.IO;
using RPG;

namespace TallaLor
{
    public sealed class Game_EventClone : IBinarizable
    {
        public int cloned_id;
        public int x;
        public int y;

        public Game_Event cloned_event;
        public bool error;

        public Game_EventClone()
        {
        }

        public Game_EventClone(int cloned_id, int x, int y)
        {
            this.cloned_id = cloned_id;
            this.x = x;
            this.y = y;
        }

        public void binary_read(BinaryReader reader)
        {
            cloned_id = reader.ReadInt32();
            x = reader.ReadInt32();
            y = reader.ReadInt32();
            // Reading relinks the event at once, so the map and archived events must already be
            // loaded.
            refresh();
        }

        public void binary_write(BinaryWriter writer)
        {
            if (!error)
            {
                writer.Write(cloned_id);
                // The position comes from the live event, so moves since refresh are saved.
                writer.Write(cloned_event.x);
                writer.Write(cloned_event.y);
            }
            else
            {
                writer.Write(cloned_id);
                writer.Write(x);
                writer.Write(y);
            }
        }

        public void refresh()
        {
            Globals.game_map.events.TryGetValue(cloned_id, out cloned_event);
            if (cloned_event == null)
            {
                // An archived event is matched by its original_event id and put back on the map
                // under its own id.
                Game_Event eventClone = Globals.game_system.archived_events.FirstOrDefault(e => e.original_event == cloned_id);

                if (eventClone == null)
                {
                    // cloned_event stays null, and x and y are kept for saving.
                    error = true;
                    return;
                }
                else
                {
                    Globals.game_map.events[eventClone.id] = eventClone;
                    cloned_event = eventClone;
                }

            }
            cloned_event.x = x;
            cloned_event.y = y;
            error = false;
        }
    }
}

/*
 * Holds the state of a set: a screen, display_x and display_y, a map id, events kept by int id in
 * three dictionaries, event clones, parallax settings and an Audio helper. The class is abstract
 * and fills none of these itself.
 */
using RPG;

namespace TallaLor
{
    public abstract class Game_Set
    {
        public Game_Screen screen;
        public int display_x;
        public int display_y;
        public string parallax_name;
        public int _map_id;
        internal SDictionary<int, Game_Event> events;
        internal SDictionary<int, Game_Event> si_update_events;
        internal SDictionary<int, Game_Event> no_update_events;
        protected int margin_x;
        protected int margin_y;
        protected bool parallax_loop_x;
        protected bool parallax_loop_y;
        protected int parallax_sx;
        protected int parallax_sy;
        protected int parallax_x;
        protected int parallax_y;
        public SDictionary<int, Game_EventClone> eventClones;
        public readonly Audio audio = new Audio();

        /// <summary>
        /// Plays through the shared sound manager; without one nothing is heard.
        /// </summary>
        public sealed class Audio
        {
            public void PlaySEFile(string name, int volume)
            {
                // A new AudioFile is made for each call and played at once.
                new AudioFile(name, volume).play();
            }

            public void SetBGMVol(int volume)
            {
                // Without a shared sound manager, the volume change is ignored.
                if (AudioFile.Sound != null)
                    AudioFile.Sound.MusicVolume_100 = volume;
            }
        }

        protected Game_Set()
        {
        }
    }
}

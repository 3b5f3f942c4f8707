/*
 * Shows another player's public data fetched by name. setup resets the window, stores the name and
 * sends the request, with show_data as the callback. show_data either parses the returned string
 * into a Game_PublicTable and copies its fields, or marks a communication error when the string is
 * null or empty. In both cases it rebuilds the contents and draws the stats. Update hides the
 * window on a confirm or back key.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RPG;
using System.Runtime.CompilerServices;

namespace TallaLor
{
    sealed class Window_DetailedSocial : Window_Base
    {
        public int positionInLadder, ladderId, rank, completamento, completamentoAchiev, device;
        public string display_name;
        public int[] equippedPerks;
        public int party_level, numAmici, doomstones;
        public int[] class_preview;
        public bool[] achiev;
        public bool data_ready, comunication_error;
        Texture2D achiBitmap;
        Color disabledAchiColor;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Window_DetailedSocial(Rectangle r) : base(r)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void setup(string displayName)
        {
            // Resetting first means stale data from a previous player is not shown while this
            // request is pending.
            clear();
            display_name = displayName;
            richiedi_dati(displayName);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void richiedi_dati(string name)
        {
            // show_data receives the server's row as a string.
            SocialUtilities.get_user_public_table(name, show_data);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void show_data(string data)
        {
            // the server's public row of the player; empty when the server does not know him
            comunication_error = string.IsNullOrEmpty(data);
            if (!comunication_error)
            {
                Game_PublicTable table = new Game_PublicTable(data);
                // The name coming from the server replaces the one passed to setup.
                display_name = table.display_name;
                positionInLadder = table.ladder;
                rank = table.rank;
                party_level = table.party_level;
                class_preview = table.class_preview;
            }
            // Only true when the table was parsed, so data_ready and comunication_error are never
            // both true after a reply.
            data_ready = !comunication_error;
            // The contents are rebuilt before DrawStats, so a previous player's text does not stay
            // under the new rows.
            create_contents();
            DrawStats(0, 0);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void clear()
        {
            data_ready = false;
            comunication_error = false;
            display_name = null;
            class_preview = null;
            create_contents();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override void Update()
        {
            base.Update();
            // a confirm or back key hides the window shown
            if (visible && (Input.trigger(RGSS_Keys.C) || Input.trigger(RGSS_Keys.B)))
                visible = false;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override void Draw()
        {
            base.Draw();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawCompletamento(int baseX, int baseY)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawAchiev(int baseX, int baseY)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawBattlers(int baseX, int baseY)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawStats(int baseX, int baseY)
        {
            // On error, display_name still holds the name given to setup, because show_data only
            // overwrites it on success.
            if (comunication_error)
            {
                draw_text(baseX, baseY, contents_width, WLH, "The server does not know " + display_name);
                return;
            }
            // Three rows starting at the base point: the name in the system colour, then the rank,
            // then the ladder position.
            draw_text(baseX, baseY, contents_width, WLH, display_name, system_color);
            draw_text(baseX, baseY + WLH, contents_width, WLH, "Rank: " + rank);
            draw_text(baseX, baseY + WLH * 2, contents_width, WLH, "Ladder position: " + positionInLadder);
                    }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawPerks(int baseX, int baseY)
        {
        }
    }
}

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RPG;
using System.Runtime.CompilerServices;

namespace TallaLor
{
    sealed class Window_DetailedSocial : Window_Base
    {
        /// <summary>
        /// Ladder, rank, completion and device values for the player being shown, all stored as
        /// ints.
        /// </summary>
        public int positionInLadder, ladderId, rank, completamento, completamentoAchiev, device;
        public string display_name;
        /// <summary>
        /// These arrays are reference fields and are null until something assigns them. Drawing
        /// code must not assume they are filled.
        /// </summary>
        public int[] equippedPerks;
        public int party_level, numAmici, doomstones;
        public int[] class_preview;
        public bool[] achiev;
        /// <summary>
        /// data_ready and comunication_error are separate flags, so a window can be neither ready
        /// nor in error while a request is pending.
        /// </summary>
        public bool data_ready, comunication_error;
        Texture2D achiBitmap;
        /// <summary>
        /// Color used for achievements that are not unlocked, drawn with the achiBitmap texture.
        /// </summary>
        Color disabledAchiColor;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Window_DetailedSocial(Rectangle r) : base(r)
        {
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void setup(string displayName)
        {
        }
        /// <summary>
        /// Takes the player's name, as setup does with displayName.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void richiedi_dati(string name)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void show_data(string name)
        {
        }
        /// <summary>
        /// Internal, so other classes in the assembly can reset the window between players.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void clear()
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override void Update()
        {
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override void Draw()
        {
        }

        /// <summary>
        /// Each Draw helper receives a base position, so sections are placed relative to the
        /// coordinates passed in.
        /// </summary>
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
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawPerks(int baseX, int baseY)
        {
        }
    }
}

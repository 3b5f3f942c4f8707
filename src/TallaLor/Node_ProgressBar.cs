/*
 * Declares a menu node for a bar. It holds two colours, a min and max range, a current value, a
 * label string and a mode that shows the value as a percent, a fraction or nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Runtime.CompilerServices;

namespace TallaLor
{
    class Node_ProgressBar : Node_Menu
    {
        public enum ShowMode
        {
            Percent,Fraction,None
        }
        public int col_a, col_b, maxValue, minValue;
        private int _current;
        public string percent_string;
        private ShowMode _showMode;

        public int current        { [MethodImpl(MethodImplOptions.NoInlining)] set { } }
        public ShowMode showMode  { [MethodImpl(MethodImplOptions.NoInlining)] get; }
    }
}

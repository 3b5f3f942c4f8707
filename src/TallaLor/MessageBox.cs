/*
 * Describes the items drawn in a message, either text or an icon, each reporting its own size for
 * layout.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Common;
using RPG;
namespace TallaLor
{
    public abstract class MessageItem
    {
        public abstract float width {  get;  }
        public abstract float height
        {
            get;
        }
        public float bottom { get; }
        public float right { get; }
        /// <summary>
        /// Where the item is drawn on the screen, with which of Globals.Fonts, at what scale and
        /// layer depth.
        /// </summary>
        public Vector2 pos;
        public int font;
        public float scale = 1f;
        public float zOrder;
    }
    public sealed class TextToDraw : MessageItem
    {
        public string text;
        public Color color;
        public override sealed float width
        {
            get
            {
                // Re-measured with the current font suffix on every read and truncated to whole
                // pixels before the 12 is added.
                return (int)Cache.sysFont2_Bytes(this.text, Vocab.Font_Suffix).X + 12;//il +12 serve per le flashmessage
            }
        }
        public override sealed float height
        {
            get
            {
                // Text height from the same measurement, with no padding added.
                return (int)Cache.sysFont2_Bytes(this.text, Vocab.Font_Suffix).Y;
            }
        }
    }
    public sealed class IconToDraw : MessageItem
    {
        public int index;
        public string iconsetName;
        public override sealed float width
        {
            get
            {
                // Icons always report 32 by 32, whatever the scale field holds.
                return 32;
            }
        }
        public override sealed float height
        {
            get
            {
                return 32;
            }
        }
    }
}

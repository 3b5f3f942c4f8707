/*
 * One-line help window across the top of the screen. set_text stores text and alignment, resets
 * time only when either one changes, and makes the window visible; Draw writes the stored text in
 * a 480x32 box.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RPG;
namespace TallaLor
{
    /// <summary>
    /// Windows for user instructions
    /// </summary>
    internal class Window_Help : Window_Base
    {
        #region fields
        protected string text;
        protected int align;
        /// <summary>
        /// Set back to 0 only when the text or alignment really changes.
        /// </summary>
        public int time;

        #endregion

        #region constructors

        public Window_Help(): base()
        {

        }

        public Window_Help(Rectangle rectangle): base(rectangle)
        {

        }
        #endregion

        #region initialize
        public virtual void initialize()
        {
            base.initialize(new Rectangle(0, 0, 480, 32));
        }
        #endregion

        #region draw help
        public virtual void set_text(string text)
        {
            set_text(text, 0);
        }

        public virtual void set_text(string text, int align)
        {
            if (text != this.text || align != this.align)
            {
                this.text = text;
                this.align = align;
                this.time = 0;
            }
            this.visible = true;
        }

        public override void Draw()
        {
            Renderer.drawText(text, 0, 0, 480, 32, align);
        }
        #endregion
    }
}

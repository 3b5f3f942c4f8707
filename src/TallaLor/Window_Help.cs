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
        /// <summary>
        /// Current help text; Draw reads its Length, so set_text must run before the first draw.
        /// </summary>
        protected string text;
        protected int align;
        public int time;
        //specify the maximum drawable length of the text to prevent the text to appear really weird
        private static int max_drawable_length;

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
                // time restarts only when the text or alignment really changes, so repeated calls
                // with the same text do not reset it.
                this.time = 0;
            }
            this.visible = true;
        }

        public override void Draw()
        {
            // Texts longer than max_drawable_length are drawn as is; shorter ones are padded with
            // 200 leading spaces.
            if(text.Length > max_drawable_length)
            {
                Renderer.drawText(text, 0, 0, 480, 32, align);
            }
            else
            {
                Renderer.drawText(text.PadLeft(text.Length+200), 0, 0, 480, 32, align);
            }
        }
        #endregion
        static Window_Help()
        {
            // Set once for all help windows; 15 characters is the threshold used in Draw.
            max_drawable_length = 15;
        }
    }
}

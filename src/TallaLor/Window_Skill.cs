using RPG;
namespace TallaLor
{
    /// <summary>
    /// Skill window.
    /// </summary>
    internal class Window_Skill : Window_Selectable
    {

        protected Game_Battler actor;
        // description of the selected skill, shown in the help window
        protected string help_text;

        #region Constructors
        /// <summary>
        /// The column argument is applied after initialize, which first sets 2 columns.
        /// </summary>
        public Window_Skill(int x, int y, int height, int column_max, Game_Battler actor)
        {
            initialize(new Microsoft.Xna.Framework.Rectangle(x, y, 320, height), actor);
            this.column_max = column_max;
            // Refreshed again here because column_max can differ from the value used in
            // initialize.
            refresh();
        }
        #endregion

        #region initialize
        public void initialize(Microsoft.Xna.Framework.Rectangle rectangle, Game_Battler actor)
        {
            base.initialize(rectangle);
            // Each frame the skills of the page are drawn with the window's renderer.
            this.draw_items = renderer => {
                for (int i = this.top_row * this.column_max; i < System.Math.Min(this.item_max, (this.bottom_row + 1) * this.column_max); i++)
                    this.draw_item(i);
            };
            this.actor = actor;
            this.column_max = 2;
            refresh();
        }
        #endregion

        #region Function_setup
        // Setup
        public virtual void setup(Game_Battler actor)
        {
            this.top_row = 0;
            this.actor = actor;
            this.index = -1;
            refresh();
            // Scrolling is reset after refresh so a new actor's list starts at the top.
            this.ox = 0;
            this.oy = 0;
        }
        #endregion
        #region draw
        /// <summary>
        /// One item for each skill of the actor; what the contents kept is cleared.
        /// </summary>
        public void refresh()
        {
            this.item_max = this.actor.skills.Count;
            this.contents.clear();
        }

        /// <summary>
        /// The selected skill.
        /// </summary>
        public RPG.Skill item()
        {
            return this.actor.item(this.index);
        }

        /// <summary>
        /// The first element of the skill at index, 0 for none.
        /// </summary>
        public int get_element(int index)
        {
            RPG.Skill skill = this.actor.item(index);
            return skill.element_set != null && skill.element_set.Length > 0 ? skill.element_set[0] : 0;
        }

        public virtual void draw_item(int index)
        {
            int element = get_element(index);
            // Row and column both use spacing, so cells are square spacing-sized blocks.
            int y = (index / this.column_max - this.top_row) * this.spacing + 4;
            int x = index % this.column_max * this.spacing;
            Renderer.drawText(this.actor.item(index).name, x, y);
            Renderer.drawText(element.ToString(), x + 48, y + 24, 8);
        }

        public override void update_help()
        {
            // The help window is updated only when one is attached.
            help_text = item().description;
            if (help_window != null)
                help_window.set_text(help_text);
        }

        public sealed override void Draw()
        {
            base.Draw();
        }
        #endregion
    }
}

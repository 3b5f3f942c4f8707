using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TallaLor {
	internal class Window_Command : Window_Selectable
    {
		internal string[] commands;
        public bool[] enabledChoices;
        public int padding;
		public bool force_resize;
		Texture2D arrow;
		int suggested_item;


		public Window_Command():base(){}
		public Window_Command(int index, string[] list, int comX, int comY, int numberOfCols):base() {
            // The height is rows times WLH plus 30. The rows come from integer division plus rest,
            // which rounds up when it is 1 for a remainder.
            this.initialize(new Rectangle(comX, comY, 320, (list.Length / numberOfCols + rest(list.Length, numberOfCols)) * Window_Base.WLH + 30), list, index, 0, 0, numberOfCols);
		}
		public Window_Command(int index, string[] list, int comX, int comY, int numberOfCols, int numberOf_ColumnDrawn) : base()
        {
            this.initialize(new Rectangle(comX, comY, 320, (list.Length / numberOfCols + rest(list.Length , numberOfCols) ) * Window_Base.WLH + 30)
                , list, index , 0, 0, numberOf_ColumnDrawn);
		}
        public Window_Command(Rectangle r, string[] list, int index, int comY, int numberOfCols) : base()
        {
            this.initialize(r, list, index, 0, 0, numberOfCols);
        }
        public void initialize(int index, string[] list, int comX, int comY, int numberOfCols) {
            this.initialize(new Rectangle(comX, comY, 320, (list.Length / numberOfCols + rest(list.Length, numberOfCols)) * Window_Base.WLH + 30), list, index, 0, 0, numberOfCols);
        }
        public void initialize(Rectangle r, string[] list, int index, int comY, int numberOfCols) {
            this.initialize(r, list, index, 0, 0, numberOfCols);
        }

        private void init(string[] str, int width) {
            this.create_contents(width);
			this.commands = str;
            this.enabledChoices = new bool[str.Length];
        }

        public override void Update() {
            base.Update();
            if (this.active && this.current_Item > -1 && this.commands[this.current_Item] != null) {
                if (Input.trigger(RGSS_Keys.B)) {
                    Audio.se_play("Cancel");
                    // A cancel gives -(item_max + item) and a decision gives -(1 + item), both
                    // negative so callers can decode them.
                    this.index = -(this.item_max + this.current_Item);
                }
                if (Input.trigger(RGSS_Keys.C) && this.enabledChoices[this.current_Item] ) {
                    Audio.se_play("Decision");
                    // Both keys are checked independently, so in one frame the decision overwrites
                    // the cancel.
                    this.index = -(1 + this.current_Item);
                }
            }
        }
		#region dray & requests forwarding from ex_stage: seek
		public virtual void draw_item(int index, bool enabled) {
			Rectangle rect = this.item_rect_for_text(index);
			this.draw_text(rect, this.commands[index] , enabled ? RGSS_VAChar.Left : RGSS_VAChar.Center);
		}

		public override void Draw() {
			this.draw_suggestion_arrow(padding + 184 + 2 - this.viewport.x);
			for (int i = 0; i < this.indexLength; ++i) {
				// Commands are indexed from index, but enabled flags are indexed from start.
				this.draw_item(i+this.index, this.enabledChoices[i + this.start]);
			}
		}

		private void draw_suggestion_arrow(int suggestedPos) {
		}
        #endregion dray & requests forwarding from ex_stage: seek
        public override void Dispose() {
            base.Dispose();
        }
        internal void setup(string[] choices) {
            suggested_item = -1;
            this.padding = force_resize ? 14 : 0;
            this.commands = choices;
            // The enabled flags are reset to all false, so every command starts disabled until its
            // flag is set.
            this.enabledChoices = new bool[choices.Length];
        }
    }
}

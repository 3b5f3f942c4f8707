/*
 * Battle help window that shows a skill's description, kept as at most two lines of text, beside
 * the current battler's name, HP and MP with gauges, an element label and columns of stat changes.
 * set_skill sets the text, then the battler. Draw reads battler without a null test, so
 * set_battler or set_skill has to come first. Changing the battler empties the plus and minus
 * tables, which draw_stateset reads at each Draw.
 */
using Microsoft.Xna.Framework;

namespace TallaLor {
	internal sealed class Window_BattleHelp : Window_Help {

		/// <summary>
		/// Compared by reference in set_battler.
		/// </summary>
		Game_Battler battler;
		Game_Battler user;
		/// <summary>
		/// Both tables are recreated empty whenever the battler changes, so old entries are not
		/// shown for a new target.
		/// </summary>
		System.Collections.Generic.KeyValuePair<int, int>[] plus = new System.Collections.Generic.KeyValuePair<int, int>[CharacterBaseMovePracticing.ELE_ATTRIBUTES_NUMS_MAX];
		System.Collections.Generic.KeyValuePair<int, int>[] minus = new System.Collections.Generic.KeyValuePair<int, int>[CharacterBaseMovePracticing.ELE_ATTRIBUTES_NUMS_MAX];

        /// <summary>
        /// The number and colour that draw_actor_hp_mod shows.
        /// </summary>
        private float damage;

		/// <summary>
		/// Normal transitions let Window.Update animate the width and Window.Draw's openness rules
		/// apply.
		/// </summary>
		public Window_BattleHelp() {
				this.transitionBehav = TransitionBehaviour.Normal;
			}

        #region text setting
		public sealed override void set_text(string text) {
			set_text(text, 1);
		}

		public sealed override void set_text(string text, int alignment) {
			// The text is redrawn only when it or its alignment differs from the current one.
			if (text != this.text || (byte)alignment != align) {
				// The base keeps the text and alignment. The contents are cleared, then the kept
				// text is rebuilt with at most two lines.
				base.set_text(text, alignment);
				this.contents.clear();
				this.set_xkas(text, 2, alignment);
			}
			// The window becomes visible on every call, even when nothing changed.
			this.visible = true;
		}
        #endregion
		#region battler[set/get]		
		public void set_battler(Game_Battler new_battler) {
			// Setting the same battler again keeps the existing tables.
			if (battler != new_battler) {
				battler = new_battler;
            plus =new System.Collections.Generic.KeyValuePair<int, int>[CharacterBaseMovePracticing.ELE_ATTRIBUTES_NUMS_MAX];
            minus =new System.Collections.Generic.KeyValuePair<int, int>[CharacterBaseMovePracticing.ELE_ATTRIBUTES_NUMS_MAX];
			}
		}

		public void set_skill(Game_Battler battler, RPG.Skill skill) {
				// Name and variable codes in the description are filled in first.
				set_text(desc_getname(skill.description), skill.text_align);
			set_battler(battler);
			}
		#endregion
		#region draw & util components
		public sealed override void Draw() {
			// After these three lines, battler is unchanged and the shared current_Battler is left
			// null.
			Window_Base.current_Battler = battler;
			battler = Window_Base.current_Battler;
			Window_Base.current_Battler = null;
			drawBattlerInfo();
				// Result icon 0 at (0, 32).
				this.draw_battleResultIcon(0, 32, 0, false);
			drawSkillInfo();
			// The skill text that set_text keeps.
			this.DrawText();
		}

		private void drawBattlerInfo() {
			draw_actor_name(battler, 92, 32, 92);
			draw_actor_hp(battler, 92, 64, 88);
			draw_actor_hp_gauge(battler, 92, 84, 96);
			draw_actor_mp(battler, 92, 64+48, 88);
			draw_actor_mp_gauge(battler, 92, 84+48, 96);
			// The colour comes from the element table, at the index parsed from elementText, or 0
			// when the battler has none.
			accent_color = RGSS_Values.ColorDefToRGSScolor(CharacterBaseMovePracticing.ELE_COLOURS[
                battler.elementText != null ? CharacterBaseMovePracticing.getElementsFromString_Move(battler.elementText) : 0
                ]);
			// The label's alpha is the complement of the back opacity. For example back alpha 128
			// gives 127.
			accent_color.A = (byte)(255 - this._backColor.A);
			draw_text(240 + 24 + 4, Window_Base.WLH * 2 + 4, 140, Window_Base.WLH-4, "NM", accent_color);
			if (battler.elementText!=null) 
			draw_text(240 + 24, Window_Base.WLH * 2, 140, Window_Base.WLH - 4, battler.elementText);
			else draw_text(240 + 24, Window_Base.WLH, 140, Window_Base.WLH - 4, "NO", accent_color);
		}

		private void drawSkillInfo() {
				draw_battleResultIcon(240 - 32, Window_Base.WLH * 2, 0, false);
			
			// Both arrays have ELE_ATTRIBUTES_NUMS_MAX entries. Empty entries with a key of 0 are
			// skipped when drawn.
			if (plus.Length > 0) {
				int startDrawing = (240 + 4);
                // One change gives 116 pixels, more than two give 24, and zero or two give 96.
                int plusWidth =
                    battler.state_statsTurnPlusMinus.Length == 1 
                    ? 120 - 4 :
                    ((battler.state_statsTurnPlusMinus.Length>2) ? 28 - 4 : 120-24);
				Rectangle plusRect = CreateRect(startDrawing, Window_Base.WLH * 1, plusWidth, Window_Base.WLH);
				draw_stateset(ref plusRect, plusWidth, ref plus, plus.Length);
				
			}
			if (minus.Length > 0) {
				int x = (240 + 4 + 120);
				// The minus column moves by the plus width less 116. For example two changes give
				// -20, so x is 344, and more than two give -92, so x is 272.
				int adding = battler.state_statsTurnPlusMinus.Length != 1 ?
						(battler.state_statsTurnPlusMinus.Length > 2 ? 28 - 4 : 120 - 24) - (120 - 4)
						: 0;
                Rectangle minusRect = CreateRect(x + adding, Window_Base.WLH * 1, 120, Window_Base.WLH);
                draw_stateset(ref minusRect, 120, ref minus, minus.Length);
            }
		}

		/// <summary>
		/// White when MP is negative, dark red otherwise. The value is negated when inverted_pstate
		/// is set.
		/// </summary>
		public void draw_actor_mp_mod(Game_Battler battler, int p, int x, int y, bool att) {
			Color normal_color = new Color(255, 255, 255, this.cursorAlpha);
			Color IconColor;
            if (battler.mp < 0)
				IconColor = normal_color;
			else
				IconColor = new Color(128, 0, 0);
            this.draw_text(x, y, 160 - 4 - 121, Window_Base.WLH, Database.system_data.GetData().terms.mp_a, IconColor);
			this.draw_text(x, y, 160 - 4, Window_Base.WLH, (battler.inverted_pstate ? -battler.mp : battler.mp).ToString(), IconColor, RGSS_VAChar.Right);
		}

		public void draw_actor_hp_mod(Game_Battler battler, int p, int x, int y, bool att) {
			Color normal_color = new Color(255, 255, 255, this.cursorAlpha);
			Color IconColor;
            // The color depends on the damage field, not on the battler given; it is white only
            // when damage is negative.
            if (damage<0)
				IconColor =normal_color;
			else
				IconColor = new Color(128, 0, 0);
            // The label box is 78 pixels wide. The value is right-aligned in 156.
            this.draw_text(x, y, (160 - 4) / 2, Window_Base.WLH, Database.system_data.GetData().terms.hp_a, IconColor);
            this.draw_text(x, y, 160 - 4, Window_Base.WLH, damage.ToString(), IconColor, RGSS_VAChar.Right);
		}
        #endregion
    }
}

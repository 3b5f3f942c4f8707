/*
 * Shows the rewards after a battle as a series of passages and hands them to the party. Setup
 * reads the static Exp_Gained, Exp_GainedTot and Gold_Gained, the party members, item_name and
 * sidequests_to_show. Each Update reads confirm in gestione_input, steps the current passage in
 * update_passaggi, and post_draw then draws that passage. Amounts count up on screen over a number
 * of frames. A first confirm jumps a passage to its end through go_to_end; once the passage is
 * complete, scorri_passaggi moves on to the next one. Experience is given when its count ends and
 * gold only in Esci, which also zeroes the static amounts and pops the scene; a respec goes
 * straight to the level-up pages.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RPG;

namespace TallaLor
{
    sealed class D2_Scene_NewVictory : Scene_Base
    {
        public static Texture2D stars;
        
        /// <summary>
        /// The passages in the order scorri_passaggi walks them: Sidequests is passed over when
        /// there are no quests, and a respec goes from Start straight to LevelUp.
        /// </summary>
        public enum Passage_Type
        {
           Start,
           ExperienceGoldAndItems,
           Sidequests,
           LevelUp,
           ConfirmLevelup
        }

        public sealed override Screen_Type screen_type
        {
            get
            {
                return Screen_Type.Codex;
            }
        }

        public sealed override Scene_Type scene_type
        {
            get
            {
                return Scene_Type.D2_NewVictory;
            }
        }

        /// <summary>
        /// With respec the screen only shows the level-ups (a respec): no experience, gold or items are
        /// given.
        /// </summary>
        public D2_Scene_NewVictory(bool respec)
        {
            solo_respec = respec;
        }

        /// <summary>
        /// Frames an amount takes to count up, and frames between two items shown.
        /// </summary>
        const int COUNT_FRAMES = 60;
        const int ITEM_FRAMES = 20;

        public sealed override void start()
        {
            base.start();
            // Setup resets every counter and sets the passage to Start, so each start runs the
            // passages again from the beginning.
            Setup();
        }

        public sealed override void Update()
        {
            base.Update();
            // Confirm is ignored for the first max_frames_before_confirm_clickable (30) updates,
            // so a press in that time neither skips nor ends the opening passage.
            if (current_frames_before_confirm_clickable < max_frames_before_confirm_clickable)
                current_frames_before_confirm_clickable++;
            // Input is read before the passages are stepped, so a confirm that sets go_to_end
            // takes effect in the same frame.
            gestione_input();
            update_passaggi();
            if (levelup_command_window != null)
                levelup_command_window.Update();
        }
        /// <summary>
        /// Set by confirm while a passage still runs; each passage reads _go_to_end to jump to its
        /// end at once, gestisci_passaggiLvUp reads it as the order to turn a page, and
        /// scorri_passaggi clears it.
        /// </summary>
        private bool go_to_end { set { _go_to_end = value; } }
        /// <summary>
        /// Gives the rewards that are not given yet, and goes back to the scene below.
        /// </summary>
        protected void Esci()
        {
            // uscita lets Esci run only once: ConfirmLevelup calls it on every update until the
            // scene is popped, and returnScene may call it too.
            if (uscita)
                return;
            uscita = true;
            if (!solo_respec)
            {
                // Experience that update_Exp has not handed over yet, when the scene is left
                // before its count ends, is given here from Exp_GainedTot; gold is given nowhere
                // but here.
                if (!exp_fatta)
                    for (int i = 0; i < members.Count; i++)
                        members[i].gain_exp(Exp_GainedTot[i], false);
                Globals.game_party.gain_gold(Gold_Gained);
            }
            // Clear has to come after the gifts above, because it zeroes the arrays and the gold
            // they read.
            Clear();
            returnToBackGroundScene(false);
        }
        private bool passaggio_completato { set { _passaggio_completato = value; } }
        private Passage_Type actual_passage { set { _actual_passage = value; } }
        private void update_passaggi()
        {
            switch (_actual_passage)
            {
            case Passage_Type.Start:
                // Start waits timer_PausaApertura frames (30 from Setup), then moves on by itself
                // without waiting for confirm.
                if (timer_PausaApertura > 0)
                    timer_PausaApertura--;
                else
                    scorri_passaggi();
                break;
            case Passage_Type.ExperienceGoldAndItems:
                update_Exp();
                update_GoldAndItems();
                // The passage is complete only when both counts have ended; until then, confirm
                // sets go_to_end instead of moving on.
                passaggio_completato = exp_fatta && gold_fatto;
                break;
            case Passage_Type.Sidequests:
                Update_Sidequests();
                passaggio_completato = side_fatto;
                break;
            case Passage_Type.LevelUp:
                // LevelUp keeps no completed flag between pages: gestisci_passaggiLvUp moves on by
                // itself after the last actor.
                gestisci_passaggiLvUp();
                break;
            case Passage_Type.ConfirmLevelup:
                // ConfirmLevelup is reached only through scorri_passaggi, and it calls Esci on
                // every update; uscita turns those calls into a single exit.
                Esci();
                break;
            }
        }
        /// <summary>
        /// Counts the shown experience up to what was gained; at the end the experience is given.
        /// </summary>
        private void update_Exp()
        {
            if (exp_fatta)
                return;
            bool done = true;
            for (int i = 0; i < members.Count; i++)
            {
                // Each frame adds exp_step (1/60) of the gained amount, and never less than 1/60.
                // For example, 120 gained grows by 2 a frame and ends after 60 frames, while 0
                // gained is done at once because Min keeps it at 0.
                m_EsperienzaSimulata[i] = _go_to_end ? Exp_Gained[i] : System.Math.Min(Exp_Gained[i], m_EsperienzaSimulata[i] + exp_step * System.Math.Max(1f, Exp_Gained[i]));
                if (m_EsperienzaSimulata[i] < Exp_Gained[i])
                    done = false;
            }
            if (!done)
                return;
            // Once every member's count has ended, the integer totals are given, and the levels
            // each actor rose are read as its level after minus its level before. exp_fatta makes
            // this run once.
            for (int i = 0; i < members.Count; i++)
            {
                int level = members[i].level;
                members[i].gain_exp(Exp_GainedTot[i], false);
                g_ActorLvUp[i] = members[i].level - level;
                g_ActorLvUpTotal[i] += g_ActorLvUp[i];
                g_lvUp_to_visualize[i] = g_ActorLvUp[i];
            }
            exp_fatta = true;
        }
        /// <summary>
        /// Counts the gold up, then shows the items one by one.
        /// </summary>
        private void update_GoldAndItems()
        {
            if (gold_fatto)
                return;
            // gold_step is at least 1: 300 gold rises by 5 a frame for 60 frames, and 30 gold by 1
            // a frame for 30 frames. This count is only for display.
            m_GoldSimulato = _go_to_end ? Gold_Gained : System.Math.Min(Gold_Gained, m_GoldSimulato + gold_step);
            // A new item appears every ITEM_FRAMES (20) frames, the first one after 20 frames;
            // go_to_end shows them all at once.
            if (++item_timer >= ITEM_FRAMES || _go_to_end)
            {
                item_timer = 0;
                num_item_da_visualize = _go_to_end ? item_name.Length : System.Math.Min(item_name.Length, num_item_da_visualize + 1);
            }
            // With no gold and no items, this is true on the first update.
            gold_fatto = m_GoldSimulato >= Gold_Gained && num_item_da_visualize >= item_name.Length;
        }
        /// <summary>
        /// Moves each quest's shown progress one step toward its real progress, pausing between
        /// quests.
        /// </summary>
        private void Update_Sidequests()
        {
            if (side_fatto)
                return;
            // Every quest has been stepped through, or the list was empty from the start.
            if (current_sidequest >= sidequests_to_show.Count)
            {
                side_fatto = true;
                return;
            }
            // A pause of sidequest_pause_sec (30) frames comes before each quest after the first
            // one, and it is still waited while skipping.
            if (sidequest_pause > 0)
            {
                sidequest_pause--;
                return;
            }
            // Skipping fills the current quest at once. go_to_end stays set, so each later quest
            // fills as soon as its pause ends.
            if (_go_to_end)
                sidequest_slow_state[current_sidequest] = sidequest_real_state[current_sidequest];
            // The shown count rises by one kill a frame up to the real one; a quest with 0 kills
            // moves on at once.
            if (sidequest_slow_state[current_sidequest] < sidequest_real_state[current_sidequest])
            {
                sidequest_slow_state[current_sidequest]++;
                sidequest_step++;
            }
            else
            {
                current_sidequest++;
                sidequest_step = 0;
                sidequest_pause = sidequest_pause_sec;
            }
        }
        public sealed override void post_draw()
        {
            MySpriteBatch batch = Globals.Graphics.spriteBatch;
            batch.Begin();
            // Every passage is drawn from the same origin near the top-left corner of the screen.
            Point origin = new Point(16, 16 - yoff);
            switch (_actual_passage)
            {
            case Passage_Type.Start:
            case Passage_Type.ExperienceGoldAndItems:
                // Each member takes two lines, its name and level and then its counted experience;
                // gold and items go in the right half of the screen.
                for (int i = 0; i < members.Count; i++)
                    drawMembersExperience(members[i], new Point(origin.X, origin.Y + i * 2 * line_height));
                drawGoldAndItems(new Point(w / 2, origin.Y));
                break;
            case Passage_Type.Sidequests:
                Draw_Sidequests(origin);
                break;
            case Passage_Type.LevelUp:
            case Passage_Type.ConfirmLevelup:
                drawLevelUp(origin);
                break;
            }
            batch.End();
            base.post_draw();
        }
        int line_height
        {
            get
            {
                return Globals.Fonts[0].LineSpacing;
            }
        }
        void draw_line(string text, Point at, Color color)
        {
            Globals.Graphics.spriteBatch.DrawString(Globals.Fonts[0], text, new Vector2(at.X, at.Y), color);
        }
        private void Draw_Sidequests(Point at)
        {
            // Only quests up to current_sidequest are drawn, so each one appears when its turn
            // comes. A quest turns gold once its shown count reaches its _amount.
            for (int i = 0; i < sidequests_to_show.Count && i <= current_sidequest; i++)
            {
                Game_Sidequest quest = sidequests_to_show[i];
                draw_line(quest.name + "  " + sidequest_slow_state[i] + " / " + quest._amount, new Point(at.X, at.Y + i * line_height), sidequest_slow_state[i] >= quest._amount ? Color.Gold : Color.White);
            }
        }
        private void drawMembersExperience(Game_Actor actor, Point at)
        {
            // The member's index in members matches its slot in m_EsperienzaSimulata, and the
            // shown value is cut to an integer.
            int i = members.IndexOf(actor);
            draw_line(actor.loc_name + "  Lv " + actor.level, at, Color.White);
            draw_line("+" + (int)m_EsperienzaSimulata[i] + " Exp", new Point(at.X + 16, at.Y + line_height), Color.LightGreen);
        }
        private void drawGoldAndItems(Point at)
        {
            draw_line("+" + (int)m_GoldSimulato + " " + Vocab.gold, at, Color.Gold);
            for (int i = 0; i < num_item_da_visualize; i++)
                draw_line(item_name[i], new Point(at.X, at.Y + (i + 1) * line_height), Color.White);
        }
        private void drawLevelUp(Point at)
        {
            // current_actor is null before the first actor is chosen and after the last one.
            if (current_actor == null)
                return;
            draw_line(current_actor.loc_name + "  " + Vocab.LevelUp + " Lv " + current_actor.level, at, Color.Gold);
            draw_parameters(at.X, at.Y + line_height);
        }
        /// <summary>
        /// The levels the current actor went up and the points it has to spend, from (x, y).
        /// </summary>
        public void draw_parameters(int x, int y)
        {
            // statColor[0] and statColor[1] give these two lines their colours.
            draw_line("+" + g_ActorLvUpTotal[current_actor_id] + " Lv", new Point(x, y), statColor[0]);
            draw_line(current_actor.levelup_points + " points", new Point(x, y + line_height), statColor[1]);
        }
        /// <summary>
        /// The party members, what each gains, the items and the quests to show.
        /// </summary>
        internal void Setup()
        {
            // members is a copy of the party cut to the four slots of Exp_Gained, so each index
            // lines up with the per-member arrays.
            members = new System.Collections.Generic.List<Game_Actor>(Globals.game_party.members);
            if (members.Count > Exp_Gained.Length)
                members.RemoveRange(Exp_Gained.Length, members.Count - Exp_Gained.Length);
            for (int i = 0; i < members.Count; i++)
            {
                m_EsperienzaSimulata[i] = 0;
                g_ActorLvUp[i] = g_ActorLvUpTotal[i] = g_lvUp_to_visualize[i] = 0;
            }
            // A respec has nothing to count, so the three counts are marked done. An actor gets a
            // level-up page only when it has points to spend.
            if (solo_respec)
            {
                exp_fatta = gold_fatto = side_fatto = true;
                for (int i = 0; i < members.Count; i++)
                    g_ActorLvUpTotal[i] = members[i].levelup_points > 0 ? 1 : 0;
            }
            // Missing items or quests become empty ones, so the passages and the drawing need no
            // null checks.
            item_name = item_name ?? new string[0];
            if (sidequests_to_show == null)
                sidequests_to_show = new List<Game_Sidequest>();
            sidequest_slow_state = new List<int>();
            sidequest_real_state = new List<int>();
            foreach (Game_Sidequest quest in sidequests_to_show)
            {
                int kills;
                // A quest whose name has no entry in the kill counts keeps 0, since TryGetValue
                // sets the out value to its default.
                Globals.game_party.unlocks.kills.TryGetValue(quest.name, out kills);
                sidequest_real_state.Add(kills);
                sidequest_slow_state.Add(0);
            }
            gold_step = System.Math.Max(1f, Gold_Gained / (float)COUNT_FRAMES);
            // exp_step is a fraction of each gained amount, so every member's count takes the same
            // 60 frames whatever the amount.
            exp_step = 1f / COUNT_FRAMES;
            timer_PausaApertura = step_pause = 30;
            sidequest_pause_sec = 30;
            actual_passage = Passage_Type.Start;
        }
        /// <summary>
        /// Goes on to the next passage that has something to show.
        /// </summary>
        private void scorri_passaggi()
        {
            // Both flags are reset for the passage about to start.
            passaggio_completato = false;
            go_to_end = false;
            switch (_actual_passage)
            {
            case Passage_Type.Start:
                actual_passage = solo_respec ? Passage_Type.LevelUp : Passage_Type.ExperienceGoldAndItems;
                break;
            case Passage_Type.ExperienceGoldAndItems:
                // Sidequests is skipped when there are none; LevelUp always follows, even when no
                // actor rose a level.
                actual_passage = sidequests_to_show.Count > 0 ? Passage_Type.Sidequests : Passage_Type.LevelUp;
                break;
            case Passage_Type.Sidequests:
                actual_passage = Passage_Type.LevelUp;
                break;
            case Passage_Type.LevelUp:
                actual_passage = Passage_Type.ConfirmLevelup;
                break;
            // From ConfirmLevelup there is nothing further, and the scene leaves.
            default:
                Esci();
                return;
            }
            // LevelUp starts from actor -1 so that gestisci_passaggiLvUp moves to the first actor
            // with a level-up. If there is none, it goes on to ConfirmLevelup within this same
            // call.
            if (_actual_passage == Passage_Type.LevelUp)
            {
                current_actor_id = -1;
                gestisci_passaggiLvUp();
            }
        }
        /// <summary>
        /// Confirm finishes the passage shown at once, or, once it is finished, goes on.
        /// </summary>
        private void gestione_input()
        {
            if (current_frames_before_confirm_clickable < max_frames_before_confirm_clickable)
                return;
            if (Input.trigger(RGSS_Keys.C) || back_pressed)
            {
                // In LevelUp the passage is marked complete only after the last actor, so confirm
                // there sets go_to_end, which turns the page to the next actor.
                if (_passaggio_completato)
                    scorri_passaggi();
                else
                    go_to_end = true;
            }
        }
        /// <summary>
        /// The rewards of the battle are given: the next battle starts from none.
        /// </summary>
        private void Clear()
        {
            for (int i = 0; i < Exp_Gained.Length; i++)
            {
                Exp_Gained[i] = 0;
                Exp_GainedTot[i] = 0;
            }
            Gold_Gained = 0;
        }
        /// <summary>
        /// Shows each actor that went up a level in turn; the passage is done after the last.
        /// </summary>
        private void gestisci_passaggiLvUp()
        {
            // The next actor is shown once confirm (gestione_input) asks for the end of this page.
            if (current_actor_id >= 0 && !_go_to_end)
                return;
            // go_to_end is used up here, so one confirm turns exactly one page.
            go_to_end = false;
            // The loop skips actors with no levels to show. For example, with totals {0, 2, 0, 1}
            // and id -1 it stops at 1, then at 3, then runs past the end.
            do
                current_actor_id++;
            while (current_actor_id < members.Count && g_ActorLvUpTotal[current_actor_id] == 0);
            // After the last actor the passage completes, and scorri_passaggi goes on to
            // ConfirmLevelup.
            if (current_actor_id >= members.Count)
            {
                current_actor = null;
                passaggio_completato = true;
                scorri_passaggi();
                return;
            }
            current_actor = members[current_actor_id];
        }
        /// <summary>
        /// Leaving through the base scene's return also goes through Esci, so the rewards are still
        /// given.
        /// </summary>
        protected sealed override void returnScene()
        {
            Esci();
        }

        bool solo_respec;
        /// <summary>
        /// Exp_Gained is the amount counted on screen and Exp_GainedTot the integer amount given.
        /// Both arrays and Gold_Gained are static: Setup reads them and Clear zeroes them.
        /// </summary>
        public static float[] Exp_Gained = new float[4];
        public static int[] Exp_GainedTot = new int[4];
        public static int Gold_Gained = 0;
        private bool _go_to_end;

        private bool _passaggio_completato;
        private Passage_Type _actual_passage;
        //for the first window
        float[] m_EsperienzaSimulata = { 0f, 0f, 0f, 0f };
        private Window_Base left_window;
        int[] g_LevelUPLimit = new int[] { 0, 0, 0, 0 };
        int[] g_LastLevelUpLimit = new int[] { 0, 0, 0, 0 };
        int[] g_ActorLvUp = new int[] { 0, 0, 0, 0 };
        int[] g_ActorLvUpTotal = new int[] { 0, 0, 0, 0 };

        System.Collections.Generic.List<Game_Actor> members;
        private Window_Base right_down_window;

        //ricompense
        private Window_Base right_window;
        
        //fine fase
        internal string[] item_name;
        int[] g_lvUp_to_visualize = new int[4];
        public int percorso_scelto;

        //levelup
        private Window_Command levelup_command_window;
        private Game_Actor current_actor;
        /// <summary>
        /// Index into members of the actor on the level-up page; it is -1 before the first actor is
        /// chosen.
        /// </summary>
        private int current_actor_id = 0;
        Color[] statColor = new Color[] { Color.Red, Color.Yellow, Color.Purple, Color.Blue, Color.DarkGreen };
        float m_GoldSimulato = 0;
        int num_item_da_visualize = 0;
        int item_timer = 0;

        public List<Game_Sidequest> sidequests_to_show;
        List<int> sidequest_slow_state;
        List<int> sidequest_real_state;
        bool inizio_suond = true;

        float gold_step;
        float exp_step;
        int timer_PausaChiusura;
        int timer_PausaApertura;
        int step_pause;

        int current_sidequest;
        int sidequest_step = 0;
        int sidequest_pause = 0;
        int sidequest_pause_sec = 0;

        //gestisci scorrimento
        int inc_y = 0;
        int step_scorrimento = 0;
        bool inizia_scorrimento = false;
        int yoff = 0;
        int target_y = 0;

        /// <summary>
        /// Updates to wait before confirm is read at all.
        /// </summary>
        int max_frames_before_confirm_clickable = 30;
        int current_frames_before_confirm_clickable = 0;
        bool uscita = false;

        /// <summary>
        /// Done flags for the three counts; Setup sets all three at once for a respec.
        /// </summary>
        bool gold_fatto = false, exp_fatta = false, side_fatto = false;
    }
}

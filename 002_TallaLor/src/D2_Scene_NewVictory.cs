using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RPG;

namespace TallaLor
{
    /// <summary>
    /// After-battle screen that steps through the Passage_Type phases in the order they are
    /// declared.
    /// </summary>
    sealed class D2_Scene_NewVictory : Scene_Base
    {
        public static Texture2D stars;
        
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

        public D2_Scene_NewVictory(bool b)
        {
        }

        public sealed override void Update()
        {
        }
        private bool go_to_end { set { _go_to_end = value; } }
        protected void Esci()
        {
        }
        private bool passaggio_completato { set { _passaggio_completato = value; } }
        private Passage_Type actual_passage { set { _actual_passage = value; } }
        private void update_passaggi()
        {
        }
        private void update_Exp()
        {
        }
        private void update_GoldAndItems()
        {
        }
        private void Update_Sidequests()
        {
        }
        public sealed override void post_draw()
        {
        }
        private void Draw_Sidequests(Point b)
        {
        }
        private void drawMembersExperience(Game_Actor b, Point d)
        {
        }
        private void drawGoldAndItems(Point b)
        {
        }
        private void drawLevelUp(Point b)
        {
        }
        public void draw_parameters(int b, int d)
        {
        }
        internal void Setup()
        {
        }
        private void scorri_passaggi()
        {
        }
        private void gestione_input()
        {
        }
        private void Clear()
        {
        }
        private void gestisci_passaggiLvUp()
        {
        }
        protected sealed override void returnScene()
        {
        }

        bool solo_respec;
        /// <summary>
        /// Per-member arrays of 4, indexed by party position. Every per-actor array in this class
        /// assumes a party of at most four.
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
        string[] item_name;
        int[] g_lvUp_to_visualize = new int[4];
        public int percorso_scelto;

        //levelup
        private Window_Command levelup_command_window;
        private Game_Actor current_actor;
        private int current_actor_id = 0;
        /// <summary>
        /// One color per drawn stat, five entries. Any stat index used with this array must stay
        /// below 5.
        /// </summary>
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
        /// Frames to wait before confirm input counts. At 30 this delays a tap so it cannot skip
        /// the screen the moment it appears.
        /// </summary>
        int max_frames_before_confirm_clickable = 30;
        int current_frames_before_confirm_clickable = 0;
        bool uscita = false;

        /// <summary>
        /// Per-phase completion flags for gold, experience and side quests.
        /// </summary>
        bool gold_fatto = false, exp_fatta = false, side_fatto = false;
    }
}

/*
 * Static game state shared by every scene: the game object managers, device and content
 * references, fonts, view matrices and the scene stack. During LoadContent, Game1 calls Initialize
 * and the texture and font loaders. After that it calls Update once per logic step and Draw once
 * per updated frame. Update advances the frame counter and does one-time setup on the first step.
 * It then swaps in a scene set through new_scene, runs the actions queued by RunOnNextUpdate, and
 * updates coroutines, messages, input and the top scene. Scenes are started when pushed and
 * terminated when popped, and only the top scene is updated and drawn.
 */
using System;
using System.Collections.Generic;
using RPG;
using Common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;
using UIKit;

namespace TallaLor {
	static partial class Globals {

		public static int data_version;
		/// <summary>
		/// ApplicationUtilities.SetupByIOSHW sets this to 50 and max_equipment_tier to 6.
		/// </summary>
		public static int max_secrets;
		public static int max_equipment_tier;

		internal static void LoadContentSoft(int flags, GameServices game_services) {

		}
        public static void LoadInitialTextures() {

			// The windows' skin and number icons, and their font.
			Window.InvalidateRTs();
			LoadFont();
		}

		/// <summary>
		/// A single black pixel at half alpha, built on the device manager's graphics device, so
		/// the device must exist first.
		/// </summary>
		public static void CreateBlack() {

			black = new Texture2D(Globals.DeviceManager.GraphicsDevice, 1, 1);
			black.SetData(new Color[] { new Color(0f, 0f, 0f, 0.5f) });
		}


        /// <summary>
        /// Captured when the class is first initialized; Game1 takes the language code from it.
        /// </summary>
        public static System.Globalization.CultureInfo original_culture = System.Threading.Thread.CurrentThread.CurrentCulture;

        /// <summary>
        /// Fills 100 pairs, pair i at indexes 2i and 2i+1, with 15 and 1, then overrides every
        /// tenth pair. Pair 9 gets 10 and 2; pairs 19 to 39 get 5 and 2; pairs 49 to 79 get 5 and
        /// 3; pairs 89 and 99 get 5 and 4.
        /// </summary>
        private static void CreateTurnReductionVector() {

			tred_prog = new int[100 * 2];

			for(int i = 0; i < 100; i++) {
				tred_prog[i * 2 + 0] = 15;
				tred_prog[i * 2 + 1] = 1;
			}

			tred_prog[9 * 2 + 0] = 10;
			tred_prog[9 * 2 + 1] = 2;

			tred_prog[19 * 2 + 0] = 5;
			tred_prog[19 * 2 + 1] = 2;

			tred_prog[29 * 2 + 0] = 5;
			tred_prog[29 * 2 + 1] = 2;

			tred_prog[39 * 2 + 0] = 5;
			tred_prog[39 * 2 + 1] = 2;

			tred_prog[49 * 2 + 0] = 5;
			tred_prog[49 * 2 + 1] = 3;

			tred_prog[59 * 2 + 0] = 5;
			tred_prog[59 * 2 + 1] = 3;

			tred_prog[69 * 2 + 0] = 5;
			tred_prog[69 * 2 + 1] = 3;

			tred_prog[79 * 2 + 0] = 5;
			tred_prog[79 * 2 + 1] = 3;

			tred_prog[89 * 2 + 0] = 5;
			tred_prog[89 * 2 + 1] = 4;

			tred_prog[99 * 2 + 0] = 5;
			tred_prog[99 * 2 + 1] = 4;
		}
		/// <summary>
		/// The current map is disposed before the new one loads; the organizer fills map, and its
		/// data and three sizes then go to game_map.
		/// </summary>
		internal static void LoadMap(int map_id, out Map map) {

			Game_Map.dispose();

			Map_Organizer org = new Map_Organizer();
			org.LoadMap(map_id, out map);

			game_map.load_map(map.data, map.sizes[0], map.sizes[1], map.sizes[2]);
		}

		/// <summary>
		/// Lets the clock error message be shown again.
		/// </summary>
		static void update_clock_error() {

			clockErrorMessageShown = false;
		}
		public static string current_version_string = "2.067";
		public static string data_version_string = "2.067";

		public static Autolight_Settings AutolightSettings;

		/// <summary>
		/// Two separate generators, so numbers taken by drawing code leave the sequence of rangen
		/// unchanged.
		/// </summary>
		public static Random rangen = new Random();
		public static Random rangen_draw = new Random();

		public static int tile_width_limit;
		public static int tile_height_limit;
		public static int mapMaxWidth;
		public static int mapMaxHeight;

		public static GraphicsManagement Graphics = new GraphicsManagement();

		internal static void Update() {

			Graphics.Update();
			// frame_count counts logic steps, not shown frames, so it rises ten times as fast
			// under autowin.
			Graphics.frame_count++;

            // only_face_v follows game variable 253 on every step and is true while that variable
            // is above zero.
            if (game_variables[253] > 0)
                only_face_v = true;
            else
                only_face_v = false;

			if (game_options.playVoice)
				game_set.audio.PlaySEFile("z", 0);

			// A phase that grows by π every 60 steps, e.g. frame_count 30 gives π/2.
			timeoffset = (((float)Graphics.frame_count) / 60f) * ((float)Math.PI);

			// Runs only on the first step, after which content_loaded stays true.
			if (Globals.content_loaded == false) {

				if (Globals.game_options.requestRateReview)
					Globals.game_party.request_rate_review();
				Globals.content_loaded = true;

				Globals.game_set.audio.PlaySEFile("", 50);

                // The BGM volume is set to 200 only while switch 1286 is off. The next line turns
                // the switch on, so a later first step leaves the volume as it is.
                if (Globals.game_switches[1286] == false)
                    game_set.audio.SetBGMVol(200);

                Globals.game_switches[1286] = true;

                Globals.game_map.BGM = "";

			}

			// A scene set through new_scene replaces the top of the stack before the step.
			if (_new_scene != null) {
				// The replaced scene is terminated only when the stack is not empty; the new scene
				// is pushed and started either way.
				if (scene_stack.Count > 0) {
					PrepareDispose();
					scene_stack.Pop().terminate();
				}
				scene_stack_push(_new_scene);
				_new_scene = null;
			}
			// The actions queued by RunOnNextUpdate run now, on the game thread.
			Action[] next_update_actions;
			// The queue is copied and cleared under the lock and the actions run outside it.
			// Actions queued meanwhile, even by these actions, wait for the next step.
			lock (update_critical_actions) {
				next_update_actions = update_critical_actions.ToArray();
				update_critical_actions.Clear();
			}
			foreach (Action action in next_update_actions)
				action();
			CoroutineManager.Update();
			// The next queued message to the player goes to the message window.
			if (!game_message.busy)
				Messages_Manager.Update();
			TallaLor.Input.Update();
			// Only the top scene is updated.
			if (scene != null)
				scene.Update();

			// With a clock error the step ends here, skipping analytics and the UIEnabled refresh.
			if (hasClockError)
				return;

            // Analytics publish only when fast-forward and autowin are off, and at most one kind
            // per step, gameplay stats before participation time.
            if(Globals.game_options.steel_fast_forward == false &&
				Globals.game_options.fast_forwarded == 0 &&
				Globals.autowin == false ) {
				if(game_analitics.ShouldPublishGameplayStats()) {
					game_analitics.PublishGameplayStats();
				}
				else if(game_analitics.ShouldPublishTimeParticipation()) {
					game_analitics.PublishTotalParticipationTime();

				}
			}

            // UIEnabled ends up as the opposite of whether a touch panel is connected, and it is
            // written only when it changes.
            if (Microsoft.Xna.Framework.Input.Touch.TouchPanel.GetCapabilities().IsConnected)
            {
                if(!Globals.UIEnabled == false) {
                    Globals.UIEnabled = false;
                }
            }
            else
            {
                if (!Globals.UIEnabled == true) {
                    Globals.UIEnabled = true;
                }
            }
        }

#region Managers

		public static int plaingDevice {
			get {
				return 1;
			}
		}

		public static Game_Actors game_actors = new Game_Actors();
		public static Game_Temp game_temp = new Game_Temp();
		public static Game_Options game_options = new Game_Options();
		public static Game_Troop game_troop = new Game_Troop();
		public static Game_Message game_message = new Game_Message();
		public static Game_System game_system = new Game_System();
		public static Game_Party game_party = new Game_Party();
        
		/// <summary>
		/// The battle while game_temp.in_battle is set, otherwise the map.
		/// </summary>
		public static Game_Set game_set { get { return game_temp.in_battle ? (Game_Set)game_battle : game_map; } }
		public static Game_Map game_map = new Game_Map();
		public static Game_Battle game_battle = new Game_Battle();
		public static Game_MailBox game_mailbox = new Game_MailBox();
		public static Game_Analitics game_analitics = new Game_Analitics();

		public static Game_Player game_player = new Game_Player();
		public static Game_Switches game_switches = new Game_Switches();
		public static Game_SelfSwitches game_self_switches = new Game_SelfSwitches();
		public static Game_Variables game_variables = new Game_Variables();
		public static Game_BattleLog game_battlelog = new Game_BattleLog();
		public static Game_Achievements game_achieves = new Game_Achievements();
		public static List<Game_Sidequest> game_sidequests;

        public static Game_BattleConfigurations game_battleConfig = new Game_BattleConfigurations();

		public static Game_patches game_patches = new Game_patches();
		public static Game_Strings game_strings = new Game_Strings();
		public static Net_PublicData net_publicData = new Net_PublicData();

		public static Queue<Procedure.ProcedureNode> update_critical_procNodes = new Queue<Procedure.ProcedureNode>();

		public static int maxClassLv = 30;

		/// <summary>
		/// Made on first use, once the database can be read.
		/// </summary>
		public static Game_Classes game_classes { get { return _game_classes ?? (_game_classes = new Game_Classes()); } set { _game_classes = value; } }
		/// <summary>
		/// Assigning null through game_classes makes the next read build a new one.
		/// </summary>
		static Game_Classes _game_classes;

		public static RPG.Armor[] data_armors;

		public static RPG.Secret[] data_secrets;

		public static Window_TextInput textInput_window;

		public static LocalDictionary event_dictionary = null;
		public static LocalDictionary item_dictionary = null;
		public static LocalDictionary item_dictionary_en = null;

#endregion
		public static List<string> data_tags;

		public static Microsoft.Xna.Framework.Color tintColor = new Microsoft.Xna.Framework.Color(128, 128, 128, 255);

		public static GraphicsDevice Device;
		
		public static GraphicsDeviceManager DeviceManager;
		
		public static MyContentManager Content;

		
		public static InputHelper Input = new InputHelper();

		
		public static List<SpriteFont> Fonts = new List<SpriteFont>();

		public static TimeSpan ElapsedGameTime;

		public static TimeSpan TotalGameTime;

		public static List<Sprite> AdditiveBlendingSpriteList = new List<Sprite>();

		public static Viewport presentViewport;
		public static Viewport bufferToRTViewport;
		public static Viewport renderTargetViewport;
        public static Dictionary<string, int[]> itemNames;
        public static Dictionary<string, int[]> itemNamesEng;

		public static bool reptiles_changed;

		public static bool content_loaded = false;

		public static bool initialized = false;

		public static Texture2D black;

		public static float timeoffset;

		internal static void LoadFont() {

			LoadFont(false);
		}

		static string last_font_name = null;

		/// <summary>
		/// The font list is rebuilt only when font differs from last_font_name, which starts null,
		/// so the first call loads. large_font always follows the poptype patch check.
		/// </summary>
		internal static void LoadFont(bool data_update) {
			string font = "";

            bool use_larger_font = false;
			if(game_patches.setCheck(Patch_Type.poptype, font))
				use_larger_font = true;

			if(data_update)
				last_font_name = "";

            Globals.game_options.large_font = use_larger_font;
            if (last_font_name != font) {

				Fonts.Clear();
				Fonts.Add(Cache.sysFont2(Vocab.Font_Suffix));
				last_font_name = font;
            }
        }

		public static bool showing_ad = false;

		static int[] tred_prog;

		static Texture2D _screenTex;

		

		public static List<Window> floating_windows = new List<Window>();

		public static bool hasClockError;

		public static bool clockErrorMessageShown;

		public static RenderTarget2D BufferToTarget;

		public static Matrix mapTranslateMatrix;
		public static Matrix menuTranslateMatrix;
		public static Matrix bloomMenuScaleMatrix;

		public static Matrix mapTranslateScaleMatrix;
		public static Matrix menuTranslateScaleMatrix;
		public static Matrix inverseMenuTranslateScaleMatrix;

		public static Matrix rtToBufferMatrix;

		static Stack<Scene_Base> scene_stack = new Stack<Scene_Base>();
		/// <summary>
		/// Holds a scene until the next Update replaces the top of the stack with it.
		/// </summary>
		static Scene_Base _new_scene;

		public static LocalDictionary quest_dictionary = null;

		public static int main_quests_count;

		public static List<int[]> reptiles;
		
		public static Scene_Base scene {
			get {
				if(scene_stack.Count == 0)
					return null;
				return scene_stack.Peek();
			}
		}

        /// <summary>
        /// Replaces BufferToTarget with an 854 by 480 target in the back buffer's format, disposing
        /// the old one first. Depth comes from the presentation parameters only when
        /// preferDepthBuffer is set.
        /// </summary>
        static void BuildRenderTarget(bool preferDepthBuffer) {

			int height = 480;
			int width = 854;
            
			DepthFormat depthFormat;
			if(preferDepthBuffer)
				depthFormat = DeviceManager.GraphicsDevice.PresentationParameters.DepthStencilFormat;
			else
				depthFormat = DepthFormat.None;

			if(BufferToTarget != null) BufferToTarget.Dispose();
			BufferToTarget = new RenderTarget2D(
				Globals.DeviceManager.GraphicsDevice,
				width, height, false, Globals.DeviceManager.GraphicsDevice.PresentationParameters.BackBufferFormat,
				depthFormat
			);
		}

        internal static void Initialize(bool preferDepthBuffer) {
			// The two translations add up to one of (532, 264). With the 2× scale applied first,
			// map point (8, 8) lands at (548, 280).
			mapTranslateMatrix = Matrix.CreateTranslation(new Vector3(-8f, -8f, 0f)) * Matrix.CreateTranslation(new Vector3(540f, 272f, 0f));
			// The two translations add up to one of (528, 312).
			menuTranslateMatrix = Matrix.CreateTranslation(new Vector3(464f, 64f, 0f)) * Matrix.CreateTranslation(new Vector3(64f, 248f, 0f));
			// Scales by 1.35, then moves by (264, -600).
			bloomMenuScaleMatrix = Matrix.CreateScale(1.35f,1.35f,1f) * Matrix.CreateTranslation(new Vector3(464f - 200, -600f, 0f));

			mapTranslateScaleMatrix = Matrix.CreateScale(2.0f) * mapTranslateMatrix;

			// XNA multiplies row vectors left to right, so a menu point is first rotated 90° about
			// z: (x, y) becomes (-y, x). For example, (10, 0) becomes (0, 10) and is then moved to
			// (528, 322).
			menuTranslateScaleMatrix = Matrix.CreateRotationZ(90f * (float)(Math.PI / 180)) * menuTranslateMatrix;

			// Maps screen points back into menu space.
			inverseMenuTranslateScaleMatrix = Matrix.Invert(menuTranslateScaleMatrix);

		}
		public static Scene_Base new_scene {
			get { return _new_scene; }
            // Only records the scene; the swap happens at the next Update.
            set { _new_scene = value; }
		}

		/// <summary>
		/// The scene under the top of the stack, or null.
		/// </summary>
		public static Scene_Base previous_scene {
			get {
				if(scene_stack.Count < 2)
					return null;
				// ToArray lists a stack from the top down, so index 1 is the scene just below the
				// top.
				return scene_stack.ToArray()[1];
			}
		}

		/// <summary>
		/// Draws the scene on top of the stack.
		/// </summary>
		internal static void Draw() {
			if(scene == null)
				return;
			// The screen is cleared to the scene's back color before its pre-draw, draw and
			// post-draw phases, and Graphics.drawing is true only during those phases.
			Device.Clear(scene.backColor);
			Graphics.drawing = true;
			scene.pre_draw();
			scene.draw();
			scene.post_draw();
			Graphics.drawing = false;
		}

		/// <summary>
		/// int.MaxValue keeps the indicator up, because Game1 takes only one from it per frame and
		/// per step; hideNetworkIndicator sets 0 so the next Update hides it.
		/// </summary>
		internal static void displayNetworkIndicator() {
			game_options.network_active = int.MaxValue;
		}
		internal static void hideNetworkIndicator() {
			game_options.network_active = 0;
		}

        public static bool UIEnabled;
		/// <summary>
		/// The skin of the popup messages, a picture in Graphics/System/Message, and the look of
		/// the on-screen controls.
		/// </summary>
		public static string message_windowskin = "WindowMessage";
		internal static ControlsTheme selected_controlstheme = ControlsTheme.standard;
		public static bool Fullscreen_Resolution_locked = false;

        /// <summary>
        /// While the lock is set, Game1.Update calls this again whenever the status bar shows;
        /// goWindowed clears the lock.
        /// </summary>
        internal static void goFullScreen() {
			Fullscreen_Resolution_locked = true;
			UIApplication.SharedApplication.StatusBarHidden = true;
        }
		internal static void goWindowed() {
			Fullscreen_Resolution_locked = false;
			UIApplication.SharedApplication.StatusBarHidden = false;
		}


        internal static void reset_resize() {
		}

		/// <summary>
		/// Terminates every scene from the top down, which leaves scene null.
		/// </summary>
		internal static void clear_stack() {

			while(scene_stack.Count > 0) {
				PrepareDispose();
				scene_stack.Pop().terminate();
			}
		}

		/// <summary>
		/// Disposes the top scene and takes it off the stack.
		/// </summary>
		internal static void scene_stack_pop_last() {

			// Unlike scene_stack_pop, this skips PrepareDispose. Both need a scene on the stack,
			// because Stack.Pop throws when it is empty.
			scene_stack.Pop().terminate();

		}
		/// <summary>
		/// Disposes the top scene and takes it off the stack, so the scene below is on top again.
		/// </summary>
		internal static void scene_stack_pop() {
			PrepareDispose();
			scene_stack.Pop().terminate();
		}
		static void PrepareDispose() {
		}

		/// <summary>
		/// The scene is already on top when start runs, so Globals.scene returns it there.
		/// </summary>
		internal static void scene_stack_push(Scene_Base s) {
			scene_stack.Push(s);
			s.start();

		}
		static DrawContext current_context;



		public static AdProviderBase AdProvider;
		public static AchievementProviderBase AchiProvider;

		
		public static bool scene_frozen = false;
		public static bool scene_freeze_next_update = false;
		public static bool scene_unfreeze_next_update = false;
		public static bool scene_restart_next_update = false;
      

		/// <summary>
		/// Callable from any thread; the action runs on the game thread at the next Globals.Update,
		/// after the scene swap.
		/// </summary>
		public static void RunOnNextUpdate(Action action) {
			lock(update_critical_actions) {
				update_critical_actions.Enqueue(action);
			}
		}
		static Queue<Action> update_critical_actions = new Queue<Action>();


		/// <summary>
		/// When set, each frame runs ten logic steps and analytics publishing stops.
		/// </summary>
		public static bool autowin = false;

		public static bool only_face_v;
		public static int exp_gained;
		public static bool tutorial_mode;

		/// <summary>
		/// Characters move 2^move_speed units (1/128 tile) per frame; on double-decker terrain
		/// their screen z is 2 &lt;&lt; DOUBLE_DECKER_BIT, above the map's highest priority.
		/// </summary>
		public const int GAMERATE = 128;
		/// <summary>
		/// 2 &lt;&lt; DOUBLE_DECKER_BIT is 256.
		/// </summary>
		public const int DOUBLE_DECKER_BIT = 7;

		/// <summary>
		/// One slot per event on the map, for its thread.
		/// </summary>
		public static List<Game_Interpreter> EventThreads = new List<Game_Interpreter>();

		/// <summary>
		/// True when a member of the party has the element in its element set.
		/// </summary>
		internal static bool PartyHaveElement(int element_id) {
			// Returns false for an empty party; game_party.actors holds actor ids, which are
			// looked up in game_actors.
			foreach(int id in game_party.actors)
				if(game_actors[id].element_set.Contains(element_id))
					return true;
			return false;
		}

		public static Texture2D[] tsbitmaps;
		public static readonly MyTone tone_neutral = new MyTone();


		internal static class GraphicHelper {
			static Texture2D mono;
			static Texture2D gradient;
			public static bool initialized;
		}
	}
}

#region Using Statements
using System;
#endregion

namespace TallaLor
{
    /// <summary>
    /// The Game_Options class.
    /// Contains the game's options, of your customization.
    /// </summary>
    public sealed class Game_Options : IBinarizable
    {
        #region Border, fonts, and  Colors
        /// <summary>
        /// Indexed by the stored colour settings; every colour setter takes the index modulo this
        /// length, so any non-negative index maps to an entry, e.g. 10 selects index 2.
        /// </summary>
        public static Microsoft.Xna.Framework.Color[] colors = new Microsoft.Xna.Framework.Color[8] { 
            Microsoft.Xna.Framework.Color.Black, 
            Microsoft.Xna.Framework.Color.White, 
            Microsoft.Xna.Framework.Color.Blue, 
            Microsoft.Xna.Framework.Color.Red, 
            Microsoft.Xna.Framework.Color.Green, 
            Microsoft.Xna.Framework.Color.Yellow,
            Microsoft.Xna.Framework.Color.Gray,
            Microsoft.Xna.Framework.Color.Turquoise
        };
        /// <summary>
        /// Kept parallel to colors: entry i names colors[i], so both arrays must grow or shrink
        /// together.
        /// </summary>
        public static string[] colorNames = new string[] { "Buttons.BLACK", "Buttons.WHITE", "Buttons.BLUE", "Buttons.RED", "Buttons.GREEN", "Buttons.YELLOW", "Buttons.GRAY", "Buttons.TURQUOISE" };
        #endregion

        #region Fonts
        /// <summary>
        /// fontName takes _fontIndex modulo this length, so adding or removing a name changes which
        /// font a saved index selects.
        /// </summary>
        public static string[] fontNames = new string[] {"Cordia New", "Browallia New", "Traditional Arabic", "Plain", "Groovy", "Edgy", "Retro", "Casual", "Scifi" };
        /// <summary>
        /// The cursors to choose from; CursorIndex and cursor_name index into it, and CursorIndex
        /// divides by its length. The game has the one system cursor.
        /// </summary>
        public static string[] cursor_names = { "Default" };
        public int _fontIndex = 0, _cursorIndex = 0;
        /// <summary>
        /// Stores the raw value; wrapping happens only when fontName reads it, so _fontIndex may
        /// hold a value beyond the list.
        /// </summary>
        public int FontIndex { set { _fontIndex = value; Flags.Set(Flags.K_POKEDEX_UPDATED); } }
        public string fontName { get { return fontNames[_fontIndex % fontNames.Length]; } }
        /// <summary>
        /// Stores the index already wrapped, e.g. 7 with 5 cursor names becomes 2, so the saved
        /// value is always in range for non-negative input.
        /// </summary>
        public int CursorIndex { set { _cursorIndex = value % cursor_names.Length; Flags.Set(Flags.K_POKEDEX_UPDATED); } }
        #endregion

        #region Colors
        public int _musicVolume = 50, _soundVolume = 50;
        /// <summary>
        /// Each volume setter applies both volumes through applyVolumes.
        /// </summary>
        public int MusicVolume { set { _musicVolume = value; applyVolumes(); Flags.Set(Flags.K_POKEDEX_UPDATED); } }
        public int SoundVolume { set { _soundVolume = value; applyVolumes(); Flags.Set(Flags.K_POKEDEX_UPDATED); } }
        private Microsoft.Xna.Framework.Color _border = Microsoft.Xna.Framework.Color.Black, _font = Microsoft.Xna.Framework.Color.White, _hiGradient = Microsoft.Xna.Framework.Color.Blue, _lowGradient = Microsoft.Xna.Framework.Color.Red;
        /// <summary>
        /// Indices into colors, saved and loaded in place of the Color values; the defaults match
        /// the colours in the line above.
        /// </summary>
        public int _FontColor = 1, _BorderColor = 0, _HiGradientColor = 2, _LowGradientColor = 3;
        private Microsoft.Xna.Framework.Color Border { set { _border = value; Flags.Set(Flags.K_POKEDEX_UPDATED); } }
        private Microsoft.Xna.Framework.Color Font { set { _font = value; Flags.Set(Flags.K_POKEDEX_UPDATED); } }
        private Microsoft.Xna.Framework.Color HiGradient { set { _hiGradient = value; Flags.Set(Flags.K_POKEDEX_UPDATED); } }
        private Microsoft.Xna.Framework.Color LowGradient { set { _lowGradient = value; Flags.Set(Flags.K_POKEDEX_UPDATED); } }
        /// <summary>
        /// Stores the raw index for saving and the wrapped colour for drawing; a negative index
        /// makes the modulo negative and the lookup throws.
        /// </summary>
        public int FontColor { set { _FontColor = value; Font = colors[value % colors.Length]; } }
        public int BorderColor { set { _BorderColor = value; Border = colors[value % colors.Length]; } }
        public int HiGradientColor { set { _HiGradientColor = value; HiGradient = colors[value % colors.Length]; } }
        public int LowGradientColor { set { _LowGradientColor = value; LowGradient = colors[value % colors.Length]; } }
        #endregion

        #region Overlay, Touch Input

        /// <summary>
        /// These two settings live only in Flags, not in fields, which is why binary_read and
        /// binary_write go through Flags for them.
        /// </summary>
        public static bool HiddenOverlay { set { Flags.Set(Flags.K_POKEDEX_UPDATED); Flags.SET("HiddenOverlay", value); } }
        public static bool ForceVKeyboard { set { Flags.Set(Flags.K_POKEDEX_UPDATED); Flags.SET("ForceOOVirtualKB", value); } }

        #endregion

        /// <summary>
        /// Applies the window style at once, so loading a save changes the window as a side effect.
        /// </summary>
        public bool Fullscreen { set { _fullscreen = value; Flags.Set(Flags.K_POKEDEX_UPDATED); if (value) Globals.goFullScreen(); else Globals.goWindowed(); } }
        #region Hard Coding Color Fix Methods

        public Microsoft.Xna.Framework.Color Fontc { get { return _font; } }
        public Microsoft.Xna.Framework.Color Borderc { get { return _border; } }
        public Microsoft.Xna.Framework.Color HiGradientc { get { return _hiGradient; } }
        public Microsoft.Xna.Framework.Color LowGradientc { get { return _lowGradient; } }

        #endregion


        #region Intialize the Game Options
        public int _difficulty = 1;
        public bool _fullscreen = false;

        /// <summary>
        /// Instantiates a new Game_Options class
        /// </summary>
        public Game_Options()
        {
            // Reset goes through the property setters, so constructing an instance also sets flags
            // and applies the volumes.
            Reset();
        }
        #endregion

        public int Difficulty
        {
            set { _difficulty = value; Flags.Set(Flags.K_POKEDEX_UPDATED); }
        }

        #region Reset For Default Game Options
        /// <summary>
        /// Resets for default game options
        /// </summary>
        public void Reset()
        {
            // Colours and volumes go through setters, which apply them; difficulty, font and
            // cursor are written to fields directly and raise no flag.
            FontColor = 1; BorderColor = 0; HiGradientColor = 2; LowGradientColor = 3; MusicVolume = 50; SoundVolume = 50; _difficulty = 1;
            _fontIndex = 0;
            _cursorIndex = 0;
            // Runs a third time here, after the two volume setters have each already run it.
            applyVolumes();
        }
        #endregion

        #region Apply to the Game Visual
        /// <summary>
        /// Applies the volumes; call this after loading options. The colours are read from Fontc,
        /// Borderc, HiGradientc and LowGradientc.
        /// </summary>
        internal void apply()
        {
            applyVolumes();
        }
        #endregion

        public string cursor_name { get { return cursor_names[_cursorIndex]; } }
        #region Stick sensibility
        private int Sensibility;
        public int StickSensibility
        {
            set
            {
                // The stored value is reduced modulo 100, so 150 is kept as 50.
                Sensibility = value % 100; Microsoft.Xna.Framework.Input.GamePad.SetVibration(Microsoft.Xna.Framework.PlayerIndex.One, 0f, 0f);
                Flags.Set(Flags.K_POKEDEX_UPDATED);
            }
        }
        #endregion

        #region Binarized
        /// <summary>
        /// Reads the binarized input.
        /// </summary>
        /// <param name="b">The binary input source.</param>
        public void binary_read(System.IO.BinaryReader b)
        {
            // The first 128 bytes are the key bindings, one byte per input slot, in the order
            // binary_write emits them.
            byte[] bindings = new byte[128];
            b.Read(bindings, 0, 128);
            // A binding the input layer rejects is skipped, so one bad byte cannot abort the whole
            // load.
            for (int i = 0; i < 128; i++)
                try { TallaLor.Input.set((byte)i, (Input.Key)bindings[i]); }
                catch { }
            // Two counted lists of flag names follow, the set flags, each set to true (flags
            // already set stay set), then the viewed flags.
            int count = b.ReadInt32();
            for (int i = 0; i < count; i++)
                Flags.SET(b.ReadString(), true);
            count = b.ReadInt32();
            for (int i = 0; i < count; i++)
                Flags.ViewedFlags.Add(b.ReadString());
            // Four reserved integers, read and discarded to match the four zeros binary_write
            // emits.
            for (int i = 0; i < 4; i++)
                b.ReadInt32();
            // Everything from here must stay in the same order as binary_write, field for field,
            // or every later value is misread.
            FontColor = b.ReadInt32();
            BorderColor = b.ReadInt32();
            HiGradientColor = b.ReadInt32();
            LowGradientColor = b.ReadInt32();
            MusicVolume = b.ReadInt32();
            SoundVolume = b.ReadInt32();
            // CursorIndex divides by cursor_names.Length, so cursor_names must be assigned before
            // a load.
            CursorIndex = b.ReadInt32();
            FontIndex = b.ReadInt32();
            Flags.SET("set_to_defaults", b.ReadBoolean());
            Fullscreen = b.ReadBoolean();
            StickSensibility = b.ReadInt32();
            Flags.SET("ForceOOVirtualKB", b.ReadBoolean());
            Flags.SET("HiddenOverlay", b.ReadBoolean());
            Flags.SET("StickOOvr_{Side}.Left", b.ReadBoolean());
            Flags.SET("StickOOvr_{Side}.Right", b.ReadBoolean());
            Difficulty = b.ReadInt32();
        }
        /// <summary>
        /// Writes the binarized output.
        /// </summary>
        /// <param name="b">The binary output destination.</param>
        public void binary_write(System.IO.BinaryWriter b)
        {
            // Each binding is written as a single byte, so a button value above 255 does not
            // survive a save and load.
            for (int i = 0; i < 128; i++)
                b.Write((byte)TallaLor.Input.Get_Button((byte)i));
            int count = Flags.SetFlags.Count;
            b.Write(count);
            for (int i = 0; i < count; i++)
                b.Write(Flags.SetFlags[i]);
            count = Flags.ViewedFlags.Count;
            b.Write(count);
            for (int i = 0; i < count; i++)
                b.Write(Flags.ViewedFlags[i]);
            // Four reserved integer slots; keep them, since binary_read skips exactly four.
            b.Write(0);
            b.Write(0);
            b.Write(0);
            b.Write(0);
            b.Write(_FontColor);
            b.Write(_BorderColor);
            b.Write(_HiGradientColor);
            b.Write(_LowGradientColor);
            b.Write(_musicVolume);
            b.Write(_soundVolume);
            b.Write(_cursorIndex);
            b.Write(_fontIndex);
            b.Write(Flags.Get("set_to_defaults"));
            b.Write(_fullscreen);
            b.Write(Sensibility);
            b.Write(Flags.Get("ForceOOVirtualKB"));
            b.Write(Flags.Get("HiddenOverlay"));
            b.Write(Flags.Get("StickOOvr_{Side}.Left"));
            b.Write(Flags.Get("StickOOvr_{Side}.Right"));
            b.Write(_difficulty);
        }
        #endregion

        internal void applyVolumes()
        {
            // The volume settings are percentages of the sound manager's full music and sound
            // volume, e.g. 50 gives half; there is no manager before the audio starts.
            if (RPG.AudioFile.Sound == null) return;
            RPG.AudioFile.Sound.MusicVolume_100 = _musicVolume;
            RPG.AudioFile.Sound.SoundVolume_100 = _soundVolume;
        }

        /// <summary>
        /// Frames left to show the network activity indicator; Game1 counts it down.
        /// </summary>
        public int network_active;
        public bool playVoice, requestRateReview, steel_fast_forward, large_font;
        public int fast_forwarded;

        /// <summary>
        /// Saves the options to OPTIONS_FILE when a setter changed them since the last save.
        /// </summary>
        internal void Dispose_Save()
        {
            if (!Flags.Get(Flags.K_POKEDEX_UPDATED)) return;
            Flags.SET(Flags.K_POKEDEX_UPDATED, false);
            RPG.FileTools.Saves.writeToFile(OPTIONS_FILE, this);
        }
        internal const string OPTIONS_FILE = "options.bin";

        /// <summary>
        /// Named on/off flags; a flag is on while its name is in SetFlags. K_POKEDEX_UPDATED is
        /// raised by every setter and marks options not saved yet.
        /// </summary>
        internal static class Flags
        {
            internal const string K_POKEDEX_UPDATED = "K_POKEDEX_UPDATED";
            internal static readonly System.Collections.Generic.List<string> SetFlags = new System.Collections.Generic.List<string>(), ViewedFlags = new System.Collections.Generic.List<string>();
            internal static void Set(string name) { SET(name, true); }
            internal static void SET(string name, bool on) { SetFlags.Remove(name); if (on) SetFlags.Add(name); }
            internal static bool Get(string name) { return SetFlags.Contains(name); }
        }
    }
}

/*
 * Holds one account's preferences: fullscreen, scaling, resolution and language settings, mute
 * state, touch input settings, key and button bindings, and the account the record belongs to. It
 * implements IBinarizable so the record can be written to and read from a binary stream. The
 * static DefaultKKeys and DefaultBtns tables give default keyboard and gamepad bindings under the
 * same fifteen action names.
 */
using System.Collections.Generic;
using System.IO;
using RPG.Objects;
using RPG;
using Microsoft.Xna.Framework.Input;

namespace RPG
{
    public sealed class AccountPreferences : IBinarizable
    {
        #region Misc
        public bool check_online_messages;
        #endregion

        #region Graphics
        public bool fullscreen;
        public float inputScale;

        // stretch               Stretches map to fit widescreen
        public bool stretch;

        public int favored_language;
        public string _user_id;
        public int resolution;
        public int resX;
        public int resY;

        // Cut window to width portion of width
        public bool CutWidth;
        #endregion

        #region Sound
        public bool _isMuted;
        #endregion

        #region Input
        /// <summary>
        /// These are the account's own bindings, typed the same as DefaultKKeys and DefaultBtns.
        /// </summary>
        public Dictionary<string, Keys> KKeys;
        public Dictionary<string, Buttons> Btns;
        #endregion

        public AccountData account;
        /// <summary>
        /// Have the player go to the registration page when the message is found to be unread or upon logging in.
        /// </summary>
        public bool prompt_register_request;

        #region Input
        public int _inputScaleX;
        public int _touchOpacityX;
        /// <summary>
        /// As a byte, touchOpacity always stays in the range 0 to 255.
        /// </summary>
        public byte touchOpacity;
        public TouchMode touchMode;

        /// <summary>
        /// Keyboard defaults: the arrows move, Z X C and A S D are the six face actions, Q and W
        /// are L and R, and the right Alt, Ctrl and Shift keys are menu, start and select. This
        /// table is public, static and mutable, so a change to it is seen by every later reader.
        /// </summary>
        public static Dictionary<string, Keys> DefaultKKeys = new Dictionary<string, Keys>() {
			{ "up"      , Keys.Up      } ,
			{ "right"   , Keys.Right   } ,
			{ "down"    , Keys.Down    } ,
			{ "left"    , Keys.Left    } ,
			{ "A"       , Keys.Z       } ,
			{ "B"       , Keys.X       } ,
			{ "C"       , Keys.C       } ,
			{ "X"       , Keys.A       } ,
			{ "Y"       , Keys.S       } ,
			{ "Z"       , Keys.D       } ,
			{ "L"       , Keys.Q       } ,
			{ "R"       , Keys.W       } ,
			{ "menu"    , Keys.RightAlt} ,
			{ "start"   , Keys.RightControl} ,
			{ "select"  , Keys.RightShift} ,
		};

        /// <summary>
        /// A gamepad has fewer face buttons than there are actions, so C shares B, Z shares X, and
        /// menu and start both use Start. A press of B, X or Start therefore matches two actions at
        /// once.
        /// </summary>
        public static Dictionary<string, Buttons> DefaultBtns = new Dictionary<string, Buttons>() {
			{ "up"      , Buttons.DPadUp      } ,
			{ "right"   , Buttons.DPadRight   } ,
			{ "down"    , Buttons.DPadDown    } ,
			{ "left"    , Buttons.DPadLeft    } ,
			{ "A"       , Buttons.A       } ,
			{ "B"       , Buttons.B       } ,
			{ "C"       , Buttons.B       } ,
			{ "X"       , Buttons.X       } ,
			{ "Y"       , Buttons.Y       } ,
			{ "Z"       , Buttons.X       } ,
			{ "L"       , Buttons.LeftShoulder       } ,
			{ "R"       , Buttons.RightTrigger       } ,
			{ "menu"    , Buttons.Start  } ,
			{ "start"   , Buttons.Start  } ,
			{ "select"  , Buttons.Back  } ,
		};
        #endregion

        public float overscan_ratio;

        public bool showChangeLog;
        public AccountPreferences( int account_number )
        {
        }

        public void binary_write(BinaryWriter writer)
        {
        }

        public void binary_read(BinaryReader reader)
        {
        }

        public void setToDefault()
        {
        }

        public void restore_key_controls()
        {
        }

        public void restore_btn_controls()
        {
        }
    }
}

/*
 * Builds the game's fixed input commands. Setup fills one static list per action with keyboard
 * keys, gamepad buttons and Sticks values, then wraps each list in a Command whose constructor
 * keeps only the Sticks entries. Setup must run before any static Command is read, because they
 * stay null until it does. The raw lists stay in the private static fields, so a command's Keys
 * and Buttons can be reached only from inside this class.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TallaLor
{
    public sealed class Command
    {
        /// <summary>
        /// Filled by the constructor with just the Sticks items of its input list, in list order;
        /// Keys and Buttons items never reach it.
        /// </summary>
        public List<Sticks> sticks; //permette di memorizzare una lista di sticks associati al comando
        /// <summary>
        /// Only BACKBUTTON sets this; every other command built by Setup leaves it false.
        /// </summary>
        public bool backButton;//se ci sono dei tasti extra touchscreen
        
        /// <summary>
        /// Raw bindings for each action, mixing Keys, Buttons and Sticks values; in the code shown
        /// they are read only inside Setup.
        /// </summary>
        static List<Object> _LEFT;
        static List<Object> _RIGHT;
        static List<Object> _UP;
        static List<Object> _DOWN;
        static List<Object> _RUN;
        static List<Object> _BACK;
        static List<Object> _ACCEPT;
        static List<Object> _HELP;
        static List<Object> _PAUSE;
        static List<Object> _CTRL;
        static List<Object> _SPACE;
        static List<Object> _PAGELEFT;
        static List<Object> _PAGERIGHT;
        static List<Object> _ADD;
        static List<Object> _SUBTRACT;

        internal static Command LEFT; 
        internal static Command RIGHT; 
        internal static Command UP; 
        internal static Command DOWN; 
        internal static Command RUN;
        internal static Command BACK;
        internal static Command ACCEPT;
        internal static Command HELP;
        internal static Command PAUSE;
        internal static Command CTRL;
        internal static Command SPACE;
        internal static Command PAGELEFT;
        internal static Command PAGERIGHT;
        internal static Command ADD ;
        internal static Command SUBTRACT;

        internal static Command BACKBUTTON;

        /// <summary>
        /// Rebuilds every list and command on each call, so a second call replaces the static
        /// instances that earlier readers may still hold.
        /// </summary>
        public static void Setup()
        {
		    _LEFT = new List<Object>();
		    _LEFT.Add(Keys.Left); 
            _LEFT.Add(Keys.A); 
            _LEFT.Add(Buttons.LeftThumbstickLeft); 
            _LEFT.Add(Sticks.LeftStickLeft);
            _LEFT.Add(Sticks.LEFT_BUTTON);


            _RIGHT = new List<Object>();
            _RIGHT.Add(Keys.Right); 
            _RIGHT.Add(Keys.D); 
            _RIGHT.Add(Buttons.LeftThumbstickRight); 
            _RIGHT.Add(Sticks.LeftStickRight);
            _RIGHT.Add(Sticks.RIGHT_BUTTON);


            _UP = new List<Object>();
            _UP.Add(Keys.Up); 
            _UP.Add(Keys.W); 
            _UP.Add(Buttons.LeftThumbstickUp); 
            _UP.Add(Sticks.LeftStickUp);
            _UP.Add(Sticks.UP_BUTTON);


            _DOWN = new List<Object>();
            _DOWN.Add(Keys.Down); 
            _DOWN.Add(Keys.S); 
            _DOWN.Add(Buttons.LeftThumbstickDown); 
            _DOWN.Add(Sticks.LeftStickDown);
            _DOWN.Add(Sticks.DOWN_BUTTON);


            _RUN = new List<Object>();
            _RUN.Add(Keys.LeftShift);
            _RUN.Add(Keys.RightShift);
            _RUN.Add(Buttons.X);
            _RUN.Add(Sticks.LEFT_BUTTON2);

            _BACK = new List<Object>();
            // Some of these bindings also belong to other commands: PAUSE also has Escape, and
            // SUBTRACT also has Subtract and OemMinus. One press can therefore match several
            // commands.
            _BACK.Add(Keys.Back); _BACK.Add(Keys.Subtract); _BACK.Add(Keys.Escape); _BACK.Add(Sticks.RIGHT_BUTTON2);  _BACK.Add(Buttons.Back); _BACK.Add(Keys.OemMinus);
           
            _ACCEPT = new List<Object>();
            _ACCEPT.Add(Keys.Enter);
            _ACCEPT.Add(Keys.Space);
            _ACCEPT.Add(Sticks.RIGHT_BUTTON);

            _HELP = new List<Object>();_HELP.Add(Keys.F1); 

            _PAUSE = new List<Object>();
            _PAUSE.Add(Buttons.Start);_PAUSE.Add(Keys.Escape);

            // LeftShift is also bound to RUN, and UP_BUTTON2 is also bound to ADD.
            _CTRL = new List<Object>(); _CTRL.Add(Keys.LeftShift); _CTRL.Add(Buttons.Y); _CTRL.Add(Sticks.UP_BUTTON2);

            // Enter and Space are bound here as in ACCEPT, and LEFT_BUTTON is shared with LEFT.
            _SPACE = new List<Object>(); _SPACE.Add(Keys.Space); _SPACE.Add(Keys.Enter); _SPACE.Add(Buttons.A); _SPACE.Add(Sticks.LEFT_BUTTON);

            _PAGELEFT = new List<Object>(); _PAGELEFT.Add(Keys.PageUp); 

            _PAGERIGHT = new List<Object>(); _PAGERIGHT.Add(Keys.PageDown); 

            _ADD = new List<Object>(); _ADD.Add(Keys.Add); _ADD.Add(Keys.OemPlus); _ADD.Add(Keys.Z); _ADD.Add(Sticks.UP_BUTTON2);

            _SUBTRACT = new List<Object>(); _SUBTRACT.Add(Keys.Subtract); _SUBTRACT.Add(Keys.OemMinus); _SUBTRACT.Add(Keys.X); _SUBTRACT.Add(Sticks.LEFT_BUTTON2);


            // Each Command keeps only the Sticks items of its list. LEFT ends up with
            // LeftStickLeft and LEFT_BUTTON, while HELP and the page commands end up with none.
            LEFT = new Command(_LEFT); 
            RIGHT = new Command(_RIGHT); 
            UP = new Command(_UP);
            DOWN = new Command(_DOWN); 
            RUN = new Command(_RUN);
            BACK = new Command(_BACK);
            ACCEPT = new Command(_ACCEPT);
            HELP = new Command(_HELP);
            PAUSE = new Command(_PAUSE);
            CTRL = new Command(_CTRL); 
            SPACE = new Command(_SPACE);
            PAGELEFT = new Command(_PAGELEFT);
            PAGERIGHT = new Command(_PAGERIGHT);
            ADD =new Command( _ADD);
            SUBTRACT = new Command(_SUBTRACT);

           // An empty input list gives no sticks, so this command is told apart only by
           // backButton.
           BACKBUTTON = new Command(new List<Object>()) { backButton = true };


        }
        /// <summary>
        /// Matches GetType exactly, so a subclass of Sticks would be skipped. A null entry in inputs
        /// throws NullReferenceException on GetType.
        /// </summary>
        public Command(List<Object> inputs)
        {
		    // A new list is made for each command, so commands never share their sticks list.
		    sticks = new List<Sticks>();
		    for(int i =0; i< inputs.Count; i++)
            {
			    // Keys and Buttons items fail this test and are dropped.
			    if(inputs[i].GetType() == typeof(Sticks))
                {
				    sticks.Add((Sticks) inputs[i]);
			    }
		    }     
	    }


    }
}

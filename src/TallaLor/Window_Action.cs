using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TallaLor
{
    internal sealed class Window_Action: Window_Command
    {
        public Action[] actions;

        public Window_Action(int index, string[] tab, Action[] acts, int X, int Y, int numberOfCols): base(new Rectangle(X, Y, 0, 0), tab, index, 0, numberOfCols)
        {
            // here it's get a little bit twisted: we'll use this window
            // as a common window for any action callables from scene UI
            // so initialize the callable actions, given as args.
            this.actions = acts;
        }
        public sealed override void Dispose() {
            base.Dispose();
        }
        public sealed override void Update() {
            base.Update();
            if (base.active && base.current_Item > -1) {
                if (Input.trigger(RGSS_Keys.B)) {
                    Audio.se_play("Cancel");
                    // A cancel encodes the selection as -(1 + size + item), a negative index that
                    // callers can tell apart from a decision.
                    base.index = -(1 + base.size() + base.current_Item);
                } else if (Input.trigger(RGSS_Keys.C) && base.enabledChoices[base.current_Item]) {
                    Audio.se_play("Decision");
                    this.actions[base.current_Item]();
                }
            }
        }
    }
}

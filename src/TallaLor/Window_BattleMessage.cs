/*
 * A battle message window that seals Window_Message's disposing, updating, opening, closing and
 * drawing, each passing straight to the base, and adds a public list of text lines.
 */
using System.Collections.Generic;

namespace TallaLor 
{
    internal sealed class Window_BattleMessage : Window_Message
    {
        public List<string> lines;

        public sealed override void Dispose() {
            base.Dispose();
        }

        public sealed override void Update() {
            base.Update();
        }

        public sealed override void open() {
            base.open();
        }

        public sealed override void close() {
            base.close();
        }

        public sealed override void Draw() {
            base.Draw();
        }
    }
}

using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace TallaLor
{
    public sealed class ProcedureData : Dictionary<string, object>
    {
        internal string stepName;
        internal string procName;
        internal int stepId;
        internal int procId;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ProcedureData()
        {
        }

        /// <summary>
        /// The data of a server reply: its text.
        /// </summary>
        public ProcedureData(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// The value under the key, null when the data has none.
        /// </summary>
        public new object this[string key]
        {
            get
            {
                object o;
                return TryGetValue(key, out o) ? o : null;
            }
            set
            {
                base[key] = value;
            }
        }

        /// <summary>
        /// The text of a server reply, or the text typed in a question box.
        /// </summary>
        internal string text;

        /// <summary>
        /// Further texts of a reply (a guest's name and password).
        /// </summary>
        internal string temp_data;
        internal string data3;

        /// <summary>
        /// The index of the choice picked in a question box: 0 for OK or Yes, 1 for No.
        /// </summary>
        internal int how_answered;

        /// <summary>
        /// The results of a step, numbered from 1; getObject() is the first one, null when absent.
        /// </summary>
        internal object getObject()
        {
            return getObject(1);
        }

        internal object getObject(int index)
        {
            object o;
            return TryGetValue("object" + index, out o) ? o : null;
        }

        internal void setObject(int index, object o)
        {
            this["object" + index] = o;
        }

        /// <summary>
        /// The answer tree of a server request; firstNode() is its first answer.
        /// </summary>
        internal ProcedureNode rootNode
        {
            get
            {
                object o;
                return TryGetValue("rootNode", out o) ? (ProcedureNode)o : null;
            }
            set
            {
                this["rootNode"] = value;
            }
        }

        internal ProcedureNode firstNode()
        {
            if (rootNode == null)
                return null;
            foreach (ProcedureNode node in rootNode.Children())
                return node;
            return null;
        }

        /// <summary>
        /// Releases the answer tree and every value.
        /// </summary>
        internal void destroy()
        {
            if (rootNode != null)
                rootNode.destroy();
            Clear();
        }
    }
}

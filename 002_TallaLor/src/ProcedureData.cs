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

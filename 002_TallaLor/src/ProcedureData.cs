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
    }
}

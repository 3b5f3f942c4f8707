/*
 * Passes each exception of a faulted task to a handler that callers assign.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace Common
{
    public static class ExceptionSupport
    {
        static public Action<object> UncaughtTaskExceptionHandler;
            
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReportAndExit(Task task)
        {
            // Flatten unwraps nested AggregateExceptions, so the handler receives only the leaf
            // exceptions.
            var exceptions = task.Exception.Flatten().InnerExceptions;
            
            foreach (Exception exception in exceptions)
                UncaughtTaskExceptionHandler(exception);
        }
    }
}

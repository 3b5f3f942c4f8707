/*
 * Blocks the caller for about ms milliseconds by waiting on a task that waits with that timeout on
 * an event nothing sets.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace Common
{
    public static class TaskSupport
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Sleep(int ms)
        {
            var task = Task.Factory.StartNew(() =>
                new ManualResetEvent(false).WaitOne(ms));

            task.Wait();
        }
    }
}

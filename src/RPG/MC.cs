/*
 * Keeps a static queue of IDisposable objects that are waiting to be disposed on a later update.
 * It also offers register, Dispose and Update entry points.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace RPG
{
    public static class MC
    {
        /// <summary>
        /// A Queue gives first-in, first-out order for the objects waiting here.
        /// </summary>
        static Queue<IDisposable> disposeOnNextUpdate = new Queue<IDisposable>();

        static long memtick;

        public static void preRegister()
        {
        }

        public static void register(object obj, string name)
        {
        }

        public static void Dispose(IDisposable obj)
        {
        }

        public static void Dispose(IDisposable obj, bool immediate)
        {
        }

        public static void Update()
        {
        }
        public static void DoDispose(IDisposable obj)
        {
        }
    }
}

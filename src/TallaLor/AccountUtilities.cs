using RPG;
using RPG.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

using System.Security.Cryptography;
using RPGData;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework.Input;

namespace TallaLor
{
    internal static class AccountUtilities
    {
        public static int MAXUSERS
        {
#if DEBUG
            [MethodImpl(MethodImplOptions.NoInlining)]
#else
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
            get;
        }

#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        public static void activate_account(ProcedureData data, ProcedureNodeCallback callback) { }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        public static void delete_account(int slot) { }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        public static void register_account(ProcedureData data, ProcedureNodeCallback callback)
        {
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        static void register_account_callback(string response, ProcedureData data, ProcedureNodeCallback callback)
        {
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        public static void inserisci_nome(ProcedureData data, ProcedureNodeCallback callback)
        {
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        public static void insertMail(ProcedureData data, ProcedureNodeCallback callback)
        {
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        public static void inserisci_password(ProcedureData data, ProcedureNodeCallback callback)
        {
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        public static void finalizza_recupero_utente(ProcedureData data, ProcedureNodeCallback callback)
        {
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        public static void create_account(ProcedureData data, ProcedureNodeCallback callback) { }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        internal static void SetAccountCredentials(ProcedureData data, ProcedureNodeCallback callback) { }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        internal static void deactivate_account(ProcedureData data, ProcedureNodeCallback callback) { }

        public static int MAXSLOTS = 5;
    }
}

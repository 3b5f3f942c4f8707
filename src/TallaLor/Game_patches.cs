using System.Collections.Generic;
using System.IO;
using RPG;
using System.Runtime.CompilerServices;

//when we add new items to save files, we need to patch the game to initialize them for old save files.
namespace TallaLor
{
    public sealed class Game_patches : IBinarizable
    {
        int[] known_patches;
        public Dictionary<int, byte[]> vocab_patch_unknown;
        public int saved_game_latest_patch;
        /// <summary>
        /// The keys recorded for each patch type, as "type:key".
        /// </summary>
        readonly HashSet<string> checks = new HashSet<string>();
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        public Game_patches() { }

#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif

        public void init()
        {
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        public void binary_read(BinaryReader reader)
        {
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        static void version_specific_reading(int patch, BinaryReader reader, int version)
        {
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        public static void ReadActionsFromReader(BinaryReader reader)
        {
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        public static void WriteActionsOnWriter(BinaryWriter writer)
        {
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        public void binary_write(BinaryWriter writer)
        {
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        void write_specific(int patch, BinaryWriter writer)
        {
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        public bool setCheck(Patch_Type type, string key)
        {
            return checks.Contains(type + ":" + key);
        }
    }
}

using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace TallaLor
{
    public sealed class Game_Strings : IBinarizable
    {
        public SDictionary<int, string> data = new SDictionary<int, string>();

#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        public Game_Strings()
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
        public void binary_read(BinaryReader reader)
        {
        }

#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        public void load_from_item_dict()
        {
        }
        public string this[int key]
        {
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
            set { }
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        internal void store_save_point()
        {
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        internal void restore_save_point(out BGM bgm, out BGS bgs)
        {
            bgm = default(BGM);
            bgs = default(BGS);
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        internal void Cleanup()
        {
            data.Clear();
        }
        internal string beta_lang
        {
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
            set { }
        }
    }

}

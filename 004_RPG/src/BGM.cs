using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	/// <summary>
	/// The background-music channel. The static fade, Pause and Unpause act on the channel rather
	/// than on one cue.
	/// </summary>
	public sealed class BGM : AudioFile
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public BGM() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public BGM(BinaryReader x) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public BGM(string x, int y, int ab) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void play() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void stop() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void fade(int x) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Pause() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Unpause() {
		}
	}
}

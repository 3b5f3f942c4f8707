using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	/// <summary>
	/// The background-sound channel, with the same static channel controls as BGM.
	/// </summary>
	public sealed class BGS : AudioFile
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public BGS() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public BGS(BinaryReader x) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public BGS(string x, int y, int ab) {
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

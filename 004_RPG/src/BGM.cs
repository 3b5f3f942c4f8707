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
		public BGM(BinaryReader x) : base(x) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public BGM(string x, int y, int ab) : base(x, y, ab) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void play() {
			if (string.IsNullOrEmpty(name))
				stop();
			else if (Sound != null) {
				Sound.play_BGM(name, volume, pitch);
				Sound.LastBGM = this;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void stop() {
			Sound?.stop_BGM();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void fade(int x) {
			Sound?.bgm_fade(x);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Pause() {
			Sound?.bgm_pause();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Unpause() {
			Sound?.bgm_unpause();
		}
	}
}

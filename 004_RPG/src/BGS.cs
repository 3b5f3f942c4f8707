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
		public BGS(BinaryReader x) : base(x) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public BGS(string x, int y, int ab) : base(x, y, ab) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void play() {
			if (string.IsNullOrEmpty(name))
				stop();
			else if (Sound != null) {
				Sound.play_BGS(name, volume, pitch);
				Sound.LastBGS = this;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void stop() {
			Sound?.stop_BGS();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void fade(int x) {
			Sound?.bgs_fade(x);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Pause() {
			Sound?.bgs_pause();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Unpause() {
			Sound?.bgs_unpause();
		}
	}
}

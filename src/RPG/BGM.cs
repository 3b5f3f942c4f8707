/*
 * Routes background-music cues to the shared sound manager. Playing a named cue starts it and
 * records it as the manager's LastBGM, playing an unnamed one stops the channel, and every call is
 * skipped when no manager has been assigned.
 */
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
		public BGM(BinaryReader reader) : base(reader) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public BGM(string name, int volume, int pitch) : base(name, volume, pitch) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void play() {
			// Unlike AudioFile.play, a null or empty name is not ignored but stops the current
			// music, so an empty BGM read from data acts as silence.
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
		public static void fade(int duration) {
			Sound?.bgm_fade(duration);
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

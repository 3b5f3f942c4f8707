/*
 * Routes background-sound cues to the shared sound manager the same way BGM routes music. A named
 * cue plays and becomes LastBGS, an unnamed cue stops the channel, and nothing happens while Sound
 * is null.
 */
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
		public BGS(BinaryReader reader) : base(reader) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public BGS(string name, int volume, int pitch) : base(name, volume, pitch) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void play() {
			if (string.IsNullOrEmpty(name))
				stop();
			else if (Sound != null) {
				Sound.play_BGS(name, volume, pitch);
				// LastBGS is updated only after play_BGS runs, and never for an empty name, so it
				// keeps the last cue actually started.
				Sound.LastBGS = this;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void stop() {
			Sound?.stop_BGS();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void fade(int duration) {
			Sound?.bgs_fade(duration);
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

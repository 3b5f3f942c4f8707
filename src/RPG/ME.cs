/*
 * Plays music-effect cues through the shared sound manager's ME calls.
 */
using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	/// <summary>
	/// The music-effect channel; its play and stop overrides are sealed.
	/// </summary>
	public sealed class ME : AudioFile
	{

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ME() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ME(BinaryReader reader) : base(reader) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void play() {
			// A null or empty name plays nothing and, unlike BGM and BGS, leaves any running
			// effect untouched.
			if (!string.IsNullOrEmpty(name))
				Sound?.play_ME(name, volume, pitch);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void stop() {
			Sound?.stop_ME();
		}
	}
}

/*
 * A sound effect read through AudioFile's stream constructor. Both stop and the static Stop call
 * stop_SE on the shared SoundManager, with or without an instance.
 */
using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	public sealed class SE : AudioFile
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SE(BinaryReader reader) : base(reader) {
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void play() {
			base.play();
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void stop() {
			Stop();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Stop() {
			Sound?.stop_SE();
		}
	}
}

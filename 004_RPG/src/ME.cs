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
		public ME(BinaryReader x) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void play() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public sealed override void stop() {
		}
	}
}

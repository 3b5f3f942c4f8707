using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	/// <summary>
	/// The base for sound cues: a name, volume and pitch, with play and stop overridden per
	/// channel.
	/// </summary>
	public class AudioFile
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AudioFile() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AudioFile(string x, int y) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AudioFile(string x, int y, int ab) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AudioFile(BinaryReader x) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void initialize(string x, int y, int ab) {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void play() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void stop() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter x) {
		}

		/// <summary>
		/// A static method, so an empty slot can be written without an instance.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void WriteEmpty(BinaryWriter x) {
		}

		/// <summary>
		/// One static sound manager is shared by every audio file.
		/// </summary>
		public static SoundManager Sound;

		public string name;

		public int volume;

		public int pitch;
	}
}

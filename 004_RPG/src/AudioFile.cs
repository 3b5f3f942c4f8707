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
			initialize("", 100, 100);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AudioFile(string x, int y) {
			initialize(x, y, 100);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AudioFile(string x, int y, int ab) {
			initialize(x, y, ab);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AudioFile(BinaryReader x) {
			initialize(x.ReadString(), x.ReadInt32(), x.ReadInt32());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void initialize(string x, int y, int ab) {
			name = x;
			volume = y;
			pitch = ab;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void play() {
			if (!string.IsNullOrEmpty(name))
				Sound?.play_SE(name, volume, pitch);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void stop() {
			Sound?.stop_SE();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter x) {
			x.Write(name ?? "");
			x.Write(volume);
			x.Write(pitch);
		}

		/// <summary>
		/// A static method, so an empty slot can be written without an instance.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void WriteEmpty(BinaryWriter x) {
			new AudioFile().binary_write(x);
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

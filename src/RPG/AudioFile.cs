/*
 * Holds a sound's name, volume and pitch. It writes them as a string and two integers, and plays
 * or stops them through a shared SoundManager.
 */
using System.IO;
using RPG;
using System.Runtime.CompilerServices;

namespace RPG
{
	public class AudioFile
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AudioFile() {
			// By default the name is empty and both volume and pitch are 100. This same default is
			// what WriteEmpty puts in the stream.
			initialize("", 100, 100);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AudioFile(string name, int volume) {
			initialize(name, volume, 100);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AudioFile(string name, int volume, int pitch) {
			initialize(name, volume, pitch);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AudioFile(BinaryReader reader) {
			// C# evaluates arguments from left to right, so the name, volume and pitch are read in
			// the order that binary_write writes them.
			initialize(reader.ReadString(), reader.ReadInt32(), reader.ReadInt32());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void initialize(string name, int volume, int pitch) {
			this.name = name;
			this.volume = volume;
			this.pitch = pitch;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void play() {
			// A null or empty name plays nothing. If Sound has not been set, the call is skipped
			// because of ?. and nothing plays.
			if (!string.IsNullOrEmpty(name))
				Sound?.play_SE(name, volume, pitch);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void stop() {
			Sound?.stop_SE();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter writer) {
			writer.Write(name ?? "");
			writer.Write(volume);
			writer.Write(pitch);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void WriteEmpty(BinaryWriter writer) {
			// Writes "", 100 and 100, so a reader on the other side always finds a full record.
			new AudioFile().binary_write(writer);
		}

		public static SoundManager Sound;

		public string name;

		public int volume;

		public int pitch;
	}
}

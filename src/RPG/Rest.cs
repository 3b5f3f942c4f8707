using System.IO;
using System.Runtime.CompilerServices;

namespace RPG
{
	/// <summary>
	/// Level-up points of an actor. param_plus[0] is the points a one-level gain gives, param_plus[1]
	/// the points a gain of two or more levels gives; from index 2 on, each entry is the stat (a
	/// Rest.Type) that the choice of that index raises. chosen_leveling keeps the choices made.
	/// </summary>
	public sealed class Rest : IBinarizable
	{
		/// <summary>
		/// EXP needed to reach each level, shared by every actor; read with the database.
		/// </summary>
		public static int[] exp_table = new int[0];

		public int[] param_plus;

		public int[] chosen_leveling;

		public enum Type
		{
			HP,
			SP,
			Damage,
			Accuracy,
			Evasion,
			Critical,
			Luck,
			Charisma,
			Health,
			Magic,
			Support,
			Consciousness,
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Rest() {
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Rest(BinaryReader reader) {
			binary_read(reader);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_read(BinaryReader reader) {
			param_plus = RecordIO.ReadArray(reader, r => r.ReadInt32());
			chosen_leveling = RecordIO.ReadArray(reader, r => r.ReadInt32());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void binary_write(BinaryWriter writer) {
			RecordIO.WriteArray(writer, param_plus, e => writer.Write(e));
			RecordIO.WriteArray(writer, chosen_leveling, e => writer.Write(e));
		}

		/// <summary>
		/// Starts the choices over from the levels reached, most recent first.
		/// </summary>
		public void reset_chosen(int[] history) {
			chosen_leveling = (int[])history.Clone();
		}

		/// <summary>
		/// Turns into -1 (no choice) every choice that names no stat entry of param_plus.
		/// </summary>
		public void Validate() {
			if (chosen_leveling == null)
				return;
			for (int i = 0; i < chosen_leveling.Length; i++) {
				int c = chosen_leveling[i];
				if (c != -1 && (param_plus == null || c < 2 || c >= param_plus.Length))
					chosen_leveling[i] = -1;
			}
		}
	}
}

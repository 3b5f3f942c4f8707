/*
 * Detects runs that ended without a clean exit by keeping empty marker files named
 * CrashMarker<phase>Count<n> in OPTIONS.SpecialDataFolder. StartUp restores per-phase counters
 * from existing markers, then enters Startup; LoadingCompleted and Activating move to GamePlay,
 * and Deactivating removes the markers and disables tracking. Each transition goes through
 * StartPhase, which bumps the counter, writes the new marker and clears the previous phase's ones.
 * StartUp must run first, since counters stays null until then.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;

namespace RPG
{
	/// <summary>
	/// Values serve as counter indices and as the digit in marker names, so their order must stay
	/// fixed.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
	public enum CrashPhase { None, Startup, GamePlay, Sleep }

	[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
	public static class ShutDownDetect
	{
		/// <summary>
		/// Per-phase counts indexed by CrashPhase; null until StartUp reaches readCounters.
		/// </summary>
		private static int[] counters;
		[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
		public static int failedStarts { [MethodImpl(MethodImplOptions.NoInlining)] get { return counters[(int)CrashPhase.Startup] - counters[(int)CrashPhase.GamePlay]; } }
		/// <summary>
		/// False before StartUp, after a failing StartUp, after Deactivating and after
		/// EmulateCrash(Sleep).
		/// </summary>
		public static bool enabled { [MethodImpl(MethodImplOptions.NoInlining)] get { return currentPhase!=CrashPhase.None; } }

		private static CrashPhase currentPhase;
		private static CrashPhase lastPhase;

		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void StartUp()
		{
			try {
				// The folder must exist before GetFiles and File.Create; any exception here
				// disables tracking instead of propagating.
				Directory.CreateDirectory(OPTIONS.SpecialDataFolder);
				readCounters();

				StartPhase(CrashPhase.Startup);
			} catch {
				currentPhase = CrashPhase.None;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void readCounters()
		{
			// Phases with no marker keep count 0.
			counters = new[] { 0,0,0,0 };		// 4 phases

			string[] files = Directory.GetFiles(OPTIONS.SpecialDataFolder);
			lastPhase = CrashPhase.None;
			foreach (String item in files)
			{
				// 11 and 5 are the lengths of "CrashMarker" and "Count"; CrashMarker1Count4 sets
				// counters[1] to 4.
				int i = item.IndexOf("CrashMarker", StringComparison.Ordinal);
				if (i < 0)
					continue;
				int ncr=0;
				for (i += 11; i < item.Length && Char.IsDigit(item[i]); ++i)
					ncr = ncr*10 + (item[i] - '0');
				int idx = item.IndexOf("Count", i, StringComparison.Ordinal);
				// Skipping phase digits beyond the four phases keeps ncr a valid index.
				if (idx < 0 || ncr >= counters.Length)
					continue;
				int cnt=0;
				for (idx += 5; idx < item.Length && Char.IsDigit(item[idx]); ++idx)
					cnt = cnt*10 + (item[idx] - '0');
				counters[ncr] = cnt;
				// With several markers, lastPhase comes from whichever GetFiles lists last.
				lastPhase = (CrashPhase)ncr;
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
		[SuppressMessage("Microsoft.Design", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void EmulateCrash(CrashPhase phase)
		{
			// Records the phase like a real transition and leaves its marker on disk; for Sleep,
			// tracking is then switched off.
			StartPhase(phase);
			if (phase == CrashPhase.Sleep)
				currentPhase = CrashPhase.None; 
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void LoadingCompleted()
		{
			StartPhase(CrashPhase.GamePlay);
		}

		/// <summary>
		/// Same transition as LoadingCompleted; every call raises the GamePlay count again.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Activating()
		{
			StartPhase(CrashPhase.GamePlay);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Deactivating()
		{
			// Sleep markers are written under GamePlay, so these two calls remove every marker;
			// the in-memory counters are not reset.
			DeleteMarkers(CrashPhase.Startup);
			DeleteMarkers(CrashPhase.GamePlay);
			currentPhase = CrashPhase.None;
		}

		[SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
		[SuppressMessage("Microsoft.Design", "CA2214:DoNotRecognizeSuppressionOnOverridableMembers")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void StartPhase(CrashPhase phase)
		{
			currentPhase = phase;
			// Sleep raises its own counter, but the remap below names the marker with the GamePlay
			// count, so no Sleep marker is written.
			counters[(int)phase]++;
			if (phase == CrashPhase.Sleep)
				phase = CrashPhase.GamePlay;					// sleep is like gameplay!
			// The new marker is created before the old one is deleted, so a crash in between still
			// leaves a marker on disk; the new one is kept when the phase repeats.
			CreateMarker(phase, counters[(int)phase]);
			// Example: repeating GamePlay at count 3 keeps CrashMarker2Count3 and deletes older
			// GamePlay markers; coming from Startup deletes all Startup markers.
			DeleteMarkers(lastPhase, lastPhase == phase ? counters[(int)phase] : -1);
			// Stores the remapped phase, so after Sleep the next transition clears GamePlay
			// markers.
			lastPhase = phase;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void CreateMarker(CrashPhase phase, int count)
		{
			String str = "CrashMarker" + (int)phase + "Count" + count;
			String filename = OPTIONS.SpecialDataFolder + "/" + str;
			// Dispose closes the handle so the empty file can later be deleted.
			if (!File.Exists(filename))
				File.Create(filename).Dispose();
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void DeleteMarkers(CrashPhase phase, int keep = -1)
		{
			String str = "CrashMarker" + (int)phase + "Count";
			String[] files = Directory.GetFiles(OPTIONS.SpecialDataFolder);
			foreach (String item in files)
			{
				// With keep -1 no name ends in "Count-1", so all of that phase's markers go.
				if (item.IndexOf(str, StringComparison.Ordinal) > 0 && !item.EndsWith(str + keep, StringComparison.Ordinal))
	                File.Delete(item);
			}
		}
	}
}

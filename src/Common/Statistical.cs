/*
 * Collects double measurements and lazily computes their mean and their population variance,
 * recomputing only after a new measure has set the changed flag.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Common
{
	public sealed class Statistical
	{
		internal sealed class StatisticalArray : List<double> { }

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public Statistical ()
		{
			changed = false;

			values = new StatisticalArray ();
			// Before any measure, both cached values read as -1, because recalc returns early
			// while changed is false.
			cached_mean = -1;
			cached_dev = -1;
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void addMeasure (double value)
		{
			changed = true;
			values.Add (value);
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private void recalc ()
		{
			if (!changed)
				return;

			double m = 0;
			foreach (double d in values) {
				m += d;
			}

			cached_mean = m / values.Count;

			m = 0;
			foreach (double d in values) {
				m += (cached_mean - d) * (cached_mean - d);
			}

			// Dividing by the count gives the population variance with no square root: for 2 and
			// 4, the mean is 3 and dev is (1+1)/2 = 1.
			m /= values.Count; 

			cached_dev = m;
			// Clearing the flag lets later reads reuse the cache until addMeasure runs again.
			changed = false;
		}

        // properties 

		public double mean {
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { 
				recalc ();
				return cached_mean; 
			}
		}

		public double dev {
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { 
				recalc ();
				return cached_dev; 
			}
		}

		public int sample_count { 
			[MethodImplAttribute(MethodImplOptions.NoInlining)]
			get { return values.Count; } 
		}

        // private members
        
		private bool changed;
		private StatisticalArray values;

		private double cached_mean;
		private double cached_dev;
    }
}

namespace TallaLor
{
	/// <summary>
	/// The shape of an actor's EXP curve in a class: the basis, the extra (inflation) and the
	/// acceleration terms that Game_Actor.make_exp_list works the list out from.
	/// </summary>
	public sealed class Exp
	{
		/// <summary>
		/// Length of an EXP list: one entry for each level up to the maximum one.
		/// </summary>
		public static int MAX_LEVEL
		{
			get { return Game_Actor.max_level + 1; }
		}

		public int basis;
		public double extra;
		public double accel_a;
		public double accel_b;
		public double base_;

		public Exp(int basis, double extra, double accel_a, double accel_b, double base_)
		{
			this.basis = basis;
			this.extra = extra;
			this.accel_a = accel_a;
			this.accel_b = accel_b;
			this.base_ = base_;
		}
	}
}

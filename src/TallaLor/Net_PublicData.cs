namespace TallaLor
{
	/// <summary>
	/// Runs, once per logic step, the procedure nodes that network callbacks queued for the game thread.
	/// </summary>
	public sealed class Net_PublicData
	{
		public void Update()
		{
			lock (Globals.update_critical_procNodes) {
				while (Globals.update_critical_procNodes.Count > 0)
					Globals.update_critical_procNodes.Dequeue().execute(new ProcedureData());
			}
		}
	}
}

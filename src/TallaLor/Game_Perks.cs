using System.Collections.Generic;

namespace TallaLor
{
	/// <summary>
	/// The perks a unit has equipped for a battle, and the perk lists that listen for their
	/// activations.
	/// </summary>
	public sealed class Game_Perks
	{
		public List<RPG.Perk> list = new List<RPG.Perk>();
		public List<Game_Perks> activation_listeners = new List<Game_Perks>();

		/// <summary>
		/// Unequips every perk and drops the listeners.
		/// </summary>
		public void Clear()
		{
			list.Clear();
			activation_listeners.Clear();
		}

		/// <summary>
		/// Lets listener hear of the activations of these perks; a list is added once.
		/// </summary>
		public void addActivationListener(Game_Perks listener)
		{
			if (listener != null && listener != this && !activation_listeners.Contains(listener))
				activation_listeners.Add(listener);
		}
	}
}

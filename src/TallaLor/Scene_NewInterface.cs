namespace TallaLor
{
	/// <summary>
	/// The menu-tree interface: the kinds of handler that a ThreeNode holds.
	/// </summary>
	internal sealed class Scene_NewInterface
	{
		/// <summary>
		/// Runs when a node is chosen: the node and the index of the chosen child.
		/// </summary>
		public delegate void ActionHandler(ThreeNode node, int index);

		/// <summary>
		/// Asked when the cursor leaves a node in a direction; true when the node handled it.
		/// </summary>
		public delegate bool BoolFuncHandler(ThreeNode node);

		/// <summary>
		/// Draws a node at (x, y), as Window_Smart.Draw does.
		/// </summary>
		public delegate void DrawHandler(int x, int y, ThreeNode node);
	}
}

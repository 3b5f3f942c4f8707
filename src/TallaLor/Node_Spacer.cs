/*
 * Declares a menu node that keeps only a private space amount.
 */
namespace TallaLor
{
	sealed class Node_Spacer : Node_Menu
	{
		private int space;
	}
}

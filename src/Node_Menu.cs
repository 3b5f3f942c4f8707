/*
 * Base for the menu nodes; it adds only a padding value to ThreeNode.
 */
using TallaLor;

internal class Node_Menu : ThreeNode
{
    internal int padding;
}

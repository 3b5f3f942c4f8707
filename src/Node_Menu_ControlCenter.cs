/// <summary>
/// Menu node type that adds no fields or behavior to Node_Menu.
/// </summary>
internal sealed class Node_Menu_ControlCenter : Node_Menu
{
}

/*
 * Menu node that holds a getter, a setter and a cached boolean state.
 */
using System;

internal sealed class Node_Toggle : Node_Menu
{
    private Func<bool> getter;
    private Action<bool> setter;
    private bool state;
}

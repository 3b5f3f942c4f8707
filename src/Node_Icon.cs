/*
 * Menu node that stores an icon id, its texture and file name, and size and text position fields.
 */
using Microsoft.Xna.Framework.Graphics;

internal sealed class Node_Icon : Node_Menu
{
    private int _height;
    private int _ww;
    private int textx;
    private int texty;
    private int _hh;
    public int icon_id;
    private Texture2D bitmap;
    private string _icon_file_name;
    public bool disabled_text_transparent;
}

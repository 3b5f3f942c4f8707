using System;
using System.Collections.Generic;
using RPG.UI;
using RPGMath;
using Microsoft.Xna.Framework.Input;
using Project1;
using Microsoft.Xna.Framework;
using System.Runtime.CompilerServices;

namespace TallaLor
{
    class ThreeNode
    {
        public bool selected = false;

        public int sub_menu_top_row = 0;

        int _sub_menu_index = 0;

        public int sub_menu_item_height = 0; //The height of a single instance of this node displayed as a child node
        public int sub_menu_above_height = 0; //The total height of all preceeding entries before the selected one (row * item_height)
        public int sub_menu_content_height = 0; //The total height of all the child nodes
        public int sub_menu_depth = 0; //The maximum number of rows to display

        public int sub_menu_content_width = 0; //The max-width of the childs rendering.

        public bool execute_on_select = false;

        public bool selectable = true;

        public bool enabled = true;

        public int sub_menu_index
        {
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
            set
            {
            }
        }

        static int last_id = 0;
        public int id;

        public string name;
        public object value;
        public Scene_NewInterface.ActionHandler action_method;
        public Scene_NewInterface.BoolFuncHandler on_up_from_this;
        public Scene_NewInterface.BoolFuncHandler on_down_from_this;
        public Scene_NewInterface.BoolFuncHandler on_left_from_this;

        public Action<ThreeNode> on_populate;

        public List<ThreeNode> children = new List<ThreeNode>();
        public ThreeNode parent = null;

        public ThreeNode sub_menu_selected_node
        {
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
            get;
        }

        public bool stackChildsBelow = false;
        public int subMenuFixedSize = 0;
        public bool showFinger = false;

#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        public ThreeNode(object value , Scene_NewInterface.DrawHandler method, Scene_NewInterface.ActionHandler action_method)
        {
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        protected void SetValue(object value)
        {
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        protected void SetDraw(Scene_NewInterface.DrawHandler method)
        {
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        protected void SetAction(Scene_NewInterface.ActionHandler action_method)
        {
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        public virtual void on_newly_shown()
        {
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        internal void add_child(ThreeNode child)
        {
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        internal void Swap(ThreeNode node, int first_index, int second_index)
        {
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        internal void populate(Scene_NewInterface scene)
        {
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        internal void clear()
        {
        }

    }
}

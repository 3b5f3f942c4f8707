using System;
using System.Collections.Generic;
using RPG;
using Common;
using Microsoft.Xna.Framework.Input;
using TallaLor;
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
            get
            {
                return _sub_menu_index;
            }
            set
            {
                _sub_menu_index = value;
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
            get
            {
                return get_node(sub_menu_index);
            }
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
            id = ++last_id;
            SetValue(value);
            SetDraw(method);
            SetAction(action_method);
        }

        /// <summary>
        /// A node whose value, drawing and action are set later by the page that derives from it.
        /// </summary>
        public ThreeNode() : this(null, null, null)
        {
        }

        /// <summary>
        /// Draws the node at (x, y); set through the constructor or SetDraw.
        /// </summary>
        public Scene_NewInterface.DrawHandler draw_method;

        /// <summary>
        /// A node with no children to open: choosing it runs its action.
        /// </summary>
        public bool leaf;

        /// <summary>
        /// 255 is fully shown; lowered while the menu fades.
        /// </summary>
        public byte opacity = 255;

        /// <summary>
        /// The node's opacity scaled to the range 0..max.
        /// </summary>
        internal int opacit(int max)
        {
            return opacity * max / 255;
        }

        /// <summary>
        /// The child at index, or null past the end.
        /// </summary>
        internal ThreeNode get_node(int index)
        {
            if (index < 0 || index >= children.Count)
                return null;
            return children[index];
        }

        /// <summary>
        /// Cells of the fixed-size sub menu that no child takes.
        /// </summary>
        internal int free_cells
        {
            get { return Math.Max(0, subMenuFixedSize - children.Count); }
        }

        /// <summary>
        /// Selects the entry at index of this node's sub menu.
        /// </summary>
        internal void activateLocationSelection(int index)
        {
            sub_menu_index = index;
            selected = true;
        }

        /// <summary>
        /// Runs the node's action for the child chosen at index.
        /// </summary>
        protected virtual void action(ThreeNode parent, int index)
        {
            if (action_method != null)
                action_method(parent, index);
        }

        /// <summary>
        /// The node is chosen in the sub menu of parent, at index: its action runs.
        /// </summary>
        internal void choose(ThreeNode parent, int index)
        {
            action(parent, index);
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        protected void SetValue(object value)
        {
            this.value = value;
            this.name = value == null ? null : value.ToString();
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        protected void SetDraw(Scene_NewInterface.DrawHandler method)
        {
            this.draw_method = method;
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        protected void SetAction(Scene_NewInterface.ActionHandler action_method)
        {
            this.action_method = action_method;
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
            child.parent = this;
            children.Add(child);
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        internal void Swap(ThreeNode node, int first_index, int second_index)
        {
            ThreeNode first = node.children[first_index];
            node.children[first_index] = node.children[second_index];
            node.children[second_index] = first;
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        internal void populate(Scene_NewInterface scene)
        {
            clear();
            if (on_populate != null)
                on_populate(this);
        }
#if DEBUG
[MethodImpl (MethodImplOptions.NoInlining)]
#else
[MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
        internal void clear()
        {
            foreach (ThreeNode child in children)
                child.parent = null;
            children.Clear();
            _sub_menu_index = 0;
            sub_menu_top_row = 0;
        }

    }
}

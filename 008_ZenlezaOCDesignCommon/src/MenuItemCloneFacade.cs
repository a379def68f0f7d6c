/*
 * Extension methods that build new menu objects copying a few visible properties of an existing
 * one and attaching the given Click handler. Nothing else is copied, including child items and
 * existing handlers.
 */
using System;
using System.Windows.Forms;

namespace Zenleza.OC.Design.Common
{
    public static class MenuItemCloneFacade
    {
        public static ToolStripMenuItem CloneMenuStrip(this ToolStripMenuItem item, EventHandler events)
        {
            ToolStripMenuItem cloneMenu = new ToolStripMenuItem();
            cloneMenu.Name = item.Name;
            cloneMenu.Text = item.Text;
            cloneMenu.MergeAction = item.MergeAction;
            cloneMenu.MergeIndex = item.MergeIndex;
            cloneMenu.Image = item.Image;
            cloneMenu.Enabled = item.Enabled;
            cloneMenu.ShortcutKeys = item.ShortcutKeys;
            cloneMenu.ShortcutKeyDisplayString = item.ShortcutKeyDisplayString;
            cloneMenu.Click += events;

            return cloneMenu;
        }

        /// <summary>
        /// Only the name and text are copied, so the new context menu starts with no items.
        /// </summary>
        public static ContextMenuStrip CloneMenuStrip(this ContextMenuStrip item, EventHandler events)
        {
            ContextMenuStrip cloneMenu = new ContextMenuStrip();
            cloneMenu.Name = item.Name;
            cloneMenu.Text = item.Text;
            cloneMenu.Click += events;

            return cloneMenu;
        }
    }
}

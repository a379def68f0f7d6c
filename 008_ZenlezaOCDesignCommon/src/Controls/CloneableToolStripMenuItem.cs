using System;
using System.Windows.Forms;

namespace Zenleza.OC.Design.Common.Controls
{
    /// <summary>
    /// A menu item that can hand out copies of itself for other menus (a ToolStripItem can
    /// belong to one menu only). Clicking a copy runs this item's Click handlers.
    /// </summary>
    public class CloneableToolStripMenuItem : ToolStripMenuItem
    {
        /// <summary>
        /// True while a click on one of the copies is being handled by this item.
        /// </summary>
        public bool IsClick { get; set; }

        public CloneableToolStripMenuItem()
        {
        }

        public CloneableToolStripMenuItem(string text, EventHandler onClick)
            : base(text, null, onClick)
        {
        }

        /// <summary>
        /// A copy whose Click runs this item's Click handlers and that is enabled while this item is
        /// (a disabled item ignores the click).
        /// </summary>
        public CloneableToolStripMenuItem CloneMenuStrip()
        {
            CloneableToolStripMenuItem clone = CreateCopy();
            clone.Click += CloneClick;
            EnabledChanged += delegate { clone.Enabled = Enabled; };
            return clone;
        }

        /// <summary>
        /// A copy whose Click runs the given handler instead.
        /// </summary>
        public CloneableToolStripMenuItem CloneMenuStrip(EventHandler events)
        {
            CloneableToolStripMenuItem clone = CreateCopy();
            if (events != null)
            {
                clone.Click += events;
            }
            return clone;
        }

        private CloneableToolStripMenuItem CreateCopy()
        {
            CloneableToolStripMenuItem clone = new CloneableToolStripMenuItem();
            clone.Name = Name;
            clone.Text = Text;
            clone.ToolTipText = ToolTipText;
            clone.Image = Image;
            clone.Enabled = Enabled;
            clone.Available = Available;
            clone.Checked = Checked;
            clone.CheckOnClick = CheckOnClick;
            clone.ShortcutKeys = ShortcutKeys;
            clone.ShortcutKeyDisplayString = ShortcutKeyDisplayString;
            clone.ShowShortcutKeys = ShowShortcutKeys;
            clone.MergeAction = MergeAction;
            clone.MergeIndex = MergeIndex;
            clone.Tag = Tag;
            return clone;
        }

        private void CloneClick(object sender, EventArgs e)
        {
            if (IsClick)
            {
                return;
            }
            IsClick = true;
            try
            {
                OnClick(e);
            }
            finally
            {
                IsClick = false;
            }
        }
    }
}

using System;
using System.Drawing.Design;
using System.Windows.Forms;
using Zenleza.OC.OCMS.InterviewEditor.Properties;
using Zenleza.OC.OCMS.InterviewEditor.Services;

namespace Zenleza.OC.OCMS.InterviewEditor.Editors
{
    /// <summary>
    /// The toolbox window: lists the layout elements; the one clicked is placed next where the
    /// user clicks in a graphical layout editor.
    /// </summary>
    public class ToolBoxForm : Form
    {
        private readonly ListBox _items;

        public ToolBoxForm()
        {
            _items = new ListBox();
            _items.Dock = DockStyle.Fill;
            _items.IntegralHeight = false;
            _items.Name = "_items";
            _items.DisplayMember = "DisplayName";
            foreach (ToolboxItem item in ToolBoxService.Items)
            {
                _items.Items.Add(item);
            }
            _items.SelectedIndexChanged += ItemsSelectedIndexChanged;
            ToolBoxService.SelectedItemChanged += ToolBoxServiceSelectedItemChanged;
            Controls.Add(_items);
            Name = "ToolBoxForm";
            Text = Resources.ToolBoxWindowTitle;
            ShowIcon = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ToolBoxService.SelectedItemChanged -= ToolBoxServiceSelectedItemChanged;
            }
            base.Dispose(disposing);
        }

        private void ItemsSelectedIndexChanged(object sender, EventArgs e)
        {
            if (ToolBoxService.SelectedItem != _items.SelectedItem)
            {
                ToolBoxService.SelectedItem = (ToolboxItem)_items.SelectedItem;
            }
        }

        /// <summary>
        /// Once the designer has placed the item the list shows no selection again.
        /// </summary>
        private void ToolBoxServiceSelectedItemChanged(object sender, EventArgs e)
        {
            if (ToolBoxService.SelectedItem == null && _items.SelectedIndex != -1)
            {
                _items.SelectedIndex = -1;
            }
        }
    }
}

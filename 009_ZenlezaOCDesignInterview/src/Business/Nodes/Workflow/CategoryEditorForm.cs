/*
 * Builds a fixed-size dialog whose check list offers the predefined categories plus any selected
 * ones missing from them; after OK, the caller reads SelectedCategories.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow
{
    /// <summary>
    /// Dialog of CategoryEditor: the predefined categories and the current ones as a check list.
    /// </summary>
    public class CategoryEditorForm : Form
    {
        private readonly CheckedListBox _categoryList = new CheckedListBox();

        public CategoryEditorForm(IEnumerable<string> predefinedCategories, string[] selectedCategories)
        {
            Text = "Categories";
            ClientSize = new Size(300, 320);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            // Null lists count as empty.
            var selected = selectedCategories ?? new string[0];
            // Union keeps the predefined order, appends selected names not already in it and drops
            // duplicates: predefined A, B with selected B, C gives A, B checked, C checked.
            foreach (var category in (predefinedCategories ?? Enumerable.Empty<string>()).Union(selected))
            {
                // Both Union and Contains compare strings exactly and case-sensitively, so a
                // selected "a" is added as its own item and does not tick "A".
                _categoryList.Items.Add(category, selected.Contains(category));
            }
            _categoryList.CheckOnClick = true;
            _categoryList.SetBounds(12, 12, 276, 260);

            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            okButton.SetBounds(132, 284, 75, 23);
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancelButton.SetBounds(213, 284, 75, 23);

            Controls.Add(_categoryList);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            // Enter and Escape close the dialog with the buttons' DialogResult values.
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        public List<string> SelectedCategories
        {
            // Reads the ticked items in list order at the time of the call.
            get { return _categoryList.CheckedItems.Cast<string>().ToList(); }
        }
    }
}

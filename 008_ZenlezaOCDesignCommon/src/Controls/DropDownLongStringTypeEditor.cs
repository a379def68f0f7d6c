/*
 * Gives a grid string property a resizable multi-line text box that drops down below it. EditValue
 * hands the box to the grid's editor service, which blocks until the drop-down closes, and then
 * returns whatever text the box holds.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Zenleza.OC.Design.Common.Controls
{
    /// <summary>
    /// Edits a string property of the grid in a multi-line box that drops down below it.
    /// </summary>
    public class DropDownLongStringTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override bool IsDropDownResizable
        {
            get { return true; }
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService service = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            // Without the editor service, or for a value that is neither null nor a string, the
            // value comes back unchanged and no editor is shown.
            if (service == null || !(value == null || value is string))
            {
                return value;
            }
            using (TextBox box = new TextBox())
            {
                box.Multiline = true;
                box.AcceptsReturn = true;
                box.ScrollBars = ScrollBars.Vertical;
                box.Size = new System.Drawing.Size(250, 120);
                // A null value becomes an empty box, so closing without typing turns null into an
                // empty string.
                box.Text = (string)value ?? string.Empty;
                service.DropDownControl(box);
                // There is no cancel path: the box text is returned however the drop-down was
                // closed.
                return box.Text;
            }
        }
    }
}

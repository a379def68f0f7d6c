/*
 * Gives a grid string property a modal editor, a TextEditorForm opened through the grid's editor
 * service and titled with the property's display name. The edited text is returned only when the
 * form closes with OK; any other result keeps the original value.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Zenleza.OC.Design.Common.Controls
{
    /// <summary>
    /// Edits a string property of the grid in a TextEditorForm.
    /// </summary>
    public class ModalLongStringTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService service = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (service == null || !(value == null || value is string))
            {
                return value;
            }
            using (TextEditorForm form = new TextEditorForm())
            {
                // Without a context or a property descriptor the form gets an empty title.
                form.Text = context != null && context.PropertyDescriptor != null ? context.PropertyDescriptor.DisplayName : string.Empty;
                form.EditorText = (string)value ?? string.Empty;
                // On any result but OK the original value itself is returned, so a null value
                // stays null rather than becoming the empty string shown in the form.
                return service.ShowDialog(form) == DialogResult.OK ? form.EditorText : value;
            }
        }
    }
}

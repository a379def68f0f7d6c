using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.OCMS.InterviewEditor.Properties;

namespace Zenleza.OC.OCMS.InterviewEditor.UITypeEditors
{
    /// <summary>
    /// A UITypeEditor that will provide the text editor for provided text
    /// </summary>
    internal class TextUITypeEditor : UITypeEditor
    {
        /// <summary>
        /// Defines the editing style to be used when running the edit value function
        /// </summary>
        /// <param name="context"></param>
        /// <returns>The editing style for this editor</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Displays a customized popup for system.string datatypes
        /// </summary>
        /// <param name="context">Supplience context for the odject that is being edited</param>
        /// <param name="provider">Provider that can give us a service handle</param>
        /// <param name="value">The value to be rendered in the editor</param>
        /// <returns>The value as modified by the editor</returns>
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            // we're only handling strings right now
            if (value == null || value is string)
            {
                // A null value is edited as an empty string, so the form never receives null text.
                string val;
                if (value == null)
                    val = string.Empty;
                else
                    val = (string)value;

                TextEditorForm txtForm = new TextEditorForm
                                             {
                                                 Text = Resources.TextEditorText
                                             };

                // This check always passes because val is never null here.
                if (val != null)
                {
                    txtForm.EditorText = val;
                }
                // The service is assumed to exist; a provider without IWindowsFormsEditorService
                // fails on ShowDialog.
                IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                DialogResult result = edSvc.ShowDialog(txtForm);
                // Cancel keeps the original value, so a null value stays null rather than becoming
                // empty.
                if (result != DialogResult.OK)
                    return value;
                return txtForm.EditorText;
            }
            // Non-string values fall back to the base editor, which leaves them unchanged.
            return base.EditValue(context, provider, value);
        }
    }
}

using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.OCMS.InterviewEditor.Facades;
using Zenleza.OC.OCMS.InterviewEditor.Properties;
using Zenleza.Xml;

namespace Zenleza.OC.OCMS.InterviewEditor.UITypeEditors
{
    /// <summary>
    /// Provides automatic validation for propertytypes that are XML strings
    /// </summary>
    public class XmlValidatingUiTypeEditor : UITypeEditor
    {
        /// <summary>
        /// All xml editors will be modal
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Edits the Value given it's a string by opening an XMLEditorForm
        /// </summary>
        /// <param name="context">Context to this invokation</param>
        /// <param name="provider">A provider to service handles</param>
        /// <param name="value">The original value</param>
        /// <returns>An edited value</returns>
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            // we're only handling strings right now
            if (value == null || value is string)
            {
                string val;
                if (value == null)
                    val = string.Empty;
                else
                    val = (string)value;

                // Content is validated as fragments wrapped in a "div" root, so several top-level
                // HTML elements are accepted.
                XmlEditorForm xmlForm = new XmlEditorForm
                                            {
                                                Text = Resources.XmlEditorText,
                                                ErrorsGroupControlText = Resources.XmlEditorErrorsGroupControlText,
                                                EditorGroupControlText = Resources.XmlEditorEditorGroupControlText,
                                                ValidateButtonText = Resources.XmlEditorValidateButtonText,
                                                Validator = new RootlessXmlSchemaValidator("div")
                                            };
                // Load the available schemas into the editor
                xmlForm.LoadSchemasFromString(SettingsFacade.Instance.HTMLElementSchemas, null);

                // This check always passes because val is never null here.
                if (val != null)
                {
                    xmlForm.XML = val;
                }
                IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                DialogResult result = edSvc.ShowDialog(xmlForm);
                // Cancel returns the original value untouched, null included.
                if (result != DialogResult.OK)
                    return value;
                return xmlForm.XML;
            }
            // Non-string values are handed to the base editor unchanged.
            return base.EditValue(context, provider, value);
        }
    }
}

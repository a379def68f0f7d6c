/*
 * Provides a modal property-grid editor for a style string. It gathers the runtime type names of
 * the interview nodes being edited and opens a styles dialog with them and the current value. On
 * OK it returns the dialog's string. A single selection arrives as one property wrapper, and a
 * multi-selection arrives as an object array.
 */
using System.Drawing.Design;
using System.Collections;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System;
using Zenleza.OC.OCMS.InterviewEditor.Editors;
using Zenleza.OC.Design.Interview.Interface.Layout;
using System.Windows.Forms;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    public class StyleEditor : UITypeEditor
    {

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Try to get the edit service
            var svcEditor = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (svcEditor != null)
            {
                string[] interviewObjects;
                // A multi-selection gives context.Instance as object[]. A single selection gives
                // the wrapper itself, so data stays null and one of the type checks below applies.
                var data = context.Instance as object[];
                if (data == null && context.Instance is ElementAndOptionProperties)
                {
                    interviewObjects = new string[] { ((ElementAndOptionProperties)context.Instance).Node.GetType().Name };
                }
                else if (data == null && context.Instance is GroupProperties)
                {
                    interviewObjects = new string[] { ((GroupProperties)context.Instance).Node.GetType().Name };
                }
                else if (data == null && context.Instance is PageProperties)
                {
                    interviewObjects = new string[] { ((PageProperties)context.Instance).Node.GetType().Name };
                }
                else if (data == null && context.Instance is ILayoutElementExtenderProperties)
                {
                    // For layout extenders the type name comes from the parent layout element's
                    // BaseElement; when that is null the dialog gets an empty name list.
                    ILayoutable baseElement = ((ILayoutElement)((ILayoutElementExtenderProperties)context.Instance).Parent).BaseElement;
                    if (baseElement != null)
                    {
                        interviewObjects = new string[] { baseElement.GetType().Name };
                    }
                    else
                    {
                        interviewObjects = new string[0];
                    }
                }
                else
                {
                    ArrayList objs = new ArrayList();
                    // Each selected object is cast to AbstractNodeProperties; two selected nodes
                    // of the same type give two equal names, and duplicates are kept.
                    foreach (AbstractNodeProperties item in data)
                    {
                        objs.Add(item.Node.GetType().Name);
                    }
                    // ToArray(typeof(string)) builds a typed string array, so the as cast yields
                    // string[] rather than null.
                    interviewObjects = objs.ToArray(typeof(string)) as string[];
                }

                // Display an editor service.
                var writer = new StylesEditorForm( interviewObjects, (string)value );

                // Cancel or close returns the old value, leaving the property unchanged.
                if (svcEditor.ShowDialog(writer) == DialogResult.OK) 
                {
                    return writer.StylesString;
                }

                return value;
            }
            // With no editor service no dialog can be shown, and null is returned instead of the
            // original value.
            return null;
        }

        /// <summary>
        /// Modal makes the grid show an ellipsis button that calls EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}

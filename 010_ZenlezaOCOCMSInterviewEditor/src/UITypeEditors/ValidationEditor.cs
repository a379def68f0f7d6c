using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Zenleza.OC.Design.Common.Controls.PropertyViewer.PropertyBag;
using static Zenleza.OC.OCMS.InterviewEditor.Configuration.Enumerations;
using Zenleza.OC.OCMS.InterviewEditor.Facades;
using Zenleza.OC.Design.Interview.Business.Services;

namespace Zenleza.OC.OCMS.InterviewEditor.UITypeEditors
{
    /// <summary>
    /// Type editor designed to provide a validation editor for the validation property
    /// </summary>
    public class ValidationEditor : UITypeEditor
    {
        private IWindowsFormsEditorService _service;

        /// <summary>
        /// Returns the edit style of the designer. In this case DropDown.
        /// </summary>
        /// <param name="context">PropertySpecDescriptor context</param>
        /// <returns>UITypeEditorEditStyle</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Without a context the base style applies, so no drop-down arrow is shown outside a
            // property grid.
            return context != null ? UITypeEditorEditStyle.DropDown : base.GetEditStyle(context);
        }

        /// <summary>
        /// Gets the property value and converts it back to the node type.
        /// </summary>
        /// <param name="context">UI context information</param>
        /// <param name="provider">Service Provider</param>
        /// <param name="value">the current value of the property</param>
        /// <returns>a new validation descriptor instance</returns>
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            // Missing context, provider or editor service leaves the value to the base editor
            // unchanged.
            if (context == null || provider == null) return base.EditValue(context, provider, value);

            _service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (_service == null) return base.EditValue(context, provider, value);

            //Create the listbox and add it to the stack for display and processing
            ListBox lb = _CreateDropDown((IValidationDescriptor)value);
            // Mouse up closes the drop-down so one click selects and commits.
            lb.MouseUp += control_MouseUp;
            _service.DropDownControl(lb);

            //If no item is provided, or the "none" item is selected
            EnumItemRow r = (EnumItemRow)lb.SelectedItem;
            // No selection returns null and clears the validation; otherwise a new descriptor is
            // built from the chosen item value.
            return r == null ? null : QuestionnaireFactory.Instance.CreateValidationDescriptor(r.ItemValue);
        }

        private ListBox _CreateDropDown(IValidationDescriptor value)
        {
            ListBox lb = new ListBox();
            EnumItemRow[] items = EnumerationFacade.Instance.GetLocalizedItems("validationtype");
            lb.Items.AddRange(items);
            lb.DisplayMember = "ItemName";

            if (value != null)
            {
                // The current validation is preselected by matching its function name against item
                // values; an unmatched name leaves nothing selected.
                int selectID = -1;
                for (int i = 0; i < items.Length; i++)
                {
                    EnumItemRow r = items[i];
                    if (r.ItemValue != value.FunctionName) continue;
                    selectID = i;
                    break;
                }
                if (selectID != -1)
                {
                    lb.SelectedIndex = selectID;
                }
            }

            return lb;
        }

        private void control_MouseUp(object sender, MouseEventArgs e)
        {
            _service.CloseDropDown();
        }
    }
}

/*
 * Property grid editor for receipt definitions; the subclass supplies the dialog through
 * GetDialog. A receipt value preloads the dialog's export type and its text, and a confirmed
 * dialog yields a new receipt built from the dialog's chosen type and text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Editors
{
    /// <summary>
    /// Property-grid editor of a receipt definition: the dialog opens on the receipt's export type
    /// and returns the edited data with the type chosen in it.
    /// </summary>
    internal abstract class ReceiptFormdataUITypeEditorBase : FormdataUITypeEditorBase
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            // Without the editor service no dialog can be shown, so the value comes back
            // unchanged.
            if (service == null)
            {
                return value;
            }
            var receipt = value as ReceiptExportDataInformation;
            using (FormDataEditor dialog = GetDialog(context, service))
            {
                // A value that is not a receipt, including null, leaves the dialog at its
                // defaults, but a confirmed edit still returns a new receipt.
                if (receipt != null)
                {
                    dialog.SetBuilderValidatorOnType(receipt.Type);
                    // Null receipt data is shown as empty text.
                    dialog.Formdata = receipt.ReceipExportData ?? string.Empty;
                }
                // Any result other than OK returns the original value untouched.
                if (service.ShowDialog(dialog) != DialogResult.OK)
                {
                    return value;
                }
                // A new object is returned, and the original receipt is never modified.
                return new ReceiptExportDataInformation
                {
                    Type = dialog.GetBuilderValidator().Type,
                    ReceipExportData = dialog.Formdata
                };
            }
        }
    }
}

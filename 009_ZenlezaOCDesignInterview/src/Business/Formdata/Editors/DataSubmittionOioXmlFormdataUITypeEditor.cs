/*
 * Supplies the property-grid editor dialog for a data submission activity's OIO XML form data. The
 * builder is supplied through a factory delegate, so the root lookup and server info query run
 * only when the delegate is invoked, and the output is paired with an
 * XsltTransformFormDataValidator.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;

using Zenleza.DataExport;

using Zenleza.OC.Design.Interview.Business.Formdata.Builders;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Editors
{
    internal class DataSubmittionOioXmlFormdataUITypeEditor : FormdataUITypeEditorBase
    {
        protected override FormDataEditor GetDialog(ITypeDescriptorContext context, IWindowsFormsEditorService service)
        {
            IDataSubmittionActivity activity = (IDataSubmittionActivity)context.Instance;

            Func<FormdataBuilder> builderFunc =
                () =>
                {
                    var defaultContentEnvironment = GetServerInfo(((Nodes.INode)activity).FindRoot());

                    // When the root node yields no server info, the factory returns null instead
                    // of a builder.
                    return defaultContentEnvironment == null ? null :
                        new DataSubmittionActivityOioAssemblerFormDataBuilder( activity
                        , defaultContentEnvironment, true) { IndentOutput = true };
                };

            FormDataEditor.BuilderValidatorPair mainBuilderValidatorPair = new FormDataEditor.BuilderValidatorPair(builderFunc, new XsltTransformFormDataValidator());

            return new FormDataEditor(mainBuilderValidatorPair, new FormDataEditor.BuilderValidatorPair[] { });

        }
    }
}

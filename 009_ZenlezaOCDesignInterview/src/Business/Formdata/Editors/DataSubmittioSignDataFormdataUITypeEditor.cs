/*
 * Supplies the dialog used to edit a data submission activity's sign-data form data. The builder
 * is created inside a function handed to the dialog rather than up front, and no validator is
 * passed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using Zenleza.OC.Design.Interview.Business.Formdata.Builders;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;


namespace Zenleza.OC.Design.Interview.Business.Formdata.Editors
{
    internal class DataSubmittioSignDataFormdataUITypeEditor : FormdataUITypeEditorBase
    {
        protected override FormDataEditor GetDialog(ITypeDescriptorContext context,IWindowsFormsEditorService service)
        {
            var node = (IDataSubmittionActivity)context.Instance;

            // The builder looks up the server environment of the node's root when it is invoked,
            // so it reflects the tree at that moment.
            Func<FormdataBuilder> builderFunction = () => {
            	              	IContentEnvironment<IContentItem> environment = GetServerInfo(node.FindRoot());
				// With no server environment there is nothing to build, so the function returns
				// null instead of a builder.
				if (environment == null)
				{
					return null;
				}
				return new SigndataFormdataBuilder(node, environment, null, true) { IndentOutput = true };
            };

            return new FormDataEditor(new FormDataEditor.BuilderValidatorPair(builderFunction, null));
        }
    }
}

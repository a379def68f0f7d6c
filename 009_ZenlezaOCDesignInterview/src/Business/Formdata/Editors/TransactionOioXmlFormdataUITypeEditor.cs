/*
 * Supplies the dialog for editing a transaction's OIO XML export data. It pairs a deferred builder
 * factory for the edited transaction with an XSLT transform validator and wraps the pair in a
 * FormDataEditor.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using Zenleza.DataExport;
using Zenleza.DataExport.XmlSchema;
using Zenleza.OC.Design.Interview.Business.Formdata.Builders;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Editors
{
	class TransactionOioXmlFormdataUITypeEditor : FormdataUITypeEditorBase
	{
		protected override FormDataEditor GetDialog(ITypeDescriptorContext context, IWindowsFormsEditorService service)
		{
			var transaction = (ITransaction)context.Instance;

			// The builder is only built when this delegate runs, so the server info is looked up
			// from the transaction's root node at that moment. When no content environment is
			// found, null is returned instead of a builder.
			Func<FormdataBuilder> getBuilder = delegate()
			{
				var contentEnvironment = GetServerInfo(((INode)transaction).FindRoot());
				if (contentEnvironment == null)
				{
					return null;
				}
				return new TransactionOioAssemblerFormDataBuilder(transaction, contentEnvironment, true) { IndentOutput = true };
			};

			var xsltValidator = new XsltTransformFormDataValidator();

			var primaryPair = new FormDataEditor.BuilderValidatorPair(getBuilder, xsltValidator);
			return new FormDataEditor(primaryPair);
		}
	}
}

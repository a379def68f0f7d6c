/*
 * Builds the HtmlMerge formdata definition for a data submission activity's receipt. If auto
 * generation is forced, or the activity's receipt type is not Custom, it fills an
 * HtmlMergeFormData from the activity, its nearest transaction ancestor and its data collection
 * activities, then serializes that to an XML string. Otherwise it uses the activity's stored
 * receipt export data as it is. IndentOutput only affects the generated XML, and must be set
 * before Build runs.
 */
using System.Xml;
using Zenleza.DataExport.HtmlMerge;
using Zenleza.DataExport.HtmlMerge.Formdata;
using System;
using System.Globalization;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;
using System.Text;
using Zenleza.DataExport;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Builders
{
    internal class HtmlMergeFormdataBuilder : FormdataBuilder
    {
        /// <summary>
        /// When true, Build generates XML even if the activity is set to a Custom receipt.
        /// </summary>
        private readonly bool forceAuto;

        /// <summary>
        /// Defaults to not forcing auto generation.
        /// </summary>
        public HtmlMergeFormdataBuilder(IDataSubmittionActivity activity)
            : this(activity, false) { }

        public HtmlMergeFormdataBuilder(IDataSubmittionActivity activity, bool forceAuto)
        {
            Activity = activity;
            this.forceAuto = forceAuto;
        }

        public IDataSubmittionActivity Activity { get; set; }
        /// <summary>
        /// Also used as the ContentId name of the built definition.
        /// </summary>
        public override string Name
        {
            get { return Activity.ReceiptExportName; }
        }

        public override FormdataDefinition Build()
        {
            string outputXml;
            if (forceAuto || (Activity.AutoGenerateReceipt != GenerateReceiptType.Custom))
            {
                // The lowercased enum name is both the OutputFormat and the file extension, so a
                // value named Pdf gives "Name (Receipt).pdf".
                string outputFormat = Activity.ReceiptOutputFormat.ToString().ToLower();

                // Any URL source other than Literal takes the variable value, but the interpret
                // flag is true only for Variable.
                var formData = new HtmlMergeFormData(new FormData())
                    {
                        DefaultFileName = Activity.Text + " (Receipt)." + outputFormat,
                        ActivityId = Activity.Id,
                        ActivityText = Activity.Text,
                        ActivityDescription = Activity.Description,
                        ActivityNamespace = Activity.Namespace,
                        WorkflowName = Activity.FindRoot().ContentId.Name,
                        InterpretCssUrlAsVariable = (Activity.CssUrlSource == StringSource.Variable),
                        CssUrl = (Activity.CssUrlSource == StringSource.Literal)
                                     ? Activity.CssUrl
                                     : Activity.CssUrlVariable,
                        InterpretLogoUrlAsVariable = (Activity.LogoUrlSource == StringSource.Variable),
                        LogoUrl = (Activity.LogoUrlSource == StringSource.Literal)
                                                ? Activity.LogoUrlLiteral
                                                : Activity.LogoUrlVariable,
                        OutputFormat = outputFormat
                    };

                string formId = string.Empty;

                // The first transaction ancestor in GetAncestors order supplies the form id,
                // formatted with invariant culture. If there is none, the id stays empty.
                foreach (INode ancestor in Activity.GetAncestors())
                {
                    ITransaction transaction = ancestor as ITransaction;
                    if (transaction != null)
                    {
                        formId = (transaction).FormId.ToString(CultureInfo.InvariantCulture);
                        break;
                    }
                }

                formData.TransactionFormId = formId;

                // Each data collection activity adds one document that carries only its receipt
                // export name.
                foreach (IDataCollectionActivity dataCollector in Activity.DataCollectionActivities)
                {
                    string name = dataCollector.ReceiptExportName;
                    formData.Documents.Add(new ExportDocument(null, name, null));
                }

                var stringBuilder = new StringBuilder();
                // The writer is disposed before the builder is read, so all written XML is flushed
                // into it.
                using (var writer = new HtmlMergeFormDataWriter(
                    XmlWriter.Create(stringBuilder,
                        new XmlWriterSettings
                            {
                                Indent = IndentOutput
                            }
                        )))
                {
                    writer.Write(formData);
                }

                outputXml = stringBuilder.ToString();
            }
            else
            {
                outputXml = Activity.ReceiptExportData.ReceipExportData;
            }

            // Only the Custom branch can give null here, and then no definition is returned.
            if (outputXml != null)
            {
                return new FormdataDefinition(Name, "HtmlMerge", outputXml, new ContentId(Name, ContentTypeIds.Formdata));
            }
            else return null;
        }

        public bool IndentOutput { get; set; }
    }
}

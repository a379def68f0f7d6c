using System.Collections.Generic;
using System.Linq;
using Zenleza.OC.Design.Interview.Business.Formdata.Generators;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Common;

namespace Zenleza.OC.Design.Interview.Business.Formdata
{
    /// <summary>
    /// Generates the form data definitions of questionnaires for the export server, one per type
    /// asked for: afterburner, sign data, receipt, aggregate, aggregate receipt and XSLT receipt.
    /// </summary>
    public static class Generator
    {
        /// <param name="namespacesByQuestionnaire">The questionnaires with the namespace URI of their form data.</param>
        /// <param name="namespaceInfo">The namespace of the form data.</param>
        /// <param name="config">The generator settings.</param>
        /// <param name="formId">The form id the definition names are derived from.</param>
        /// <param name="title">The title of the form.</param>
        /// <param name="partName">The part of the form, or null for a whole form.</param>
        /// <param name="fragment">True when the aggregate covers a fragment of a form.</param>
        /// <param name="types">The definitions to generate.</param>
        /// <param name="exportToPdf">True when the XSLT receipt is turned into PDF.</param>
        /// <param name="xsltStylesheet">The XSLT receipt stylesheet content, or null to refer to it by name.</param>
        /// <param name="xsltStylesheetName">The name of the XSLT receipt stylesheet.</param>
        public static IEnumerable<FormdataDefinition> Generate(
            IDictionary<IQuestionnaire, string> namespacesByQuestionnaire,
            NamespaceInfo namespaceInfo,
            FormdataGeneratorConfig config,
            string formId,
            string title,
            string partName,
            bool fragment,
            FormdataTypes types,
            bool exportToPdf,
            string xsltStylesheet,
            string xsltStylesheetName)
        {
            var questionnaires = namespacesByQuestionnaire.Keys.ToList();
            var result = new List<FormdataDefinition>();
            if ((types & FormdataTypes.Afterburner) != 0)
            {
                result.Add(new AfterburnerGenerator().Generate(questionnaires, formId, partName, config, namespaceInfo));
            }
            if ((types & FormdataTypes.SignData) != 0)
            {
                result.Add(new SigndataGenerator().Generate(questionnaires, config, formId, partName));
            }
            if ((types & FormdataTypes.Receipt) != 0)
            {
                result.Add(new ReceiptGenerator().Generate(questionnaires, config, namespaceInfo, formId, title, partName));
            }
            if ((types & FormdataTypes.Aggregate) != 0)
            {
                result.Add(new AggregateGenerator().Generate(formId, partName, fragment));
            }
            if ((types & FormdataTypes.AggregateReceipt) != 0)
            {
                result.Add(new AggregateReceiptGenerator().Generate(formId, partName));
            }
            if ((types & FormdataTypes.XsltReceipt) != 0)
            {
                result.Add(new XsltReceiptGenerator().Generate(namespacesByQuestionnaire, exportToPdf, namespaceInfo.AuthorityName, title, xsltStylesheet, xsltStylesheetName, formId, partName));
            }
            return result;
        }
    }
}

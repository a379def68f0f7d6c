/*
 * Reads the schema export form from XML by extending the base parser with three optional
 * attributes of xt:Input in the export namespace. Each has a fallback: an empty qualified name, an
 * empty culture, and true for the flag.
 */
using System;
using System.Xml;

namespace Zenleza.DataExport.XmlSchema
{
    public class SchemaFormDataParser : FormDataParserBase<SchemaFormData>
    {
        public SchemaFormDataParser(IExportFacade exportFacade)
            : base(exportFacade)
        {
        }

        public SchemaFormDataParser(DocumentFactory documentFactory)
            : base(documentFactory)
        {
        }

        protected override string GetNamespace()
        {
            return "http://www.zenleza.com/Exports/SchemaExport";
        }

        public override SchemaFormData Parse(XmlNode node)
        {
            // The base parse fills the common fields, including the documents; this override then
            // adds the export-specific ones.
            SchemaFormData formData = base.Parse(node);

            var namespaceManager = new XmlNamespaceManager(new NameTable());
            namespaceManager.AddNamespace("xt", GetNamespace());

            // The xt prefix is bound in a local namespace manager, so the form's own prefix for
            // the namespace does not matter.
            XmlNode rootElementNode = node.SelectSingleNode("xt:Input/@rootElementName", namespaceManager);
            if (rootElementNode != null)
            {
                if (rootElementNode.Value.Contains(":"))
                {
                    // Splits at the last colon, so tns:Order gives name Order with tns stored in
                    // the qualified name's namespace slot, and a:b:c gives name c with a:b in that
                    // slot.
                    var colonIndex = rootElementNode.Value.LastIndexOf(":");
                    var prefix = rootElementNode.Value.Substring(0, colonIndex);
                    var value = rootElementNode.Value.Substring(colonIndex + 1);
                    formData.RootElementName = new XmlQualifiedName(value, prefix);
                }
                else
                {
                    formData.RootElementName = new XmlQualifiedName(rootElementNode.Value);
                }
            }
            else
            {
                // Export compares against Empty to decide whether to read the root element from
                // the schema instead.
                formData.RootElementName = XmlQualifiedName.Empty;
            }

            XmlNode cultureNameNode = node.SelectSingleNode("xt:Input/@cultureName", namespaceManager);
            // An empty culture makes Export fall back to the configured default culture.
            formData.CultureName = cultureNameNode != null ? cultureNameNode.Value : string.Empty;

            XmlNode expectRootElementInProjectVariablesNode = node.SelectSingleNode("xt:Input/@expectRootElementInProjectVariables", namespaceManager);
            bool expectRootElementInProjectVariablesValue;
            // bool.TryParse accepts True or false in any case; an absent value or one like yes or
            // 1 falls through to true.
            if (expectRootElementInProjectVariablesNode != null && bool.TryParse(expectRootElementInProjectVariablesNode.Value, out expectRootElementInProjectVariablesValue))
            {
                formData.ExpectRootElementInProjectVariables = expectRootElementInProjectVariablesValue;
            }
            else
            {
                formData.ExpectRootElementInProjectVariables = true;
            }

            return formData;
        }
    }
}

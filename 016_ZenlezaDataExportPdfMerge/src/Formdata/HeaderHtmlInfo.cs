/*
 * Reads the header settings of a merge request from form-data XML into a plain holder, and later
 * puts project variable values into the header markup. GetHeaderHtmlInfo reads every value from
 * fixed paths under the document root, so the node passed in only supplies the document, and the
 * namespace manager must map the "fd" prefix. ReplaceProjectVariableTags rewrites HeaderHtml in
 * place, and the plug-in calls it before the header is stamped onto the PDF.
 */
using System.Collections.Generic;
using System.Xml;
using Zenleza.DataExport.PdfServer2Reference;

namespace Zenleza.DataExport.PdfMerge.Formdata
{
    public class HeaderHtmlInfo
    {
        public bool EnableHeaderHtml { get; set; }
        public string HeaderHtml { get; set; }
        public Zenleza.DataExport.PdfServer2Reference.HeaderSetting HeaderSetting { get; set; }

        public static HeaderHtmlInfo GetHeaderHtmlInfo(XmlNode node, XmlNamespaceManager namespaceManager)
        {
            HeaderHtmlInfo headerHtmlInfo = new HeaderHtmlInfo();
            try
            {
                // The path starts with "/", so it is evaluated from the document root whichever
                // node is passed.
                XmlNode headerHtmlNode = node.SelectSingleNode("/fd:PdfMerge/fd:Output/fd:HeaderHtml", namespaceManager);
                        
                // A missing HeaderHtml element, or any missing attribute or child below it, throws
                // NullReferenceException, which the catch turns into null. An unparsable value
                // such as Enable="yes" or Height="abc" throws FormatException instead, and that is
                // not caught.
                headerHtmlInfo.EnableHeaderHtml = bool.Parse(headerHtmlNode.Attributes["Enable"].Value);
                // InnerXml keeps the child markup, so HTML nested in HeaderContent, for example
                // <b>Title</b>, is carried as a string.
                headerHtmlInfo.HeaderHtml = headerHtmlNode.SelectSingleNode("fd:HeaderContent", namespaceManager).InnerXml;
               
                XmlNode headerSettingNode = headerHtmlNode.SelectSingleNode("fd:HeaderSetting", namespaceManager);
                headerHtmlInfo.HeaderSetting = new HeaderSetting()
                                                    {
                                                        Height = System.Convert.ToInt32(headerSettingNode.Attributes["Height"].Value),
                                                        LeftMargin = System.Convert.ToInt32(headerSettingNode.Attributes["LeftMargin"].Value),
                                                        RightMargin = System.Convert.ToInt32(headerSettingNode.Attributes["RightMargin"].Value),
                                                        TopMargin = System.Convert.ToInt32(headerSettingNode.Attributes["TopMargin"].Value),
                                                    };

                return headerHtmlInfo;
            }
            catch (System.NullReferenceException)
            {
                // Callers get null rather than a partly filled object, and PdfMergeFormData then
                // reports the header as disabled.
                return null;
            }
        }

        public void ReplaceProjectVariableTags(IDictionary<string, string> projectVariables)
        {
            // Substitution is skipped when the header is disabled or its markup is empty.
            if (EnableHeaderHtml && !string.IsNullOrEmpty(HeaderHtml))
            {
                HeaderHtml = ProjectVariableTagReplacer.ReplaceProjectVariableTagsWithValues(HeaderHtml, projectVariables);
            }
        }
    }
}

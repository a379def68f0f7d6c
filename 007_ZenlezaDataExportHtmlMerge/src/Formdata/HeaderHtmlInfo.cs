/*
 * Reads the header block of an HtmlMerge form-data document and prepares its HTML for output.
 * GetHeaderHtmlInfo takes the enable and RepeatOnAllPages flags and the content from HeaderHtml,
 * and the height from HeaderSetting. It takes the left, right and top margins from Output. A
 * missing node or attribute returns null. ConstructHeaderHtml then fills project-variable tags,
 * and for PDF it first makes image sources absolute. Only a PDF header that repeats on all pages
 * is wrapped into a complete page, because HtmlBuilder stamps that one onto every page; any other
 * header stays a fragment inside the body.
 */
using System.Collections.Generic;
using System.Xml;
using Zenleza.DataExport.PdfServer2Reference;

namespace Zenleza.DataExport.HtmlMerge.Formdata
{
    public class HeaderHtmlInfo
    {
        public bool EnableHeaderHtml { get; set; }

        public bool RepeatOnAllPages { get; set; }

        public string HeaderHtml { get; set; }
        public HeaderSetting HeaderSetting { get; set; }


        public static HeaderHtmlInfo GetHeaderHtmlInfo(XmlNode node, XmlNamespaceManager namespaceManager)
        {
            var headerHtmlInformation = new HeaderHtmlInfo();
            try
            {
                var outputNode = node.SelectSingleNode("/fd:HtmlMerge/fd:Output",namespaceManager);
                var headerhtmlNode = node.SelectSingleNode("/fd:HtmlMerge/fd:Output/fd:HeaderHtml", namespaceManager);

                headerHtmlInformation.EnableHeaderHtml = bool.Parse(headerhtmlNode.Attributes["Enable"].Value);
                headerHtmlInformation.HeaderHtml = headerhtmlNode.SelectSingleNode("fd:HeaderContent",namespaceManager).InnerXml;
                // This attribute is required even when Enable is false; if it is missing, the
                // reader returns null.
                headerHtmlInformation.RepeatOnAllPages = bool.Parse(headerhtmlNode.Attributes["RepeatOnAllPages"].Value);
                var headerSettingNode = headerhtmlNode.SelectSingleNode("fd:HeaderSetting", namespaceManager);
                headerHtmlInformation.HeaderSetting = new HeaderSetting {Height = System.Convert.ToInt32(headerSettingNode.Attributes["Height"].Value), LeftMargin = System.Convert.ToInt32(outputNode.Attributes["LeftMargin"].Value), RightMargin = System.Convert.ToInt32(outputNode.Attributes["RightMargin"].Value), TopMargin = System.Convert.ToInt32(outputNode.Attributes["TopMargin"].Value)};
                return headerHtmlInformation;
            }
            catch (System.NullReferenceException)
            {
                return null;
            }
        }



        public void ConstructHeaderHtml(IDictionary<string, string> projectVariables, string htmlHead, string htmlFoot,string format)
        {
            if(EnableHeaderHtml && !string.IsNullOrEmpty(HeaderHtml))
            {
                string headerHtml;
                // ReplaceImageSrc parses the header as XML, so for PDF the header content must be
                // well-formed with a single root element.
                if (format.ToLower() == "pdf")
                {
                    headerHtml = ProjectVariableTagReplacer.ReplaceImageSrc(HeaderHtml);
                }
                else
                {
                    headerHtml = HeaderHtml;
                }
                // Image sources are prefixed before variables are filled. A src written as a
                // placeholder therefore ends up as the host prefix followed by the variable's
                // value.
                var result = ProjectVariableTagReplacer.ReplaceProjectVariableTagsWithValues(projectVariables, headerHtml);
                // Example: RepeatOnAllPages true with format "PDF" gives a wrapped page. With
                // "Html" the result stays a fragment even when RepeatOnAllPages is true.
                if (RepeatOnAllPages && format.ToLower() == "pdf")
                {
                    HeaderHtml = htmlHead + result + htmlFoot;
                }
                else
                {
                    HeaderHtml = result;
                }
                
            }
        }
    }
}

/*
 * Reads the footer block of an HtmlMerge form-data XML document into an object, and later turns
 * its HTML into finished markup for output. GetFooterHtmlInfo takes the enable flag, the footer
 * content and the footer height from the FooterHtml element. It takes the side and bottom margins
 * from the shared Output element. When page numbers are enabled, their band height is added to the
 * bottom margin, so the footer sits above the numbers. A missing node or attribute makes the parse
 * return null instead of a partial object. ConstructFooterHtml runs after parsing: it fills
 * project-variable tags and, for formats other than HTML, wraps the footer in a full page head and
 * foot.
 */
using System.Collections.Generic;
using System.Xml;
using Zenleza.DataExport.PdfServer2Reference;

namespace Zenleza.DataExport.HtmlMerge.Formdata
{
    public class FooterHtmlInfo
    {
        public bool EnableFooterHtml { get; set; }
        /// <summary>
        /// Holds the raw inner XML of FooterContent after parsing. ConstructFooterHtml overwrites
        /// it with the finished markup.
        /// </summary>
        public string FooterHtml { get; set; }
        public FooterSetting FooterSetting { get; set; }

        /// <summary>
        /// The XPath expressions are absolute, so they are evaluated from the root of the document
        /// that holds node. The fd prefix must already be bound in namespaceManager.
        /// </summary>
        public static FooterHtmlInfo GetFooterHtmlInfo(XmlNode node, XmlNamespaceManager namespaceManager)
        {
            var footerHtmlInformation = new FooterHtmlInfo();
            try
            {
                var outputNode = node.SelectSingleNode("/fd:HtmlMerge/fd:Output",namespaceManager);
                var footerhtmlNode = node.SelectSingleNode("/fd:HtmlMerge/fd:Output/fd:FooterHtml", namespaceManager);
                
                // bool.Parse accepts only true or false, in any letter case. Other text throws
                // FormatException, which is not caught here; only a missing node or attribute
                // leads to null.
                footerHtmlInformation.EnableFooterHtml = bool.Parse(footerhtmlNode.Attributes["Enable"].Value);
                // InnerXml keeps the child markup as a string, so the footer's HTML elements
                // survive as text.
                footerHtmlInformation.FooterHtml = footerhtmlNode.SelectSingleNode("fd:FooterContent",namespaceManager).InnerXml;
                var footerSettingNode = footerhtmlNode.SelectSingleNode("fd:FooterSetting",namespaceManager);
                footerHtmlInformation.FooterSetting = new FooterSetting
                                                          {
                                                              Height = System.Convert.ToInt32(footerSettingNode.Attributes["Height"].Value),
                                                              LeftMargin = System.Convert.ToInt32(outputNode.Attributes["LeftMargin"].Value),
                                                              RightMargin = System.Convert.ToInt32(outputNode.Attributes["RightMargin"].Value),
                                                              BottomMargin = System.Convert.ToInt32(outputNode.Attributes["BottomMargin"].Value)+GetPageNumberHeight(outputNode,namespaceManager)
                                                          };
                return footerHtmlInformation;
            }
            catch (System.NullReferenceException)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the page-number band height only when the PageNumber element exists, its Enable
        /// is true and PageNumberFooterSetting exists; otherwise it returns 0. A PageNumber element
        /// without an Enable attribute raises NullReferenceException, which the caller catches, so
        /// the whole footer result becomes null.
        /// </summary>
        private static int GetPageNumberHeight(XmlNode outputElement, XmlNamespaceManager namespaceManager)
        {
            var pageNumberNode = outputElement.SelectSingleNode("fd:PageNumber", namespaceManager);
            if(pageNumberNode!=null && pageNumberNode.Attributes!=null && bool.Parse(pageNumberNode.Attributes["Enable"].Value))
            {
                var pageNumberFooterSetting = pageNumberNode.SelectSingleNode("fd:PageNumberFooterSetting",namespaceManager);
                if (pageNumberFooterSetting != null && pageNumberFooterSetting.Attributes != null)
                {
                    return System.Convert.ToInt32(pageNumberFooterSetting.Attributes["Height"].Value);
                    
                }
            }
            return 0;
        }


        public void ConstructFooterHtml(IDictionary<string, string> projectVariables, string htmlHead, string htmlFoot,string format)
        {
            // Does nothing when the footer is disabled or empty, so a parsed footer keeps its raw
            // content in that case.
            if(EnableFooterHtml && !string.IsNullOrEmpty(FooterHtml))
            {
                var result = ProjectVariableTagReplacer.ReplaceProjectVariableTagsWithValues(projectVariables, FooterHtml);
                // The comparison lowercases format, so "HTML" and "Html" also keep the bare
                // fragment, which GetHtmlBytes places inside the page body. Any other format gets
                // a standalone page, which HtmlBuilder hands to the PDF service's footer stamping.
                if(format.ToLower() == "html")
                {
                    FooterHtml = result;
                }
                else
                {
                    FooterHtml = htmlHead + result + htmlFoot;
                }

            }
        }
    }
}

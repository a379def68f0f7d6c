/*
 * Reads page-numbering settings from the PageNumber element under Output: whether numbering is on,
 * the font name and size, and a footer band with alignment and height. The left, right and bottom
 * margins come from Output, so the numbers line up with the page edges the footer uses. As with
 * the header and footer readers, a missing node or attribute returns null, which HtmlMergeFormData
 * turns into numbering switched off.
 */
using System;
using System.Xml;
using Zenleza.DataExport.PdfServer2Reference;

namespace Zenleza.DataExport.HtmlMerge.Formdata
{
    public class PageNumberInfo
    {
        public bool EnablePageNumbers { get; set; }
        public Font PageNumberFont { get; set; }
        public FooterSetting PageNumberFooterSetting { get; set; }

        public static PageNumberInfo GetPageNumberInformation(XmlNode node, XmlNamespaceManager namespaceManager)
        {
            var pageNumberInformation = new PageNumberInfo();
            try
            {
                var outputNode = node.SelectSingleNode("/fd:HtmlMerge/fd:Output",namespaceManager);
                var pageNumberNode = node.SelectSingleNode("/fd:HtmlMerge/fd:Output/fd:PageNumber", namespaceManager);
                // Every attribute is read even when Enable is false. A disabled PageNumber element
                // still needs all of them, or the whole result is null.
                pageNumberInformation.EnablePageNumbers = Boolean.Parse(pageNumberNode.Attributes["Enable"].Value);
                // Convert.ToUInt32 throws OverflowException for a negative size such as "-1". That
                // exception is not caught, so it reaches the parser.
                pageNumberInformation.PageNumberFont = new Font {FontType = pageNumberNode.Attributes["FontType"].Value, FontSize = System.Convert.ToUInt32(pageNumberNode.Attributes["FontSize"].Value)};
                var pageNumberFooterSettings = pageNumberNode.SelectSingleNode("fd:PageNumberFooterSetting",namespaceManager);
                pageNumberInformation.PageNumberFooterSetting = new FooterSetting
                                                                    {
                                                                        BottomMargin = System.Convert.ToInt32(outputNode.Attributes["BottomMargin"].Value),
                                                                        FooterAlignment = (FooterAlignment)(Enum.Parse(typeof(FooterAlignment),pageNumberFooterSettings.Attributes["FooterAlignment"].Value)),
                                                                        Height = System.Convert.ToInt32(pageNumberFooterSettings.Attributes["Height"].Value),
                                                                        LeftMargin = System.Convert.ToInt32(outputNode.Attributes["LeftMargin"].Value),
                                                                        RightMargin = System.Convert.ToInt32(outputNode.Attributes["RightMargin"].Value)
                                                                    };
                return pageNumberInformation;
            }
            catch (NullReferenceException)
            {
                return null;
            }
            
        }
    }
}

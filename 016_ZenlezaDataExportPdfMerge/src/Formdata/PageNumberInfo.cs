/*
 * Reads the page-number settings (enable flag, font and footer layout) from form-data XML into a
 * holder that the builder uses to stamp page numbers. Like the header reader, it queries a fixed
 * absolute path, needs the "fd" prefix mapped in the namespace manager, and returns null when a
 * required element or attribute is missing.
 */
using System;
using System.Xml;
using Zenleza.DataExport.PdfServer2Reference;

namespace Zenleza.DataExport.PdfMerge.Formdata
{
    public class PageNumberInfo
    {
        public bool EnablePageNumbers { get; set; }
        public Font PageNumberFont { get; set; }
        public FooterSetting PageNumberFooterSetting { get; set; }
        
        public static PageNumberInfo GetPageNumberInformation(XmlNode node, XmlNamespaceManager namespaceManager)
		{
			PageNumberInfo pageNumberInfo = new PageNumberInfo();
            
            try
			{
                // The path is absolute, so the result does not depend on which node inside the
                // document is passed.
                XmlNode pageNumberNode = node.SelectSingleNode("/fd:PdfMerge/fd:Output/fd:PageNumber", namespaceManager);
                
                // Boolean.Parse accepts only "True" or "False", ignoring case and surrounding
                // whitespace. Any other value throws FormatException, which escapes this method.
                pageNumberInfo.EnablePageNumbers = Boolean.Parse(pageNumberNode.Attributes["Enable"].Value);
                
                pageNumberInfo.PageNumberFont = new Font()
                                                    {
                                                        FontType = pageNumberNode.Attributes["FontType"].Value, 
                                                        FontSize = Convert.ToUInt32(pageNumberNode.Attributes["FontSize"].Value)
                                                    };

                
                XmlNode footerSettingNode = pageNumberNode.SelectSingleNode("fd:FooterSetting", namespaceManager);
                
                pageNumberInfo.PageNumberFooterSetting = new FooterSetting()
                                                                {
                                                                   BottomMargin = Convert.ToInt32(footerSettingNode.Attributes["BottomMargin"].Value),
                                                                    FooterAlignment = (FooterAlignment)Enum.Parse(typeof(FooterAlignment), footerSettingNode.Attributes["FooterAlignment"].Value),
                                                                    Height = Convert.ToInt32(footerSettingNode.Attributes["Height"].Value),
                                                                    LeftMargin = Convert.ToInt32(footerSettingNode.Attributes["LeftMargin"].Value),
                                                                    RightMargin = Convert.ToInt32(footerSettingNode.Attributes["RightMargin"].Value)
                                                                };
               
                return pageNumberInfo;
			}
			catch (NullReferenceException)
			{
				// Only missing nodes or attributes end up here, and PdfMergeFormData maps the null
				// to disabled page numbers.
				return null;
			}
		}
    }
}

/*
 * Reads the Output element's attributes into one object: format, stylesheet address, title and the
 * four margins. Unlike the header, footer and page-number readers, GetOutputFormatInfo catches
 * nothing. A missing Output element yields an object with default values. A present Output element
 * that lacks any of these attributes throws NullReferenceException to the caller. For PDF, the
 * stylesheet address is resolved against a fixed local-host base, so a relative path becomes
 * absolute for the PDF server.
 */
using System;
using System.Xml;

namespace Zenleza.DataExport.HtmlMerge.Formdata
{
    public class OutputFormatInfo
    {
        public string Title { get; set; }
        public string Format { get; set; }
        public Uri CssUrl { get; set; }

        public int TopMargin { get; set; }
        public int BottomMargin { get; set; }
        public int RightMargin { get; set; }
        public int LeftMargin { get; set; }

        public static OutputFormatInfo GetOutputFormatInfo(XmlNode node, XmlNamespaceManager namespaceManager)
        {
            var outputFormatInformation = new OutputFormatInfo();
            var outputNode = node.SelectSingleNode("/fd:HtmlMerge/fd:Output",namespaceManager);
            // Without an Output element, Format, Title and CssUrl stay null and the margins stay
            // 0.
            if (outputNode != null && outputNode.Attributes != null)
            {
                outputFormatInformation.Format = outputNode.Attributes["format"].Value;
                outputFormatInformation.CssUrl = GetCssUrl(outputNode.Attributes["CssUrl"].Value, outputNode.Attributes["format"].Value);
                outputFormatInformation.Title = outputNode.Attributes["title"].Value;
                // Convert.ToInt32 throws FormatException for text that is not a number.
                outputFormatInformation.LeftMargin = System.Convert.ToInt32(outputNode.Attributes["LeftMargin"].Value);
                outputFormatInformation.RightMargin = System.Convert.ToInt32(outputNode.Attributes["RightMargin"].Value);
                outputFormatInformation.BottomMargin = System.Convert.ToInt32(outputNode.Attributes["BottomMargin"].Value);
                outputFormatInformation.TopMargin = System.Convert.ToInt32(outputNode.Attributes["TopMargin"].Value);
            }
            return outputFormatInformation;
        }

        /// <summary>
        /// format is lowercased before the comparison, so "PDF" and "pdf" both take the PDF branch.
        /// </summary>
        private static Uri GetCssUrl(string cssUrl, string format)
        {
            if (format.ToLower() == "pdf")
            {
                const string baseUrl = "http://127.0.0.1";
                // An absolute cssUrl ignores the base and comes back unchanged. A relative one,
                // such as styles/site.css, becomes that path on the local host.
                return new Uri(new Uri(baseUrl), new Uri(cssUrl, UriKind.RelativeOrAbsolute));
            }
            return new Uri(cssUrl, UriKind.RelativeOrAbsolute);
        }
    }
}

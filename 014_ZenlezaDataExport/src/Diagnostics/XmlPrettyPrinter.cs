#region

using System.Text;
using System.Xml;

#endregion

namespace Zenleza.DataExport.Diagnostics {
    /// <summary>
    /// Nice wrapper for the <see cref="XmlWriter"/> to generates pretty printed XML.
    /// </summary>
	public class XmlPrettyPrinter {
        /// <summary>
        /// Constructs a pretty printer for the given DOM.
        /// </summary>
        /// <param name="dom">The DOM to pretty print.</param>
		public XmlPrettyPrinter(XmlNode dom) {
			if (dom == null) {
				throw new System.ArgumentNullException("dom");
			}
			Dom = dom;
		}

        /// <summary>
		/// Gets or sets the <see cref="XmlNode"/> to pretty print.
        /// </summary>
        /// <value>The DOM to pretty print.</value>
		public XmlNode Dom { get; set; }

        /// <summary>
        /// Converts the DOM to it's string representation.
        /// </summary>
        /// <returns>String representation.</returns>
		public override string ToString() {
			// The setter still allows null, so ToString then returns null.
			if (Dom != null) {
				var sb = new StringBuilder();
				// Auto conformance accepts fragments, since an element's children may form several
				// roots.
				using (var xmlwriter = XmlWriter.Create(sb, new XmlWriterSettings { Indent = true, ConformanceLevel = ConformanceLevel.Auto })) {
					// Only the children are written, so an element's own tag is left out.
					Dom.WriteContentTo(xmlwriter);
				}
				// Read only after the using block, whose disposal flushes the writer.
				return sb.ToString();
			}
			return null;
		}
	}
} 

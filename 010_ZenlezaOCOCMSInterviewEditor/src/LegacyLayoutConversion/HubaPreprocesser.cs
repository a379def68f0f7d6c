using System;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Xml;

using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.LegacyLayoutConversion
{
	/// <summary> Processing xml to make layout from HUBA capable of showing in OCED.
	///           The processor assume that <see cref="XmlDocument"/> was taken from
	///           <see cref="ILayoutableContainer.Layout"/> and preprocessed by
	///           <see cref="TablesInTablesPreprocessor"/>. </summary>
	public class HubaPreprocesser : IPreprocessor
	{
		//number of columns needed to show HUBA layout in OCED.
		private const int NOOFCOLUMNS = 35;

		#region IPreprocessor Members

		void IPreprocessor.Convert(XmlDocument layout, ILayoutableContainer container)
		{
			// Only tables whose first row spans fewer than 20 columns and that have a cell with a
			// width are rescaled. Tables already near the full grid are left alone.
			XmlNodeList tables = layout.SelectNodes("//table[(sum(tr[1]/td[@colspan]/@colspan) + count(tr[1]/td[not(@colspan)])) < 20 and tr/td[@width]]");
			foreach (XmlElement table in tables)
			{
				foreach (XmlElement tr in table.SelectNodes("tr"))
				{
					XmlNodeList tds = tr.SelectNodes("td");
					// A lone cell gets the full 35-column span whatever width it declares.
					if (tds.Count == 1)
					{//only one cell in table - expand it.
						((XmlElement)tds[0]).SetAttribute("colspan", NOOFCOLUMNS.ToString());
					}
					else
					{//expand td based on their witdh precentages.
						foreach (XmlElement td in tds)
						{
							string width = td.GetAttribute("width");
							if (!string.IsNullOrEmpty(width))
							{
								// Width is read as a percentage with the sign stripped, e.g. "40%"
								// gives 0.4 and a colspan of 14. Parsing uses the current culture
								// and throws on non-numeric widths.
								float percentage = float.Parse(width.Replace("%", string.Empty)) / 100;
								// Cells without a width keep their existing colspan, so a row's
								// spans need not add up to 35.
								td.SetAttribute("colspan", ((int)System.Math.Round(NOOFCOLUMNS * percentage, 0)).ToString());
							}
						}
					}
				}
			}
		}

		#endregion
	}
}

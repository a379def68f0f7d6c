/*
 * Converts a legacy layout fragment into the new XML layout format in several passes. The fragment
 * is wrapped in a root element and run through a case-conversion XSLT; for pages, two
 * preprocessors then rewrite that document before the main XSLT produces the result. In the
 * output, add elements create image and divider items in the container, and insert elements with
 * styles append them to matching nodes. Warning and rowid elements are copied into the caller's
 * collections, and the remaining document is returned as a string.
 */
using System;
using System.Collections;
using System.IO;
using System.Globalization;
using System.Reflection;
using System.Xml;
using System.Xml.Xsl;

using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Exceptions;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Interface.LayoutElements;

namespace Zenleza.OC.OCMS.InterviewEditor.LegacyLayoutConversion
{
	/// <summary>
	/// Conversion form xml representation of layout to new Xml format used in version 6.
	/// </summary>
	public sealed class LegacyLayoutConverter
	{
		private	static readonly XslCompiledTransform _mainXslt;
		private	static readonly XslCompiledTransform _caseConversion;

		private LegacyLayoutConverter()
		{
		}

		static LegacyLayoutConverter()
		{
			_mainXslt = new XslCompiledTransform();
			_caseConversion = new XslCompiledTransform();

			// Both stylesheets are loaded once, from a LegacyLayoutConversion folder beside the
			// executing assembly; if either fails to load, the static constructor throws and every
			// later use of the type fails with a TypeInitializationException.
			_mainXslt.Load(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "LegacyLayoutConversion", "Converter.xslt"));
			_caseConversion.Load(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "LegacyLayoutConversion", "CaseConversion.xslt"));
		}

		public static string Convert(string layout, ILayoutableContainer container, IList warnings,
			IDictionary rowIds, DefaultLayoutStore defaultLayout)
		{
			if (container == null)
				throw new ArgumentNullException("container");

			if (warnings == null)
				throw new ArgumentNullException("warnings");

			if (rowIds == null)
				throw new ArgumentNullException("rowIds");

			if (defaultLayout == null)
				throw new ArgumentNullException("defaultLayout");

			// The output collections are emptied before the empty-input check, so a null or
			// whitespace layout is returned unchanged with both collections left empty.
			warnings.Clear();
			rowIds.Clear();

			if (layout == null || layout.Trim().Length == 0)
				return layout;

			XmlDocument xmlDoc = new XmlDocument();
			// Wrapping in a root element lets a fragment with several top-level elements parse as
			// a single document.
			using (StringReader sr = new StringReader("<root>" + layout + "</root>"))
				using (XmlReader xr = XmlReader.Create(sr))
					using (MemoryStream sw = new MemoryStream())
					{
						//need to create new writer which will not close stream after writing
						var xws = new XmlWriterSettings();
						// CloseOutput is false so disposing the writer leaves the memory stream
						// open for the Load that reads it back.
						xws.CloseOutput = false;
						using (XmlWriter xw = XmlWriter.Create(sw, xws))
						{
							_caseConversion.Transform(xr, xw);
							sw.Position = 0;
							xmlDoc.Load(sw);
						}
					}


			if (container is IPage)
			{
				// The preprocessors run only for pages, in array order, each changing xmlDoc in
				// place before the main transform sees it.
				IPreprocessor[] arrPerpr = { new HubaPreprocesser(), new TablesInTablesPreprocessor(defaultLayout) };
				foreach (IPreprocessor preProc in arrPerpr)
				{
					preProc.Convert(xmlDoc, container);
				}
			}

			XmlDocument doc = new XmlDocument();
			using (MemoryStream newDocStream = new MemoryStream())
			{
				
				var xws = new XmlWriterSettings();
				xws.CloseOutput = false;
				using (XmlWriter xw = XmlWriter.Create(newDocStream, xws))
				{
					
					_mainXslt.Transform(xmlDoc, xw);
					newDocStream.Position = 0;
					doc.Load(newDocStream);
				}
			}

			XmlNodeList list = doc.DocumentElement.GetElementsByTagName("add");
			foreach (XmlElement element in list)
			{
				if (element.GetAttribute("name") != null)
				{
					if (element.GetAttribute("name") == "image")
					{
						// Captures the text after "url(" in a background-image declaration,
						// skipping spaces and an optional quote; for "background-image:url(a.gif)"
						// the match is "a.gif".
						System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"(?<=background\-image\s*\:\s*url\s*\(\s*\'{0,1}).*(?=\'|\))");
						System.Text.RegularExpressions.Match match = reg.Match(element.GetAttribute("data"));
						if (match.Success)
						{
							// The image is inserted at index 0 of the container.
							IImageElement img = new ImageElement("ConvertedBackgroundImage" + 0.ToString(CultureInfo.InvariantCulture), "Auto_Logo", container.CoreLayoutElement.GetLayoutPositioner(), defaultLayout);
							img.ImageUrl = match.Value;

							ICommand cmd = new AddItemsCommand(img, container, 0, true);
							cmd.Execute();

							ImageLayoutElement imgEl = ((ImageLayoutElement)(img.CoreLayoutElement));
							imgEl.RefreshImage();
							int height;
							System.Drawing.Image imgReal = imgEl.Image;
							// The image height plus its remainder by the grid size: a 50 px image
							// on an 8 px grid gives 50 + 2 = 52.
							if (imgReal != null)
								height = imgReal.Height + imgReal.Height % container.GridSizeY;
							else
								height = 3 * container.GridSizeY;

							imgEl.Height = height;
						}
					}

					if (element.GetAttribute("name") == "divider")
					{
						IDividerElement divider = new DividerElement("ConvertedDivider", "ConvertedDivider", container.CoreLayoutElement.GetLayoutPositioner(), defaultLayout);
						ICommand cmd = new AddItemsCommand(divider, container, 0, true);
						cmd.Execute();

						((XmlElement)element.SelectSingleNode("insert")).SetAttribute("name", divider.UniqueID);
					}
				}
			}

			XmlNodeList list1 = doc.SelectNodes("//insert[@styles]");
			foreach (XmlElement element in list1)
			{
				string styles = element.GetAttribute("styles");

				string name = element.GetAttribute("name");

				// Each named node must implement IElementOptionParent; the styles are appended
				// after a space.
				IElementOptionParent node = (IElementOptionParent)container.FindNodeByUniqueID(name);
				if (node != null)
				{
					node.Styles += " " + styles;
				}
			}

			XmlNodeList allwarnings = doc.SelectNodes("//warning");
			// Warnings are collected first so that removing them from the document does not
			// disturb the node list being iterated.
			ArrayList warningNodes = new ArrayList();
			foreach (XmlElement warning in allwarnings)
				warningNodes.Add(warning);
			foreach (XmlElement warning in warningNodes)
			{
				warnings.Add(warning);
				warning.ParentNode.RemoveChild(warning);
			}

			// Rowid elements stay in the returned XML; only their row and id attributes are
			// copied, with row parsed as an invariant-culture integer key.
			XmlNodeList rowids = doc.SelectNodes("//rowid");
			foreach (XmlElement rowid in rowids)
			{
				rowIds.Add(int.Parse(rowid.Attributes["row"].Value, CultureInfo.InvariantCulture), rowid.Attributes["id"].Value);
			}

			return doc.OuterXml;
		}
	}
}

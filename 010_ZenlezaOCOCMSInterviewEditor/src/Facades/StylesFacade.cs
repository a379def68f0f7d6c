using System;
using System.Text.RegularExpressions;
using System.Xml;
using System.Net;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using Zenleza.OC.OCMS.Plugins;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.Facades
{
	/// <summary>
	/// StylesFacade is a Singleton class holding the loaded css styles
	/// </summary>
	public sealed class StylesFacade
	{
		#region constants
		internal const string STYLEPREFIX = "OC_";
		/// <summary>
		/// Group names used inside the style pattern; they must match the (?'...') names written in
		/// cssStylesString.
		/// </summary>
		private const string _STYLENAMETAG = "StyleName";
		private const string _STYLEIMPLEMENTATIONTAG = "StyleImplementation";
		private const string _STYLEMETADATATAG = "StyleMetadata";
		#endregion constants

		private static StylesFacade _instance = new StylesFacade();

		#region singleton accessor
		public static StylesFacade Instance
		{
			get
			{
				return _instance;
			}
		}
		#endregion singleton accessor

		private StyleCollection _styles = new StyleCollection();

		#region constructor
		private StylesFacade()
		{
		}
		#endregion

		#region public static methods
		/// <summary>
		/// Returns a new dialog that has not been shown, filtered to .css files and with a
		/// localized title; showing it is left to the caller.
		/// </summary>
		public static OpenFileDialog GetOpenStyleSheetDialog()
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.DefaultExt = "css";
			openFileDialog.Filter= "CSS Files|*.css|All Files|*.*";
			openFileDialog.Title = ResourceFacade.Instance.GetText("DialogTexts", "SelectaStylesheet");
			return openFileDialog;
		}
		#endregion

		#region public instance properties
		public StyleCollection Styles
		{
			get
			{
				return _styles;
			}
		}
		#endregion
		#region public instance methods
		public bool ImportStylesFromCSS(string fileName)
		{
			string cssString;
			try
			{
				if (fileName.StartsWith("http://", true, CultureInfo.CurrentCulture))
				{
					WebRequest webRequest = WebRequest.Create(fileName);
					WebResponse webResponse = webRequest.GetResponse();
					using ( StreamReader sr = new StreamReader(webResponse.GetResponseStream()))
					{
						cssString = sr.ReadToEnd();
					}
				}
				else
				{
					using ( StreamReader sr = new StreamReader(fileName))
					{
						cssString = sr.ReadToEnd();
					}
				}
			} 
			catch (Exception exc)
			{
				StatusBarFacade.Instance.UpdateText(MessagesFacade.ResolveMessage("ErrorLoadingFile", new object[2]{fileName, exc.Message}));
				return false;
			}

			// Hands the text on for parsing; the name is used only in status messages.
			return ImportStylesFromCSS(fileName, cssString);
		}

		public bool ImportStylesFromCSS(string fileName, string cssString)
		{

			//- first strip out the comments
			string stripCommentsString = @"\/\*[^\*]((?!\*\/).)*\*\/";
			Regex stripComments = new Regex(stripCommentsString, RegexOptions.Multiline | RegexOptions.Singleline);

			// itts not possible to have an OC_ tag with specific "description" properties
			// treat this stylesheeth as a normal stylesheet therefore.


			//1: / * * xxx yyy *  /   -- meta data
			//StyleMetadata

			//2: p.OC_STYLENAME1 {
			//StyleName

			//3: { color:rosybrown;}  }
			//StyleImplementation
			string cssStylesString =   @"(\/\*\*(?'StyleMetadata'((?!\*\/).)*)\*\*\/\s*){0,1}\.OC_(?'StyleName'\w*)\s*(?'StyleImplementation'\{[^\}]*\})";

			Regex cssStyles = new Regex(cssStylesString, RegexOptions.Multiline | RegexOptions.Singleline);

			cssString = stripComments.Replace(cssString, "");
			MatchCollection matches = cssStyles.Matches(cssString);

			// The old list is cleared only once at least one rule matched, so a sheet without .OC_
			// rules keeps the previous styles.
			if (matches.Count > 0)
			{
				this.Styles.Clear();
				
			}
			else
			{
				StatusBarFacade.Instance.UpdateText(MessagesFacade.ResolveMessage("NoSylesFound", new object[1]{fileName}));
				return false;
			}

			foreach (Match m in matches)
			{
				if (m.Groups[_STYLENAMETAG] != null && m.Groups[_STYLEIMPLEMENTATIONTAG] != null)
				{
					Style s = new Style();
					s.Name = m.Groups[_STYLENAMETAG].Value;
					s.Implementation = m.Groups[_STYLEIMPLEMENTATIONTAG].Value;
					// Metadata is parsed only when present; malformed XML ends parsing but keeps
					// the fields already set and the style itself.
					if (m.Groups[_STYLEMETADATATAG].Value.Length > 0)
					{
						try
						{
							_readStyleMetadata(s, m.Groups[_STYLEMETADATATAG].Value);
						}
						catch (XmlException)
						{
							// badly formed metadata is skipped; the style is still loaded
						}
					}
					this.Styles.Add(s);
				}
			}
			StatusBarFacade.Instance.UpdateText(MessagesFacade.ResolveMessage("LoadedStylesheet", new object[1]{fileName}));
			return true;
		}

		private void _readStyleMetadata(Style style, string metadata)
		{
			//load the description and elements 
			//<description>a header 1</description>
			//<friendlyname>Header 1</friendlyname>
			//<category>Structure</category>
			//<elements>h1</elements>
			//<hideimplementation>true</hideimplementation>

			XmlTextReader xmlTextReader = new XmlTextReader(metadata, XmlNodeType.Element, null);
			// Keeps the reader from resolving external resources named in the metadata.
			xmlTextReader.XmlResolver = null;

			while (xmlTextReader.Read())
			{
				if (xmlTextReader.NodeType == XmlNodeType.Element) 
				{
					switch (xmlTextReader.Name)
					{
						case "description":
							// After each recognised start tag, one Read moves onto its text node,
							// and that node's Value becomes the field.
							xmlTextReader.Read();
							style.Description = xmlTextReader.Value;
							break;
						case "friendlyname":
							xmlTextReader.Read();
							style.FriendlyName = xmlTextReader.Value;
							break;
						case "category":
							xmlTextReader.Read();
							style.Category = xmlTextReader.Value;
							break;
						case "elements":
							xmlTextReader.Read();
							string elements = xmlTextReader.Value;
							// A leading "not " in any case inverts the list; the rest has its
							// spaces removed and is split on commas, so "not h1, h2" gives
							// ElementListIsInclusive false and elements h1 and h2.
							if (elements.Length >= 4 && String.Compare(elements.Substring(0, 4), "not ", true) == 0)
							{
								style.ElementListIsInclusive = false;
								elements = elements.Substring(4);
							}
							style.Elements = elements.Replace(" ", "").Split(','); //comma delimited list of elements
							break;
                        case "hideimplementation":
                            xmlTextReader.Read();
                            // Compares with "True" ignoring case, so only the text true in any
                            // case hides the body; any other text shows it.
                            style.HideImplementation = String.Compare(xmlTextReader.Value, true.ToString(), true) == 0;
                            break;
						default:
							break;
					}
				}
			}
		}
		#endregion

		public bool CheckExistOrNot(string fileName)
		{
			if (fileName.StartsWith("http://", true, System.Globalization.CultureInfo.CurrentCulture))
			{
				if (fileName.EndsWith(".css"))
				{
                    try
                    {
                        WebRequest webRequest = WebRequest.Create(fileName);
                        WebResponse webResponse = webRequest.GetResponse();
                        if (webResponse != null)
                        {
                            webResponse.Close();
                            return true;
                        }
                        return false;
                    }
                    catch (WebException)
                    {
                        //if there are any errors with the web request, return false
                        return false;
                    }
				}
				return false;
			}
			return File.Exists(@fileName);
		}
	}
}

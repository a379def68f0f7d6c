/*
 * Declares a fragment value that loads from and saves to XML, nests in a tree with a settable
 * Parent, raises Changed, and builds a UITypeEditor or Windows Forms control.
 */
using System.Windows.Forms;
using System.Xml;

namespace Zenleza.OC.Design.Interview.Interface.Rules
{
	public interface ISentenceFragmentValue
	{
		void Load(XmlNode node);

		XmlNode Save(XmlNode parent);

		SentenceFragmentValueCollection Children { get; }

		string GetText();

		event System.EventHandler Changed;

		System.Drawing.Design.UITypeEditor CreateUITypeEditor();

		ISentenceFragmentValue Parent
		{
			set;
			get;
		}

		Control CreateGuiControl();
	}
}

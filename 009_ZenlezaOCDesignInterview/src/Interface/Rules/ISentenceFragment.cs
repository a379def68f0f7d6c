/*
 * Declares a node in a tree of rule text, with Parent and Children, a Value, its text and a
 * UITypeEditor.
 */
using System.Drawing.Design;

namespace Zenleza.OC.Design.Interview.Interface.Rules
{
	public interface ISentenceFragment
	{
		string GetText();

		SentenceFragmentCollection Children { get; }

		ISentenceFragment Parent { get; }

		ISentenceFragmentValue Value { get; }

		UITypeEditor CreateEditor();
	}
}

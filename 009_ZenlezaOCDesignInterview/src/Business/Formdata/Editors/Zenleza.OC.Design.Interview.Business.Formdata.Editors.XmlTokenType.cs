/*
 * Classifies the kinds of token in XML text, with None as the default.
 */
using System;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Editors
{
	public enum XmlTokenType
	{
		None,
		SpecialChar,
		Escape,
		Comment,
		Element,
		Attribute,
		Value,
	}
}

/*
 * Singleton factory that builds the layout element for a named extender part string.
 */
namespace Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements
{
	using System;

	using Zenleza.OC.Design.Interview.Business.Layout;
	using Zenleza.OC.Design.Interview.Interface.Layout;


	public class ExtenderElementFactory
	{
		internal const string PICKER_PART = "selector";
		internal const string DESCRIPTION_PART = "description";
		internal const string LABEL_PART = "text";
		internal const string REQUIREDICON_PART = "requiredicon";

		public static readonly ExtenderElementFactory Instance = new ExtenderElementFactory();

		private ExtenderElementFactory()
		{
		}

		/// <summary>
		/// Maps "text", "description" and "selector" to new label, description and selector
		/// elements; "requiredicon" yields null, so callers must allow for no element; any other
		/// string, including null, throws NotImplementedException.
		/// </summary>
		public ILayoutExtenderElement Create(string part)
		{
			switch (part)
			{
				case LABEL_PART:
					return new LabelLayoutElement();
				case DESCRIPTION_PART:
					return new DescriptionLayoutElement();
				case PICKER_PART:
					return new SelectorLayoutElement();
				case REQUIREDICON_PART:
					return null;
				default:
					throw new NotImplementedException(String.Format("'{0}' is unknown.", part));
			}
		}
	}
}

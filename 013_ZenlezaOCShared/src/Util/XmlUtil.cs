namespace Zenleza.OC.Shared.Util
{
    using System.Xml;    
	
	/// <summary>
	/// Static helpers that append new child elements to an XML node; the private constructor keeps
	/// the class from being instantiated.
	/// </summary>
	public static class XmlUtil
	{
		#region Static methods
		/// <param name="parent">
		/// The parent Xml node of the element
		/// </param>
		/// <param name="childName">
		/// The name of the new ChildElement
		/// </param>
		/// <returns>
		/// A new XmlElement
		/// </returns>
		public static XmlElement AddChildElement(this XmlNode parent, string childName)
		{
			// An XmlDocument has no OwnerDocument (it returns null), so the document itself has to
			// create the element.
			if (parent is XmlDocument)
			{
				XmlElement e1;
				e1= (parent as XmlDocument).CreateElement(childName);
				parent.AppendChild(e1);
				return e1; 
			}
			else
			{
				// Other nodes create the element through their owning document, so the child
				// always belongs to the same document as the parent.
				XmlElement e = parent.OwnerDocument.CreateElement(childName);
				parent.AppendChild(e);
				return e;
			}			
		}

		/// <param name="parent">
		/// The parent Xml node of the element
		/// </param>
		/// <param name="childName">
		/// The name of the new ChildElement
		/// </param>
		/// <param name="text">
		/// Inner text of the new element. If it is null or the empty string then it is
		/// set to an empty element.
		/// </param>
		/// <returns>
		/// A new XmlElement
		/// </returns>
		public static XmlElement AddChildElement(this XmlNode parent, string childName, string text)
		{
			XmlElement child = AddChildElement(parent, childName);

			// Null and empty text both leave the element empty, so InnerText is never set to an
			// empty string.
			if (text != null && text.Length > 0)
			{
				child.InnerText = text;
			}
			return child;
		}        
		#endregion
	}
}

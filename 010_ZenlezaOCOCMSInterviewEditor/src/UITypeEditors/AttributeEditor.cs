using System;
using System.ComponentModel.Design;

namespace Zenleza.OC.OCMS.InterviewEditor.UITypeEditors
{
    /// <summary>
    /// Represents a type editor for displaying the CollectionEditor 
    /// that contains <see cref="System.Web.UI.AttributeCollection" />
    /// </summary>
    public class AttributeEditor : CollectionEditor
    {
        /// <summary>
        /// Creates and initializes an instance of the <see cref="AttributeEditor"/> class.
        /// </summary>
        /// <param name="type">The type of value this collection editor acts on.</param>
        public AttributeEditor(Type type)
			: base(type)
		{
		}


        /// <exclude/>
        protected override object CreateInstance(Type itemType)
		{
			// Existing attributes can still be removed through the collection editor, but any
			// attempt to add a new item fails here with NotSupportedException.
			throw new NotSupportedException("Attributes are now obsolete. You may only remove them.");
		}
    }
}

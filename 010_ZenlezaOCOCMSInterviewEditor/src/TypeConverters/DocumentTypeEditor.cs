/*
 * Collection editor for lists of DocumentType text/value pairs. New entries start with empty Text
 * and Value, the editor labels entries by their Text, and the edited items come back as a
 * List<DocumentType>.
 */
using System;
using System.ComponentModel.Design;
using System.Linq;

namespace Zenleza.OC.OCMS.InterviewEditor.TypeConverters
{
	public class DocumentTypeEditor : CollectionEditor
    {
        public DocumentTypeEditor(Type type) : base(type)
        {

        }

		protected override Type CreateCollectionItemType()
        {
            return typeof(DocumentType);
        }

		/// <summary>
		/// Every entry may be removed, whatever its value.
		/// </summary>
		protected override bool CanRemoveInstance(object value)
        {
            return true;
        }

		protected override object CreateInstance(Type itemType)
        {
            return new DocumentType { Text = string.Empty, Value = string.Empty };
        }

		protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(DocumentType) };
        }

		protected override string GetDisplayText(object value)
        {
            DocumentType docType = value as DocumentType;
            if (docType != null)
            {
                return docType.Text;
            }
            // Values that are not DocumentType instances fall back to the base editor's label.
            return base.GetDisplayText(value);
        }

		protected override object SetItems(object editValue, object[] value)
        {
            // Every item must be a DocumentType or Cast throws; ToList builds a new list, so
            // editValue itself is not changed.
            return value.Cast<DocumentType>().ToList();
        }
    }

    public class DocumentType
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }
}

/*
 * Interns content type ids by name: CreateContentTypeId hands back one shared instance per name,
 * matched case-insensitively, and the private constructor makes the factory the only way to get
 * one. Equality and hashing compare the stored name case-sensitively, which stays consistent
 * because names differing only in case already map to one instance that keeps the first spelling
 * registered.
 */
using System;
using System.Collections.Generic;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
    /// <summary>
    /// Represents a type of data that can be imported or exported.
    /// </summary>
    public sealed class ContentTypeId
    {
        private static readonly Dictionary<String, ContentTypeId> TypeIds = new Dictionary<string, ContentTypeId>(StringComparer.OrdinalIgnoreCase);
        private readonly String _contentTypeName;

        private ContentTypeId(string contentTypeName)
        {
            if (contentTypeName == null) throw new ArgumentNullException("contentTypeName");
            _contentTypeName = contentTypeName;
        }

        public static ContentTypeId CreateContentTypeId(string contentTypeName)
        {
            // The lock makes check-then-add atomic across threads, so two callers with the same
            // name can neither create two instances nor hit a duplicate-key error.
            lock(TypeIds)
            {
                if(TypeIds.ContainsKey(contentTypeName))
                {
                    return TypeIds[contentTypeName];
                }
                
                var id = new ContentTypeId(contentTypeName);
                TypeIds.Add(contentTypeName, id);
                return id;
            }
        }
        
        public String ContentTypeName
        {
            get { return _contentTypeName; }
        }

        #region Overrides of Object

        public override string ToString()
        {
            return ContentTypeName;
        }

        public override int GetHashCode()
        {
            return _contentTypeName.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            var compareTo = obj as ContentTypeId;
            if (compareTo == null) return false;
            if (!Equals(_contentTypeName, compareTo._contentTypeName)) return false;
            return true;
        }

        #endregion
    }
}

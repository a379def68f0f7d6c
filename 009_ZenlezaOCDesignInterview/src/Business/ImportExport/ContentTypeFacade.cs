/*
 * Keeps a process-wide registry of import/export content types, built once by the static
 * constructor from eight fixed instances and afterwards only read. AddContentType fills four
 * lookup tables in step: type id to content type, to its default format, to all its formats, and
 * each file extension back to its owning type. The getters resolve a type id or an extension
 * against these tables and return null or an empty sequence when nothing is registered. Because
 * registration runs in the static constructor, a duplicate id or extension surfaces as a
 * TypeInitializationException on first use of the class.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
    public static class ContentTypeFacade
    {
        /// <summary>
        /// C# runs all static field initializers before this body, so the dictionaries declared
        /// below already exist when AddContentType is called.
        /// </summary>
        static ContentTypeFacade()
        {
            AddContentType(new ProjectWsContentType());
            AddContentType(new QuestionnaireWsContentType());
            AddContentType(new ScriptWsContentType());
            AddContentType(new FormdataWsContentType());
            AddContentType(new OcConfigXmlWsContentType());
            AddContentType(new InfoPathWsContentType());
            AddContentType(new FileRepositoryWsContentType());
            AddContentType(new SystemParameterWsContentType());

        }

        private static readonly Dictionary<ContentTypeId, IContentType> ContentTypes = new Dictionary<ContentTypeId, IContentType>();
        private static readonly Dictionary<ContentTypeId, Format> DefaultExtensions = new Dictionary<ContentTypeId, Format>();
        /// <summary>
        /// Uses the default string comparer, so extension lookups are case-sensitive and must match
        /// the text each Format supplies exactly.
        /// </summary>
        private static readonly Dictionary<String, IContentType> ExtensionsToType = new Dictionary<string, IContentType>();
        private static readonly Dictionary<ContentTypeId, Format[]> TypeToExtensions = new Dictionary<ContentTypeId, Format[]>();


        private static readonly List<ContentTypeId> TypeIds = new List<ContentTypeId>();


        public static string GetDefaultFileExtension(ContentTypeId typeId)
        {
            if (!DefaultExtensions.ContainsKey(typeId))
            {
                return null;
            }
            return DefaultExtensions[typeId].FileExtension;
        }

        public static IEnumerable<string> GetFileExtensions(ContentTypeId typeId)
        {
            if (TypeToExtensions.ContainsKey(typeId))
            {
                foreach (var format in TypeToExtensions[typeId])
                {
                    yield return format.FileExtension;
                }
            }
        }

        /// <summary>
        /// Builds a file-dialog filter in which each extension becomes "*ext;", the last ';' is
        /// dropped, and the list serves as both label and pattern; with extensions x and y, "*x;*y"
        /// gives "(*x;*y)|*x;*y".
        /// </summary>
        public static string GetFileExtensionsForFilter(ContentTypeId typeId)
        {
            StringBuilder builder = new StringBuilder();
            if (TypeToExtensions.ContainsKey(typeId))
            {
                foreach (Format format in TypeToExtensions[typeId])
                {
                    builder.Append("*");
                    builder.Append(format.FileExtension);
                    builder.Append(";");
                }
            }
            // Needs at least one format to have been appended: for an unknown type or an empty
            // format array the builder is empty and Remove(-1, 1) throws
            // ArgumentOutOfRangeException.
            builder.Remove(builder.Length - 1, 1);

            StringBuilder str = new StringBuilder();
            str.Append('(');
            str.Append(builder);
            str.Append(")|");
            str.Append(builder);

            return str.ToString();
        }



        private static void AddContentType(IContentType contentType)
        {

            if (contentType == null)
                throw new ArgumentNullException("contentType");

            if (ContentTypes.ContainsKey(contentType.TypeId))
            {
                throw new ArgumentException(String.Format("{0} is already defined in this facade.", contentType.TypeId.ContentTypeName));
            }

            var typeId = contentType.TypeId;
            ContentTypes.Add(typeId, contentType);
            DefaultExtensions.Add(typeId, contentType.DefaultFileFormat);
            TypeToExtensions.Add(typeId, contentType.FileFormats);

            // Extensions must be unique across all types so that GetContentType(string) has a
            // single answer; a clash throws after the id tables above already hold this type.
            foreach (Format format in contentType.FileFormats)
            {
                if (ExtensionsToType.ContainsKey(format.FileExtension))
                {
                    throw new ArgumentException(String.Format("Extension {0} is already supported by IContentType {1} and therefore cannot also be supported by {2}", format, ExtensionsToType[format.FileExtension], contentType), "contentType");
                }
                else
                {
                    ExtensionsToType.Add(format.FileExtension, contentType);
                }
            }
            TypeIds.Add(typeId);

        }


        public static IContentType GetContentType(ContentTypeId typeId)
        {
            if (!ContentTypes.ContainsKey(typeId))
            {
                return null;
            }
            return ContentTypes[typeId];
        }

        /// <summary>
        /// A null extension makes the dictionary lookup throw ArgumentNullException rather than
        /// return null.
        /// </summary>
        public static IContentType GetContentType(string fileExtension)
        {
            if (!ExtensionsToType.ContainsKey(fileExtension))
            {
                return null;
            }
            return ExtensionsToType[fileExtension];
        }
    }
}

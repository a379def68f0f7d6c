/*
 * Reads a content item from a file, choosing its content type by file extension and falling back
 * to the id's type id when no type matches the extension. The chosen type then parses the item
 * from a read-only stream.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
    [Serializable()]
    public static class FileSystemContentItemReader
    {
        public static IContentItem Read(ContentId id, string path)
        {
            var extension = Path.GetExtension(path);
            var contentType = ContentTypeFacade.GetContentType(extension) ??
                              ContentTypeFacade.GetContentType(id.TypeId);
            return Read(id, path, contentType);
        }

        public static IContentItem Read(ContentId id, string path, IEnumerable<IContentType> contentTypes)
        {
            return Read(id, path);
        }

        public static IContentItem Read(ContentId id, string path, IContentType type)
        {
            // The stream is closed once CreateItem returns, so the type must finish reading before
            // then.
            using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                return type.CreateItem(id, fs);
            }
        }
    }
}

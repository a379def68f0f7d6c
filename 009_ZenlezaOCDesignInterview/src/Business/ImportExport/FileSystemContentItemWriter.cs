/*
 * Writes a content item's serialized stream to a file, creating or overwriting it, by copying
 * chunks of up to 1024 bytes. Both streams are disposed by the using blocks, even when a read or a
 * write throws.
 */
using System.IO;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
    public static class FileSystemContentItemWriter
    {
        private const int _BUFFER_SIZE = 1024;

        public static void Write(IContentItem contentItem,
                                 string fullPath)
        {
            using(Stream contentReader = contentItem.Serialize())
            using (FileStream file = new FileStream(fullPath, FileMode.Create, FileAccess.Write))
            {
                byte[] buffer = new byte[_BUFFER_SIZE];
                int bytes;
                // Copying stops at the first read that returns no bytes.
                do
                {
                    bytes = contentReader.Read(buffer, 0, _BUFFER_SIZE);
                    file.Write(buffer, 0, bytes);
                } while (bytes > 0);
            }
        }
    }
}

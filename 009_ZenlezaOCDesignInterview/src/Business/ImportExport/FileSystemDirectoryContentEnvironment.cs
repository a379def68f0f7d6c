/*
 * Stores content items as individual files in one folder, one file per item, named after its
 * ContentId name plus the type's default extension. Import writes the file and sets the item's
 * Location to the environment name, a '+' and the file name. Export and Contains turn such a
 * Location back into a path, and Export reads the file through FileSystemContentItemReader.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Interview.Interface.ImportExport;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
    public class FileSystemDirectoryContentEnvironment : IContentEnvironment<IContentItem>
    {
        private readonly string _name;
        private readonly string _folderName;

        public FileSystemDirectoryContentEnvironment(string name, string folderName)
        {
            // Both arguments are required; the folder itself need not exist until the first
            // Import.
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            if (folderName == null)
            {
                throw new ArgumentNullException("folderName");
            }
            _name = name;
            _folderName = folderName;
        }

        #region IContentEnvironment Members

        public string Name
        {
            get { return _name; }
        }

        public bool Import(IContentItem item, QueryOverrideContentItem queryOverride)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            string fullPath;
            string fileName = GetFileName(item.Id, out fullPath);
            bool overwrite = true;
            // The caller is asked only when the target file already exists; Cancel or a false
            // Overwrite both leave the file untouched and return false.
            if (queryOverride != null && File.Exists(fullPath))
            {
                var args = new QueryOverrideContentItemEventArgs(item.Id, null);
                queryOverride(this, args);
                if (args.Cancel)
                {
                    return false;
                }
                overwrite = args.Overwrite;
            }
            if (overwrite)
            {
                // The folder is created on demand.
                if (!Directory.Exists(_folderName))
                {
                    Directory.CreateDirectory(_folderName);
                }
                FileSystemContentItemWriter.Write(item, fullPath);
                // Location records the environment name and the bare file name, not the full path;
                // GetFullPathFromLocation resolves it later.
                item.Id.Location = Name + "+" + fileName;
                return true;
            }
            return false;
        }

        private string GetFileName(ContentId id, out string fullPath)
        {
            // Example: Name "a/b" gives "a_b" plus the type's default extension, since each
            // character listed by Path.GetInvalidFileNameChars is replaced by '_'.
            var fileName = id.Name + ContentTypeFacade.GetDefaultFileExtension(id.TypeId);
            const char invalidCharReplaceChar = '_';
            var invalidFileNameChars = Path.GetInvalidFileNameChars();
            var builder = new StringBuilder(fileName);
            for (int i = 0; i < builder.Length; i++)
            {
                if (Array.Exists(invalidFileNameChars, c => c == builder[i]))
                {
                    builder[i] = invalidCharReplaceChar;
                }
            }
            fileName = builder.ToString();
            fullPath = Path.Combine(_folderName, fileName);
            return fileName;
        }

        public IContentItem Export(ContentId contentId)
        {
            if (contentId == null)
            {
                throw new ArgumentNullException("contentId");
            }
            if (string.IsNullOrEmpty(contentId.Location))
            {
                throw new ArgumentException("location property is null or empty", "contentId");
            }
            // Only ids whose Location names this environment, compared case-insensitively, are
            // accepted.
            if (!string.Equals(contentId.GetContentEnvironmentName(), Name, StringComparison.InvariantCultureIgnoreCase))
            {
                throw new ArgumentException("contentId not part of this content environment", "contentId");
            }
            var fileName = GetFullPathFromLocation(contentId);

            // A missing file yields null rather than an exception; the read item keeps the
            // caller's Location.
            if (File.Exists(fileName))
            {
                var result = FileSystemContentItemReader.Read(contentId, fileName);
                result.Id.Location = contentId.Location;
                return result;
            }
            return null;
        }

        private string GetFullPathFromLocation(ContentId contentId)
        {
            var pathRel = contentId.Location.Split(new[] { '+' }, 2);
            // A Location without '+' is taken as the path itself once those seven leading
            // characters are dropped.
            if (pathRel.Length != 2)
            {
                int length = contentId.Location.Length;
                return contentId.Location.Substring(7, length - 7);
            }
            var directory = Path.GetDirectoryName(pathRel[0].Remove(0, 7));
            var file = pathRel[1];
            return Path.Combine(directory, file);
        }

        public bool Contains(ContentId contentId)
        {
            if (contentId == null)
            {
                throw new ArgumentNullException("contentId");
            }
            var fileName = GetFullPathFromLocation(contentId);
            return File.Exists(fileName);
        }

        public IEnumerable<ContentId> GetList(ContentTypeId typeId, string searchText)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<ContentId> GetList(ContentTypeId typeId, string searchText, string searchTypeFilter)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gives the Location that Import would assign, without writing anything.
        /// </summary>
        public string GetLocation(ContentId resource)
        {
            string fullPath;
            var fileName = GetFileName(resource, out fullPath);
            return Name + "+" + fileName;
        }

        public Credentials GetCredentials(ContentId contentId)
        {
            throw new NotImplementedException();
        }

        public string GetDefaultServer(ContentId contentId)
        {
            throw new NotImplementedException();
        }

        public string GetFileName(ContentId contentId)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IServiceProvider Members

        /// <summary>
        /// No services are offered.
        /// </summary>
        public object GetService(Type serviceType)
        {
            return null;
        }

        #endregion
    }
}

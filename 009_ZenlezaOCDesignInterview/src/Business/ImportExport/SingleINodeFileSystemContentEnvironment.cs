/*
 * Keeps one root node in a single file and the external resources it uses in a sibling folder
 * named after the file with a leading '_'. That folder is managed by an inner
 * FileSystemDirectoryContentEnvironment that shares this environment's name. Import copies each
 * referenced resource from its source environment into the folder and rewrites the resource
 * Locations to point there before writing the node. Export reads the node back and rebases
 * resource Locations onto this file's name. The main content id passed to the constructor decides
 * whether a node goes to the file itself or into the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Interview.Interface.ImportExport;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
    public class SingleINodeFileSystemContentEnvironment : IContentEnvironment<IRootnode>
    {
        private readonly FileSystemDirectoryContentEnvironment _externalContentItemsEnvironment;
        private readonly string _fileName;
        private readonly string _subFolderName;
        private readonly Guid _uniqueIdOfMainContentId;

        internal SingleINodeFileSystemContentEnvironment(string fileName, ContentId mainContentId)
        {
            // Empty names are rejected with ArgumentNullException as well.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }
            if (fileName.IndexOfAny(Path.GetInvalidPathChars()) != -1)
            {
                throw new ArgumentException(fileName + " is not a valid path", "fileName");
            }
            _fileName = fileName;
            _subFolderName = "_" + Path.GetFileName(_fileName);
            var directory = Path.Combine(Path.GetDirectoryName(_fileName), _subFolderName);

            _externalContentItemsEnvironment = new FileSystemDirectoryContentEnvironment(Name, directory);

            _uniqueIdOfMainContentId = mainContentId.UniqueId;
        }

        #region IContentEnvironment<IRootnode> Members

        public string Name
        {
            get
            {
                return "file://" + _fileName;
            }
        }

        public bool Import(IRootnode item, QueryOverrideContentItem queryOverride)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            bool overwrite = true;
            // The caller is asked only when the main file exists; Cancel or a false Overwrite
            // returns false before any resource is copied.
            if (queryOverride != null && File.Exists(_fileName))
            {
                var args = new QueryOverrideContentItemEventArgs(item.ContentId, null);
                queryOverride(this, args);
                if (args.Cancel)
                {
                    return false;
                }
                overwrite = args.Overwrite;
            }

            if (overwrite)
            {
                // Maps each resource's old Location to its new one, case-insensitively, so a
                // resource referenced several times is exported and written only once.
                var newLocations = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                foreach (var resource in item.GetExternalResources(true))
                {
                    // Template ids are left where they are.
                    if (resource.IsTemplateId)
                        continue;
                    var source = ContentEnvironmentFactory.Instance.Get<IContentItem>(resource.GetContentEnvironmentName());
                    if (source == _externalContentItemsEnvironment)
                        continue; //resource is already part of this environment
                    var currentLocation = resource.Location;
                    if (!newLocations.ContainsKey(currentLocation))
                    {
                        // If the inner Import declines, nothing is recorded and the resource keeps
                        // its old Location, so a later reference with the same Location tries
                        // again.
                        var readItem = source.Export(resource);
                        bool importResult = _externalContentItemsEnvironment.Import(readItem, queryOverride);
                        if (importResult)
                        {
                            var fileName = readItem.Id.Location.Split(new[] { '+' }, 2)[1];
                            var newLocation = Name + "+" + Path.Combine(_subFolderName, fileName);
                            newLocations[currentLocation] = newLocation;
                            resource.Location = newLocation;
                        }
                    }
                    else
                    {
                        resource.Location = newLocations[currentLocation];
                    }
                }
                // The node is wrapped in its content type's item so it can be written; only the
                // main node, matched by UniqueId, goes to the main file and gets Name alone as its
                // Location.
                var typeId = ContentTypeFacade.GetContentType(item.ContentId.TypeId);
                var writableItem = typeId.CreateItem(item);
                if (item.ContentId.UniqueId == _uniqueIdOfMainContentId)
                {
                    FileSystemContentItemWriter.Write(writableItem, _fileName);
                    item.ContentId.Location = Name;
                }
                else
                {
                    // Other root nodes are stored in the sub folder like resources, and true is
                    // returned even when that inner Import declines.
                    if (_externalContentItemsEnvironment.Import(writableItem, queryOverride))
                    {
                        var fileName = item.ContentId.Location.Split(new[] { '+' }, 2)[1];
                        var newLocation = Name + "+" + Path.Combine(_subFolderName, fileName);
                        item.ContentId.Location = newLocation;
                    }
                }
                return true;
            }
            return false;
        }

        public IRootnode Export(ContentId contentId)
        {
            if (contentId == null)
            {
                throw new ArgumentNullException("contentId");
            }
            if (string.IsNullOrEmpty(contentId.Location))
            {
                throw new ArgumentException("location property is null or empty", "contentId");
            }
            if (!string.Equals(contentId.GetContentEnvironmentName(), Name, StringComparison.InvariantCultureIgnoreCase))
            {
                throw new ArgumentException("contentId not part of this content environment", "contentId");
            }
            var pathRel = contentId.Location.Split('+');
            IRootnode item;
            // A Location without '+' is also read from the main file.
            if (contentId.UniqueId == _uniqueIdOfMainContentId || pathRel.Length == 1)
            {
                var contentItem = FileSystemContentItemReader.Read(contentId, _fileName);
                if (contentItem == null)
                {
                    return null;
                }
                item = contentItem.GetRootnode();
                item.ContentId.Location = Name;
            }
            else
            {
                var contentItem = _externalContentItemsEnvironment.Export(contentId);
                if (contentItem == null)
                {
                    return null;
                }
                item = contentItem.GetRootnode();
                item.ContentId.Location = contentId.Location;
            }
            foreach (var cid in item.GetExternalResources(true))
            {
                if (cid.Location == null)
                {
                    cid.Location = Name + "+" + cid.Name + ContentTypeFacade.GetDefaultFileExtension(cid.TypeId);
                }
                else if (cid.Location.StartsWith("file://", StringComparison.InvariantCultureIgnoreCase))
                {
                    var loc = cid.Location.Split(new[] { '+' }, 2);
                    if (loc.Length == 2)
                    {
                        cid.Location = Name + "+" + loc[1];
                    }
                }
            }
            return item;
        }

        public bool Contains(ContentId contentId)
        {
            throw new NotImplementedException();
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
        /// The main id maps to Name alone; every other id gets the inner store's Location, which
        /// has no sub folder part.
        /// </summary>
        public string GetLocation(ContentId resource)
        {
            if (resource == null)
            {
                throw new ArgumentNullException("resource");
            }
            if (_uniqueIdOfMainContentId == resource.UniqueId)
            {
                return Name;
            }

            return _externalContentItemsEnvironment.GetLocation(resource);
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

        #region IContentEnvironment Members

        /// <summary>
        /// Exposes the inner folder store, the same object Import compares resource sources
        /// against.
        /// </summary>
        public IContentEnvironment<IContentItem> GetContentItemEnvironment()
        {
            return _externalContentItemsEnvironment;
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

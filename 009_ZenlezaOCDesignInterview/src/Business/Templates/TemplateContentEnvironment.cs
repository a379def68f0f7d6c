/*
 * Serves the templates embedded in this assembly for one template set as read-only content.
 * GetTemplateFiles lists the manifest resources under the set prefix and strips that prefix to get
 * virtual file names. GetTemplateItemReference turns each name into a ContentId: its name is the
 * file name without extension, its type comes from the extension, and its Location joins the set
 * and the file with '+'. Export reverses this by reading the file part back out of the Location,
 * opening the resource and letting the content type build the item. Import always throws, and
 * GetService always returns null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Zenleza.OC.Design.Interview.Business.Conversion;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Interface.ImportExport;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Templates
{
    /// <summary>
    /// A read-only set of workflow templates (scripts and questionnaires) that ships embedded in
    /// this assembly under "Zenleza.OC.Design.Interview.Business.Templates.{set}.{file}". Template
    /// references point here through locations of the form "template://{set}+{file}".
    /// </summary>
    public class TemplateContentEnvironment : TemplateFactory, IContentEnvironment<IContentItem>, IContentEnvironment<IRootnode>
    {
        private const string ResourcePrefix = "Zenleza.OC.Design.Interview.Business.Templates.";

        private readonly string _templateSetName;
        private readonly CultureInfo _culture;

        /// <summary>
        /// An empty set name is rejected as well as null, and a null culture falls back to the
        /// invariant culture.
        /// </summary>
        public TemplateContentEnvironment(string templateSetName, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(templateSetName))
            {
                throw new ArgumentNullException("templateSetName");
            }
            _templateSetName = templateSetName;
            _culture = culture ?? CultureInfo.InvariantCulture;
        }

        public string Name
        {
            get { return "template://" + _templateSetName; }
        }

        public CultureInfo Culture
        {
            get { return _culture; }
        }

        /// <summary>
        /// A reference to a template file of this set, for example "WorkflowDesigner_Signing.occsx".
        /// </summary>
        public override ContentId GetTemplateItemReference(string virtualName)
        {
            if (virtualName == null)
            {
                throw new ArgumentNullException("virtualName");
            }
            var typeId = ContentTypeFormats.GetContentTypeFromExtension(Path.GetExtension(virtualName));
            var contentId = new ContentId(Path.GetFileNameWithoutExtension(virtualName), typeId);
            contentId.Location = Name + "+" + virtualName;
            return contentId;
        }

        public IContentItem Export(ContentId contentId)
        {
            if (contentId == null)
            {
                throw new ArgumentNullException("contentId");
            }
            var virtualName = GetVirtualName(contentId);
            using (Stream stream = OpenTemplate(virtualName))
            {
                // A name with no matching resource yields a null stream, and Export then returns
                // null instead of throwing.
                if (stream == null)
                {
                    return null;
                }
                var contentType = ContentTypeFacade.GetContentType(Path.GetExtension(virtualName));
                var item = contentType.CreateItem(contentId, stream);
                // Copies the caller's location onto the new item, so its id still leads back to
                // the same template file.
                item.Id.Location = contentId.Location;
                return item;
            }
        }

        IRootnode IContentEnvironment<IRootnode>.Export(ContentId contentId)
        {
            var item = Export(contentId);
            return item == null ? null : item.GetRootnode();
        }

        /// <summary>
        /// Templates are read-only.
        /// </summary>
        public bool Import(IContentItem item, QueryOverrideContentItem queryOverride)
        {
            throw new NotSupportedException("Templates are read-only.");
        }

        bool IContentEnvironment<IRootnode>.Import(IRootnode item, QueryOverrideContentItem queryOverride)
        {
            throw new NotSupportedException("Templates are read-only.");
        }

        public bool Contains(ContentId contentId)
        {
            if (contentId == null)
            {
                throw new ArgumentNullException("contentId");
            }
            // File names are compared ignoring case, and each call lists the assembly's resources
            // anew.
            return GetTemplateFiles().Contains(GetVirtualName(contentId), StringComparer.InvariantCultureIgnoreCase);
        }

        public IEnumerable<ContentId> GetList(ContentTypeId typeId, string searchText)
        {
            return GetList(typeId, searchText, null);
        }

        public IEnumerable<ContentId> GetList(ContentTypeId typeId, string searchText, string searchTypeFilter)
        {
            foreach (var file in GetTemplateFiles())
            {
                var contentId = GetTemplateItemReference(file);
                // A null or empty search text keeps every template of the type. Otherwise the
                // name, without its extension, must contain the text, ignoring case.
                if (contentId.TypeId == typeId && (string.IsNullOrEmpty(searchText) || contentId.Name.IndexOf(searchText, StringComparison.InvariantCultureIgnoreCase) >= 0))
                {
                    yield return contentId;
                }
            }
        }

        public string GetLocation(ContentId resource)
        {
            if (resource == null)
            {
                throw new ArgumentNullException("resource");
            }
            return resource.Location;
        }

        public object GetService(Type serviceType)
        {
            return null;
        }

        private static string GetVirtualName(ContentId contentId)
        {
            var parts = (contentId.Location ?? string.Empty).Split('+');
            // With exactly one '+', the part after it is the file name. The set part is not
            // compared, so the file is sought in this environment's own set. Any other location,
            // including null, falls back to the name plus the type's default extension.
            return parts.Length == 2 ? parts[1] : contentId.Name + ContentTypeFacade.GetDefaultFileExtension(contentId.TypeId);
        }

        private string SetPrefix
        {
            // The trailing dot keeps a set named "Sign" from taking the resources of a set named
            // "Signing".
            get { return ResourcePrefix + _templateSetName + "."; }
        }

        private Stream OpenTemplate(string virtualName)
        {
            return typeof(TemplateContentEnvironment).Assembly.GetManifestResourceStream(SetPrefix + virtualName);
        }

        private IEnumerable<string> GetTemplateFiles()
        {
            return typeof(TemplateContentEnvironment).Assembly.GetManifestResourceNames()
                .Where(name => name.StartsWith(SetPrefix, StringComparison.Ordinal))
                .Select(name => name.Substring(SetPrefix.Length));
        }
    }
}

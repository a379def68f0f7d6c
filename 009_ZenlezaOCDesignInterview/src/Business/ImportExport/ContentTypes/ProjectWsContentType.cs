using System;
using System.Collections.Generic;
using System.Linq;
using Zenleza.OC.Design.Interview.Business.ImportExport.Locations;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes
{
    using Common;
    using Common.Exceptions;

    /// <summary>
    /// Content type that represents projects from the OC Web Service.
    /// </summary>
    internal sealed class ProjectWsContentType : OcWsContentTypeBase
    {
        /// <summary>
        /// Contains information about the file formats that are associated with this contenttype.
        /// </summary>
        private readonly Format[] _fileFormats;

        /// <summary>
        /// Metadata field names requested with every project list fetch; passed to the service
        /// together with the filter patterns below.
        /// </summary>
        private readonly string[] _projectMetadata = new string[]
        {
            "NumberOfTransactions"
        };

        /// <summary>
        /// Filter pattern handed to the service alongside the metadata names; as a regular
        /// expression it matches one to three leading digits, for example "7", "42" or "123".
        /// </summary>
        private readonly string[] _filterMeta = new string[]
        {
            @"^\d(\d)?(\d)?"
        };

        /// <summary>
        /// Creates an instance of the ProjectWsContentTypeClass and sets up the data that is associated with this contenttype.
        /// </summary>
        public ProjectWsContentType()
        {
            // Formats are looked up once per instance and the same array is returned by
            // FileFormats on every call.
            _fileFormats = ContentTypeFormats.GetFormatsFromContentTypeId(ContentTypeIds.Project);
        }

        /// <summary>
        /// Gets a <see cref="ContentTypeId"/> that uniquely identifies the content type.
        /// </summary>
        public override ContentTypeId TypeId { get { return ContentTypeIds.Project; } }

        /// <summary>
        /// Gets the file formats that can be associated with the content type.
        /// </summary>
        public override Format[] FileFormats
        {
            get { return _fileFormats; }
        }

        /// <summary>
        /// Creates a new <see cref="ProjectContentItem"/>.
        /// </summary>
        public override IContentItem CreateItem()
        {
            return new ProjectContentItem();
        }

        /// <summary>
        /// <para>Exports a <see cref="ContentItem"/> from an OC Web Service project.</para>
        /// </summary>
        /// <param name="contentId"><see cref="ContentId"/> of the item that should be exported.</param>
        /// <param name="location">The location where the project should be fetched from.</param>
        /// <param name="credentials"><see cref="Credentials"/> that should be used when the project is fetched from its location.</param>
        /// <returns>A <see cref="ContentItem"/> containing the project's script.</returns>
        /// <remarks>If the item cannot be found by the specified <see cref="ContentId"/> null is returned.</remarks>
        /// <exception cref="ArgumentNullException">credentials is null.</exception>
        public override IContentItem Export(ContentId contentId, OcWsContentLocation location, Credentials credentials)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException("credentials");
            }
            // The facade is created before the try block, so failures while building it propagate
            // instead of being turned into a null result.
            var ocFacade = CreateOcFacade(location, credentials);

            try
            {
                var project = ocFacade.GetProject(contentId.Name);
                if (project == null)
                {
                    return null;
                }

                // Credentials are attached to the caller's ContentId itself, so the passed-in id
                // is changed as a side effect of a successful export.
                contentId.Credentials = credentials;
                return new ProjectContentItem(project, contentId);
            }
            catch (ProjectNotFoundException)
            {
                // A missing project is reported as null, the same as a null result from the
                // facade, so callers only need one not-found check.
                return null;
            }
        }

        /// <summary>
        /// Writes the <see cref="ContentItem"/> to the location specified..
        /// </summary>
        /// <param name="contentItem"><see cref="ContentItem"/> that should be written to the specified project location.</param>
        /// <param name="location">The project location where the <paramref name="contentItem"/> should be written to.</param>
        /// <param name="credentials"><see cref="Credentials"/> that should be used when the <paramref name="contentItem"/> is written to the specified location.</param>
        public override IEnumerable<ContentId> Import(IContentItem contentItem, OcWsContentLocation location, Credentials credentials)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException("credentials");
            }

            // The version check runs before anything is sent, so a server older than the required
            // engine rejects the save without any partial write.
            AssertStoreIsCompatibleVersion(location, credentials);

            var ocFacade = CreateOcFacade(location, credentials);

            var projectContentItem = (ProjectContentItem)contentItem;

            projectContentItem.Id.Credentials = credentials;

            var descriptors = ocFacade.Save(projectContentItem.LegacyProject);
            // ToList forces the descriptors into ContentIds right away, so the result does not
            // depend on the facade after the method returns.
            return descriptors.Select(descriptor => new ContentId(descriptor.Name, ContentTypeId.CreateContentTypeId(descriptor.Type))
            {
                FriendlyName = descriptor.Text,
                Description = descriptor.Description,
                Credentials = credentials,
                Version = descriptor.Version
            }).ToList();
        }

        /// <summary>
        /// Verifies that the 6.0 engine required for this version of the Designer is installed at the location.
        /// </summary>
        /// <exception cref="IncompatibleVersionException">Thrown if the 6.0 engine required is not installed.</exception>
        private static void AssertStoreIsCompatibleVersion(OcWsContentLocation location, Credentials credentials)
        {
            // The version query uses its own service proxy and its own address, taken from the
            // location, rather than the facade used for project data.
            var sp = new ServerParameters.ServerParameters();
            WsContentLocation serverParametersLocation = location.GetServerParametersLocation();
            sp.Url = serverParametersLocation.GetUri();

            // Explicit credentials are set only for Windows authentication; otherwise the proxy
            // call goes out without them.
            if (credentials.UseWindowsAuthentication)
            {
                if (credentials.UseCurrentWindowsUser)
                {
                    sp.UseDefaultCredentials = true;
                }
                else
                {
                    sp.Credentials = new System.Net.NetworkCredential(credentials.UserName, credentials.Password, credentials.Domain);
                }
            }

            // Version's constructor throws if the service returns a string that is not in dotted
            // numeric form, e.g. "6.0.5400" parses but "6.0 beta" does not.
            var version = new Version(sp.GetFullVersion());
            // Any 6.0 build below 5400, such as 6.0.5399.9, is refused, while 6.0.5400.0 and every
            // later version pass.
            if (version < new Version(6, 0, 5400))
            {
                throw new IncompatibleVersionException(string.Format(Properties.Resources.IncompatibleEngineVersionForSaveTitle, version), Properties.Resources.IncompatibleEngineVersionForSaveDescription);
            }
        }

        /// <summary>
        /// Gets a list of content items of this type at the location specified.
        /// </summary>
        /// <param name="location">The project location.</param>
        /// <param name="searchString">Name of the project(s) that should be contained in the returned list of <see cref="ContentId"/>s.<para/>
        /// If string.empty is passed, all projects will be returned.</param><param name="credentials">
        /// <see cref="Credentials"/> that should be used when the list is fetched from the location.</param>
        /// <returns>A list of <see cref="ContentId"/>.</returns>
        /// <exception cref="ArgumentNullException"/>
        public override IEnumerable<ContentId> GetList(OcWsContentLocation location, string searchString, Credentials credentials)
        {
            // Because this is an iterator, the null check and the service call do not run until
            // the caller starts enumerating.
            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }

            var ocFacade = CreateOcFacade(location, credentials);

            foreach (ResourceInfo projectResourceInfo in ocFacade.GetProjectList(searchString, _projectMetadata, _filterMeta))
            {
                var contentId = new ContentId(projectResourceInfo.Name, TypeId);
                contentId.FriendlyName = projectResourceInfo.Text;
                contentId.Description = projectResourceInfo.Description;
                contentId.Credentials = credentials;
                yield return contentId;
            }
        }

        /// <summary>
        /// The service search may return partial or differently cased matches, so only an exact
        /// name match ignoring case counts as present.
        /// </summary>
        public override bool Contains(ContentId contentId, OcWsContentLocation location, Credentials credentials)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }
            var ocFacade = CreateOcFacade(location, credentials);

            foreach (ResourceInfo resourceInfo in ocFacade.GetProjectList(contentId.Name))
            {
                if (String.Equals(resourceInfo.Name, contentId.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        public override IContentItem CreateItem(IRootnode rootnode)
        {
            // The cast throws InvalidCastException if the root node is not an IProject.
            var project = (IProject)rootnode;
            return new ProjectContentItem(project);
        }
    }
}

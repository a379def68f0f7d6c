using System;
using System.Collections.Generic;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Interview.Business.OcAdminTransfer;
using Zenleza.OC.Design.Interview.Business.ImportExport.Locations;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes;

using Zenleza.OC.Interview.Questionnaire;
using Zenleza.OC.Design.Common.Exceptions;

namespace Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes
{
    /// <summary>
    /// Content type that represents questionnaires from the OC Web Service.
    /// </summary>
    internal sealed class QuestionnaireWsContentType : OcWsContentTypeBase
    {
        /// <summary>
        /// Contains information about the file formats that are associated with this contenttype.
        /// </summary>
        private readonly Format[] _fileFormats;

        /// <summary>
        /// Creates an instance of the QuestionnaireWsContentTypeClass and sets up the data that is associated with this contenttype.
        /// </summary>
        public QuestionnaireWsContentType()
        {
            // Formats are looked up once per instance and the same array is shared by all callers
            // of FileFormats.
            _fileFormats = ContentTypeFormats.GetFormatsFromContentTypeId(ContentTypeIds.Questionnaire);
        }

        /// <summary>
        /// Gets a <see cref="ContentTypeId"/> that uniquely identifies the content type.
        /// </summary>
        public override ContentTypeId TypeId
        {
            get { return ContentTypeIds.Questionnaire; }
        }

        /// <summary>
        /// Gets the file formats that can be associated with the content type.
        /// </summary>
        public override Format[] FileFormats
        {
            get { return _fileFormats; }
        }

        /// <summary>
        /// Creates a new <see cref="QuestionnaireContentItem"/>.
        /// </summary>
        public override IContentItem CreateItem()
        {
            return new QuestionnaireContentItem();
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
            if (location == null)
            {
                throw new ArgumentNullException("location");
            }

            // The facade is created outside the try block, so only QuestionnaireNotFoundException
            // is turned into a null result.
            var ocFacade = CreateOcFacade(location, credentials);

            try
            {
                var questionnaire = ocFacade.GetQuestionnaire(contentId.Name);
                if (questionnaire == null)
                {
                    return null;
                }
                // This sets the credentials on the caller's own ContentId, so the id passed in is
                // changed.
                contentId.Credentials = credentials;
                return new QuestionnaireContentItem(questionnaire, contentId);
            }
            catch (QuestionnaireNotFoundException)
            {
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
            // These checks, the save and the credential assignment run when Import is called,
            // whether or not the result is enumerated.
            if (credentials == null)
            {
                throw new ArgumentNullException("credentials");
            }
            if (location == null)
            {
                throw new ArgumentNullException("location");
            }
            var questionnaireContentItem = (QuestionnaireContentItem)contentItem;

            var ocFacade = CreateOcFacade(location, credentials);

            // Unlike the project import, no server version check is made before this save.
            ResourceDescriptor[] descriptors = ocFacade.Save(questionnaireContentItem.Questionnaire); 

            questionnaireContentItem.Id.Credentials = credentials;

            // Each descriptor is turned into a ContentId once, after the single save.
            var result = new List<ContentId>();
            foreach (ResourceDescriptor descriptor in descriptors) {
                var contentId = new ContentId(descriptor.Name, ContentTypeId.CreateContentTypeId(descriptor.Type));
                contentId.FriendlyName = descriptor.Text;
                contentId.Description = descriptor.Description;
                contentId.Credentials = credentials;
                contentId.Version = descriptor.Version;
                result.Add(contentId);
            }
            return result;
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
            // These null checks are deferred until enumeration begins because the method uses
            // yield.
            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }
            if (location == null)
            {
                throw new ArgumentNullException(nameof(location));
            }
            var ocFacade = CreateOcFacade(location, credentials);

            foreach (ResourceInfo questionnaireInfo in ocFacade.GetQuestionnaireList(searchString))
            {
                var contentId = new ContentId(questionnaireInfo.Name, TypeId);
                contentId.FriendlyName = questionnaireInfo.Text;
                contentId.Description = questionnaireInfo.Description;
                contentId.Credentials = credentials;
                yield return contentId;
            }
        }

        public override bool Contains(ContentId contentId, OcWsContentLocation location, Credentials credentials)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException("credentials");
            }
            if (location == null)
            {
                throw new ArgumentNullException("location");
            }

            var ocFacade = CreateOcFacade(location, credentials);

            // The list filtered by name may contain near matches, so the exact name is compared
            // again, ignoring case.
            foreach (ResourceInfo resourceInfo in ocFacade.GetQuestionnaireList(contentId.Name))
            {
                if (String.Equals(resourceInfo.Name, contentId.Name, StringComparison.InvariantCultureIgnoreCase)) {
                    return true;
                }
            }
            return false;
        }

        public override IContentItem CreateItem(IRootnode rootnode)
        {
            if (rootnode == null)
            {
                throw new ArgumentNullException("rootnode");
            }
            // The interface tree is rebuilt into a service questionnaire; the cast throws if the
            // root node is not an IQuestionnaire.
            var questionnaire = QuestionnaireBuilder.Build((IQuestionnaire)rootnode);
            return new QuestionnaireContentItem(questionnaire, rootnode.ContentId);
        }
    }
}

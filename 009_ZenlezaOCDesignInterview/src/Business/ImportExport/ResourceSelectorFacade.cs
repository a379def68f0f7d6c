/*
 * Turns server listings, or a set of file names, into data for a resource selector. Each server
 * listing creates a new content environment through the shared ContentEnvironmentFactory instance
 * and asks it for items of the facade's fixed content type that match the search text. Each
 * ContentId is wrapped as a three-column ListViewItem whose Tag holds the ContentId itself, so a
 * chosen row leads back to its id. The rows are packed into ResourceData along with the
 * credentials and server name that were used.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.Controls.ResourceSelector;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Credentials=Zenleza.OC.Design.Common.Credentials;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
    public class ResourceSelectorFacade
    {
        /// <summary>
        /// Set once at construction; every listing and every ContentId built from a file name uses
        /// this type.
        /// </summary>
        private readonly ContentTypeId _contentTypeId;

        public ResourceSelectorFacade(ContentTypeId contentTypeId)
        {
            _contentTypeId = contentTypeId;
        }

        public ResourceData GetResourcesFromServer(string server,
                                                   Credentials credentials,
                                                   string searchText)
        {
            return new ResourceData(
                GetListFromServer(server,
                                  searchText,
                                  credentials),
                credentials,
                server);
        }





        /// <summary>
        /// Works like the overload above, but passes typeofList on to the environment's GetList as
        /// an extra argument.
        /// </summary>
        public ResourceData GetResourcesFromServer(string server,
                                                   Credentials credentials,
                                                   string searchText,
                                                   string typeofList)
        {
            return new ResourceData(
                GetListFromServer(server,
                                  searchText,
                                  credentials, typeofList),
                credentials,
                server);
        }

        /// <summary>
        /// The foreach drains the environment's list into a List here, so any error the listing
        /// raises occurs inside this call rather than later, when the selector reads the rows.
        /// </summary>
        private List<ListViewItem> GetListFromServer(string server,
                                                     string searchText,
                                                     Credentials credentials)
        {
            IContentEnvironment<IRootnode> contentEnvironment = CreateContentEnvironment(server,
                                                                                         credentials);
            List<ListViewItem> result = new List<ListViewItem>();
            foreach (ContentId contentId in contentEnvironment.GetList(_contentTypeId,
                                                                       searchText))
            {
                ListViewItem listViewItem;
                // The array becomes the row's text and sub-items in this order: name, friendly
                // name, description.
                result.Add(listViewItem = new ListViewItem(new[]
                                                               {
                                                                   contentId.Name,
                                                                   contentId.FriendlyName,
                                                                   contentId.Description
                                                               }));
                listViewItem.Tag = contentId;
            }
            return result;
        }

        private List<ListViewItem> GetListFromServer(string server,
                                                     string searchText,
                                                     Credentials credentials, string typeList)
        {
            IContentEnvironment<IRootnode> contentEnvironment = CreateContentEnvironment(server,
                                                                                         credentials);
            List<ListViewItem> result = new List<ListViewItem>();
            foreach (ContentId contentId in contentEnvironment.GetList(_contentTypeId,
                                                                       searchText, typeList))
            {
                ListViewItem listViewItem;
                result.Add(listViewItem = new ListViewItem(new[]
                                                               {
                                                                   contentId.Name,
                                                                   contentId.FriendlyName,
                                                                   contentId.Description
                                                               }));
                listViewItem.Tag = contentId;
            }
            return result;
        }

        /// <summary>
        /// Returns a new environment on each call; the facade caches nothing.
        /// </summary>
        public static IContentEnvironment<IRootnode> CreateContentEnvironment(string server,
                                                                              Credentials credentials)
        {
            return ContentEnvironmentFactory.Instance.Create(server, credentials);
        }

        /// <summary>
        /// Deferred: nothing is created until the result is enumerated. Each step builds a
        /// ContentId named by the file path with the facade's type, creates an environment from
        /// that path and the id, and copies the environment's Name into the id's Location before
        /// yielding it. The yielded objects are ContentIds, although the return type is the
        /// non-generic IEnumerable.
        /// </summary>
        public IEnumerable GetResourcesFromFiles(string[] filenames)
        {
            foreach (string filename in filenames)
            {
                ContentId contentId = new ContentId(filename, _contentTypeId);
                IContentEnvironment<IRootnode> contentEnvironment = ContentEnvironmentFactory.Instance.Create(
                    filename, contentId);
                contentId.Location = contentEnvironment.Name;
                yield return contentId;
            }
        }
    }
}

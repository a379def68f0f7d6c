/*
 * Holds one content store per content type and moves content items and root nodes into and out of
 * those stores. It adds an optional cache keyed by type and name, and a service container that
 * hands out a namespace provider. Stores must be registered with AddWebService or AddContentStore
 * before Contains, GetList, Import or Export can find anything; for a type with no store these
 * return false, nothing or null. Importing a root node runs in stages: externally referenced items
 * are exported from their own environments and imported here, then the node is converted to a
 * content item and saved, then its embedded items are saved. Across these stages a queryOverride
 * callback is asked about items that already exist. The cancel flag and the nullable yes-to-all
 * answer it returns are passed through each call, so later saves follow that answer without asking
 * again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Interview.Business.Formdata;
using Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes;
using Zenleza.OC.Design.Interview.Business.ImportExport.Locations;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.ImportExport;
using Zenleza.OC.Design.Interview.Interface.ImportExport.Stores;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Providers;
using Zenleza.OC.Interview.Questionnaire;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
    /// <summary>
    /// Serves as both the IContentItem and the IRootnode environment. The IContentItem interface
    /// members are implemented explicitly and routed to ImportContentItem and ExportContentItem,
    /// while the public Import and Export work on root nodes.
    /// </summary>
    public class OcRuntimeContentEnvironment : IContentEnvironment<IContentItem>, IContentEnvironment<IRootnode>, IServiceContainer, IServiceProvider
    {
        /// <summary>
        /// Matches each run of word characters, so a condition such as "a AND NOT b" splits into
        /// the tokens a, AND, NOT and b before GetPurposesFromCondition drops the operators.
        /// </summary>
        private static readonly Regex _extractPurposesRegx = new Regex(@"\w+");

        private readonly string _name;
        private readonly string _previewUrl;
        /// <summary>
        /// Set on the first request in GetNamespaceProvider and reused after that.
        /// </summary>
        private INamespaceProvider namespaceProvider;

        /// <summary>
        /// Uses NameAndTypeContentIdComparer, so ids that differ only in Location share one entry.
        /// Entries may hold null as a placeholder added by CreateContentVersionProvider, and
        /// ExportContentItem treats a null entry as a miss.
        /// </summary>
        private readonly Dictionary<ContentId, IContentItem> _cache =
            new Dictionary<ContentId, IContentItem>(new NameAndTypeContentIdComparer());

        /// <summary>
        /// Holds one store per content type; every lookup by type id in this class goes through
        /// this map.
        /// </summary>
        private readonly Dictionary<ContentTypeId, IContentStore> _contentStores =
            new Dictionary<ContentTypeId, IContentStore>();

        private readonly ServiceContainer serviceContainer = new ServiceContainer();

        internal OcRuntimeContentEnvironment(string name, string previewUrl)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            _name = name;
            _previewUrl = previewUrl;
            // Registers a callback rather than an instance, so the namespace provider is built
            // only when a caller first asks the container for INamespaceProvider.
            serviceContainer.AddService(typeof(INamespaceProvider),
                (container, type) => GetNamespaceProvider());
        }

        private INamespaceProvider GetNamespaceProvider()
        {
            // With caching off, the factory's cache for this environment is cleared on each
            // request, but a provider already held in the field is still returned.
            if (!EnableCaching)
            {
                NamespaceProviderFactory.Instance.ClearCache(this);
            }

            return namespaceProvider ?? (namespaceProvider = NamespaceProviderFactory.Instance.Get(this));
        }

        public string PreviewUrl
        {
            get { return _previewUrl; }
        }

        private Dictionary<ContentId, IContentItem> Cache
        {
            get { return _cache; }
        }

        /// <summary>
        /// Controls three things: whether ExportContentItem reads and fills the cache, whether the
        /// import prompt treats cached ids as existing, and whether CreateContentVersionProvider
        /// adds formdata placeholders. Saves update the cache whatever this value is.
        /// </summary>
        public bool EnableCaching { get; set; }

        public string Name
        {
            get
            {
                // Prefixes the raw environment name with a seven-character scheme string;
                // GetDefaultServer strips those seven characters again.
                return "http://" + _name;
            }
        }

        public string GetLocation(ContentId id)
        {
            // Joins Name, the content type name and the item name with slashes. For type name
            // "Questionnaire" and item "Q1", the result is Name followed by "/Questionnaire/Q1".
            return Name + "/" + id.TypeId.ContentTypeName + "/" + id.Name;
        }

        public bool Contains(ContentId contentId)
        {
            if (contentId == null)
            {
                throw new ArgumentNullException("contentId");
            }

            IContentStore contentStore;
            // Returns true only when a store is registered for the id's type and that store
            // reports the id.
            if (_contentStores.TryGetValue(contentId.TypeId, out contentStore) && contentStore.Contains(contentId))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Because this is an iterator method, the null check runs when enumeration starts, not at
        /// the call. It yields nothing when no store is registered for the type. Each id the store
        /// returns has its Location set to this environment before it is yielded.
        /// </summary>
        public IEnumerable<ContentId> GetList(ContentTypeId contentTypeId, string filter)
        {
            if (contentTypeId == null)
            {
                throw new ArgumentNullException("contentTypeId");
            }

            IContentStore contentStore;
            if (_contentStores.TryGetValue(contentTypeId, out contentStore))
            {
                foreach(ContentId contentId in contentStore.GetList(contentTypeId, filter))
                {
                    contentId.Location = GetLocation(contentId);
                    yield return contentId;
                }
            }
        }

        /// <summary>
        /// Works like the two-argument GetList and passes filterType through to the store.
        /// </summary>
        public IEnumerable<ContentId> GetList(ContentTypeId contentTypeId, string filter, string filterType)
        {
            if (contentTypeId == null)
            {
                throw new ArgumentNullException("contentTypeId");
            }

            IContentStore contentStore;
            if (_contentStores.TryGetValue(contentTypeId, out contentStore))
            {
                foreach (ContentId contentId in contentStore.GetList(contentTypeId, filter, filterType))
                {
                    contentId.Location = GetLocation(contentId);
                    yield return contentId;
                }
            }
        }

        bool IContentEnvironment<IContentItem>.Import(IContentItem item, QueryOverrideContentItem queryOverride)
        {
            return ImportContentItem(item, queryOverride);
        }

        IContentItem IContentEnvironment<IContentItem>.Export(ContentId contentId)
        {
            return ExportContentItem(contentId);
        }

        public IRootnode Export(ContentId contentId)
        {
            Trace.TraceInformation("Exporting {0}: {1} from {2}", contentId.TypeId, contentId.Name,
                                   contentId.Location);
            // Goes through ExportContentItem, so the cache and store rules apply, and returns null
            // when neither holds the item.
            IContentItem contentItem = ExportContentItem(contentId);
            if (contentItem == null)
            {
                return null;
            }

            IRootnode item = contentItem.GetRootnode();
            // Every external resource of the returned node gets a Location. One with no location
            // is given this environment's location. One whose environment name differs from Name,
            // compared ignoring case, is also repointed here.
            foreach (ContentId externalresource in item.GetExternalResources(true))
            {
                if (externalresource.Location == null)
                {
                    externalresource.Location = GetLocation(externalresource);
                }

                if (!String.Equals(externalresource.GetContentEnvironmentName(), Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    externalresource.Location = GetLocation(externalresource);
                }
            }

            return item;
        }

        public bool Import(IRootnode item, QueryOverrideContentItem queryOverride)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            bool operationCancelled;
            bool? operationAllYes;
            ImportExternallyReferencedContentItems(item, queryOverride, out operationCancelled, out operationAllYes);

            // The stages must run in this order. Externals are brought in first so their locations
            // point here, project collection ids are synchronised before conversion, and embedded
            // items are saved only after the root item is saved.
            BeforeConvertToContentItem(item);
            IContentItem contentItem = ConvertoConventItem(item);

            IEnumerable<ContentId> referencedItems;
            // When the externals stage has already produced a yes-to-all or no-to-all answer, the
            // root is not offered to the prompt here; that answer decides below.
            if (!operationAllYes.HasValue)
            {
                // After a successful save, the referenced ids returned by the store feed the
                // version provider used to enumerate embedded items.
                if (ImportContentItem(contentItem, queryOverride, out operationCancelled, out referencedItems, ref operationAllYes))
                {
                    ImportEmbeddedContentItems(item, queryOverride, contentItem, ref operationCancelled, ref operationAllYes, referencedItems);
                    return true;
                }
            }

            if (operationCancelled)
                return false;

            // Reached when the answer to all was yes, or when the prompted import did not save.
            // When the answer to all was yes, this path overwrites the item and its embedded items
            // without asking again. Otherwise, or when the store does not save it, nothing is saved.
            if (operationAllYes.HasValue && operationAllYes.Value)
            {
                OverwriteContentItem(contentItem, out referencedItems);
                // If no store is registered for the type or CanSave refuses the item,
                // referencedItems stays null and the import reports false without touching
                // embedded items.
                if (referencedItems == null)
                {
                    return false;
                }
                // Saves embedded items through OverwriteParentContentItem, which does not prompt.
                OverwriteParentContentItem(contentItem, CreateContentVersionProvider(item, referencedItems));
                return true;
            }

            return false;
        }

      
        /// <summary>
        /// Walks the node's external resources in order. Each one is exported from the environment
        /// named by its id, imported here, and then repointed at this environment. Both maps are
        /// keyed by the old location, ignoring case, so a resource seen again under the same path
        /// is not imported again; it only receives the location and name recorded for the first
        /// one.
        /// </summary>
        private void ImportExternallyReferencedContentItems(IRootnode item, QueryOverrideContentItem queryOverride, out bool operationCancelled,
                                                            out bool? operationAllYes)
        {
            operationCancelled = false;
            operationAllYes = null;

            Dictionary<string, string> mapOldPathToNewPath = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

            Dictionary<string, string> mapOldPathToNewName = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            var items = item.GetExternalResources(true);

            foreach (ContentId externalResource in items)
            {
                // After a cancel, the remaining resources are skipped and left unchanged.
                if (operationCancelled)
                {
                    continue;
                }

                string oldPath = externalResource.Location;

                // A resource with no location cannot be matched in the maps or traced to its
                // environment, so the whole import stops with an exception.
                if (oldPath == null)
                {
                    throw new Shared.OCException("Missing location");
                }

                if (!mapOldPathToNewPath.ContainsKey(oldPath))
                {

                    IContentEnvironment<IContentItem> currContentEnvironment = null;
                    string contentEnvironmentName = externalResource.GetContentEnvironmentName();

                    currContentEnvironment = ContentEnvironmentFactory.Instance.Get<IContentItem>(contentEnvironmentName);
                    // Resources whose environment is not registered, or that already belong to
                    // this environment, are left as they are.
                    if (currContentEnvironment != null && currContentEnvironment != this)
                    {
                        IContentItem contentInstance = null;
                        
                        // Template ids are fetched only when this environment does not already
                        // hold them; other ids are fetched every time.
                        if (externalResource.IsTemplateId)
                        {
                            if (!Contains(externalResource))
                            {
                                   contentInstance = currContentEnvironment.Export(externalResource);
                            }
                        }
                        else
                        {                            
                            contentInstance = currContentEnvironment.Export(externalResource);
                        }

                        if (contentInstance != null)
                        {
                            IEnumerable<ContentId> referencedItems = null;

                            // With no standing answer the user is asked, and yes-to-all overwrites
                            // without asking. No-to-all skips the save, but the resource is still
                            // repointed below because an instance was exported.
                            if (!operationAllYes.HasValue)
                            {
                                ImportContentItem(contentInstance, queryOverride, out operationCancelled, out referencedItems, ref operationAllYes);
                                if (operationCancelled)
                                {
                                    continue;
                                }
                            }
                            else if (operationAllYes.Value)
                            {
                                OverwriteContentItem(contentInstance, out referencedItems);
                            }

                            // Template ids keep their location and are not recorded in the maps,
                            // so a repeated template path goes through the environment lookup
                            // again.
                            if (!externalResource.IsTemplateId)
                            {
                                externalResource.Location = GetLocation(externalResource);
                                if (referencedItems != null)
                                {
                                 CreateContentVersionProvider(item, referencedItems);
                                }

                                mapOldPathToNewPath[oldPath] = externalResource.Location;
                                mapOldPathToNewName[oldPath] = externalResource.Name;
                            }
                        }
                    }
                }
                else
                {
                    externalResource.Location = mapOldPathToNewPath[oldPath];
                    externalResource.Name = mapOldPathToNewName[oldPath];
                }
            }
        }

        private static IContentItem ConvertoConventItem(IRootnode item)
        {
            // Looks up the content type registered for the node's type id and lets that type wrap
            // the node as a content item.
            ContentTypeId typeId = item.ContentId.TypeId;
            IContentType type = ContentTypeFacade.GetContentType(typeId);
            return type.CreateItem(item);
        }

        private void ImportEmbeddedContentItems(IRootnode item, QueryOverrideContentItem queryOverride, IContentItem contentItem,
                                                ref bool operationCancelled, ref bool? operationAllYes, IEnumerable<ContentId> referencedItems)
        {
            // Gives both the new item's id and the node's id this environment's location. The
            // global namespace cache is then cleared before the version provider is built and
            // embedded items are enumerated.
            contentItem.Id.Location = item.ContentId.Location = GetLocation(item.ContentId);

            NamespaceProviderFactory.Instance.ClearCache();
            ContentVersionProvider provider = CreateContentVersionProvider(item, referencedItems);
           
            foreach (IContentItem embeddedContentItem in contentItem.GetEmbeddedContentItems(this, provider))
            {
                // Skips an embedded item only when it is a questionnaire whose name begins with
                // "ProjectBuilder.DefaultQuestionnaire"; an item of another type with that name
                // prefix is still imported.
                if (!embeddedContentItem.Name.StartsWith("ProjectBuilder.DefaultQuestionnaire") || embeddedContentItem.TypeId != ContentTypeIds.Questionnaire)
                {
                    // Each embedded item follows the standing answer: prompt while none is set,
                    // overwrite on yes-to-all, skip on no-to-all. A cancel on one item does not
                    // stop the loop, and later items still prompt because the answer stays unset.
                    if (!operationAllYes.HasValue)
                    {
                        ImportContentItem(embeddedContentItem, queryOverride,
                                          out operationCancelled,
                                          ref operationAllYes);
                    }
                    else if (operationAllYes.Value)
                    {

                        OverwriteContentItem(embeddedContentItem);
                    }
                }
            }
        }

        /// <summary>
        /// Combines the ids referenced by a save with every formdata id in this environment into
        /// one provider.
        /// </summary>
        protected ContentVersionProvider CreateContentVersionProvider(IRootnode item, IEnumerable<ContentId> referencedItems)
        {
            NamespaceProviderFactory.Instance.ClearCache();
            // GetList is lazy, so each enumeration of formdataIds below asks the store again and
            // sets the locations again.
            IEnumerable<ContentId> formdataIds = GetList(ContentTypeIds.Formdata, "");
            // With caching on, each unseen formdata id gets a null entry. The import prompt then
            // treats it as existing, while ExportContentItem still loads it from the store.
            if (EnableCaching)
            {
                foreach (var contentId in formdataIds)
                {
                    if (!Cache.ContainsKey(contentId))
                    {
                        Cache.Add(contentId, null);
                    }
                }
            }
            ContentVersionProvider provider = new ContentVersionProvider();
            provider.AddRange(referencedItems);
            provider.AddRange(formdataIds);
            return provider;
        }

        #region IServiceContainer members

        /// <summary>
        /// This explicit implementation and both public GetService overloads read the same inner
        /// container.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            return serviceContainer.GetService(serviceType);
        }

        /// <summary>
        /// Each AddService and RemoveService overload forwards its arguments unchanged to the inner
        /// container.
        /// </summary>
        public void AddService(Type serviceType, object serviceInstance)
        {
            serviceContainer.AddService(serviceType, serviceInstance);
        }

        public void AddService(Type serviceType, object serviceInstance, bool promote)
        {
            serviceContainer.AddService(serviceType, serviceInstance, promote);
        }

        public void AddService(Type serviceType, ServiceCreatorCallback callback)
        {
            serviceContainer.AddService(serviceType, callback);
        }

        public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
        {
            serviceContainer.AddService(serviceType, callback, promote);
        }

        public void RemoveService(Type serviceType)
        {
            serviceContainer.RemoveService(serviceType);
        }

        public void RemoveService(Type serviceType, bool promote)
        {
            serviceContainer.RemoveService(serviceType, promote);
        }

        #endregion

        public void ClearCache()
        {
            // Empties the item cache, including null placeholders; the namespace provider held in
            // its field is not affected.
            Cache.Clear();
        }



        /// <summary>
        /// Collects purpose names from a questionnaire into the project: tokens from each page
        /// condition, and every entry of each answer's add, remove and reset purpose arrays, all
        /// passed to ManualyAddPurpose. The casts throw InvalidCastException when externalResource
        /// is not a QuestionnaireContentItem, or when a page is visited and item is not an
        /// IProject.
        /// </summary>
        private static void ScanForMissingPurposesAndAddThem(IRootnode item, IContentItem externalResource)
        {
            QuestionnaireContentItem questionnaireContentItem = (QuestionnaireContentItem) externalResource;
            global::Zenleza.OC.Interview.Questionnaire.Questionnaire questionnaire = questionnaireContentItem.Questionnaire;
            foreach (QuestionnairePage page in questionnaire.Pages)
            {
                IProject project = (IProject)item;

                foreach (var purpose in GetPurposesFromCondition(page.Condition))
                {
                    project.ManualyAddPurpose(purpose);
                }

                foreach (QuestionnaireQuestion question in page.Questions)
                {
                    foreach (QuestionnaireAnswer answer in question.Answers)
                    {
                        foreach (string purpose in answer.PurposesToAddArray)
                        {
                            project.ManualyAddPurpose(purpose);
                        }
                        foreach (string purpose in answer.PurposesToRemoveArray)
                        {
                            project.ManualyAddPurpose(purpose);
                        }
                        foreach (string purpose in answer.PurposesToResetArray)
                        {
                            project.ManualyAddPurpose(purpose);
                        }
                    }
                }
            }
        }

        private static IEnumerable<string> GetPurposesFromCondition(string condition)
        {
            // Yields each word token of the condition except NOT, AND and OR in any casing, so "a
            // and not b" yields a and b. A null condition makes Regex.Matches throw.
            foreach (Match match in _extractPurposesRegx.Matches(condition))
            {
                if (string.Compare(match.Value, "NOT", StringComparison.OrdinalIgnoreCase) != 0 &&
                    string.Compare(match.Value, "AND", StringComparison.OrdinalIgnoreCase) != 0 &&
                    string.Compare(match.Value, "OR", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    yield return match.Value;
                }
            }
        }

        public bool ImportContentItem(IContentItem contentItem, QueryOverrideContentItem queryOverride)
        {
            bool operationCancelled;
            // The shorter overloads chain down to the five-argument one and start with no standing
            // answer, so the prompt is honoured.
            return ImportContentItem(contentItem, queryOverride, out operationCancelled);
        }

        public bool ImportContentItem(IContentItem contentItem, QueryOverrideContentItem queryOverride, out bool operationCancelled)
        {
            bool? operationAllYes = null;
            return ImportContentItem(contentItem, queryOverride, out operationCancelled, ref operationAllYes);
        }

        public bool ImportContentItem(IContentItem contentItem, QueryOverrideContentItem queryOverride, out bool operationCancelled, ref bool? operationAllYes)
        {
            IEnumerable<ContentId> referencedItems;
            return ImportContentItem(contentItem, queryOverride, out operationCancelled, out referencedItems, ref operationAllYes);
        }

        /// <summary>
        /// Saves only when a store exists for the item's type and accepts it through CanSave.
        /// Otherwise it returns false with no referenced items and without prompting.
        /// </summary>
        public bool ImportContentItem(IContentItem contentItem, QueryOverrideContentItem queryOverride, out bool operationCancelled, out IEnumerable<ContentId> referencedItems, ref bool? operationAllYes)
        {
            if (contentItem == null)
            {
                throw new ArgumentNullException("contentItem");
            }

            operationCancelled = false;

            IContentStore contentStore;
            CannotImportReasonCode reasonCode;
            if (_contentStores.TryGetValue(contentItem.TypeId, out contentStore) &&
                contentStore.CanSave(contentItem, out reasonCode))
            {
                bool overwrite = true;
                if (queryOverride != null)
                {
                    // The prompt is raised only for an item that already exists, either cached
                    // while caching is on or present in the store. New items, and calls without a
                    // callback, are saved straight away.
                    if ((EnableCaching && Cache.ContainsKey(contentItem.Id)) || contentStore.Contains(contentItem.Id))
                    {
                        var contentLocation = contentStore.GetLocation();
                        var arg = new QueryOverrideContentItemEventArgs(contentItem.Id, contentLocation.GetServerName());
                        queryOverride(this, arg);
                        // Cancel returns before the answer is copied, so operationAllYes keeps its
                        // earlier value.
                        if (arg.Cancel)
                        {
                            operationCancelled = true;
                            referencedItems = null;
                            return false;
                        }

                        // Records the prompt's yes-to-all answer for the caller's later items; the
                        // decision for this single item comes from Overwrite.
                        operationAllYes = arg.OverwriteAll;
                        overwrite = arg.Overwrite;
                    }
                }

                // Even when this single item is declined, it is still saved if a yes-to-all answer
                // is set.
                if (overwrite || (operationAllYes.HasValue && operationAllYes.Value))
                {

                    Trace.WriteLine("Saving " + contentItem.Name + " to " + contentStore.GetLocation().GetServerName());
                    referencedItems = contentStore.SaveItem(contentItem);
                    // The cache is updated even with caching off, and the id's location is set
                    // only after the store has saved the item.
                    Cache[contentItem.Id] = contentItem;
                    contentItem.Id.Location = GetLocation(contentItem.Id);
                    return true;
                }
            }
            referencedItems = null;
            return false;
        }

        private void BeforeConvertToContentItem(IRootnode rootNode)
        {
            // Applies only to projects: every workflow node in preorder is visited with a
            // synchroniser bound to this environment. Cast throws if a node in Preorder is not an
            // IWorkflowNode.
            var project = rootNode as IProject;
            if (project != null)
            {
                CollectionIdSynchronizer synchronizer = new CollectionIdSynchronizer(this);
                foreach (IWorkflowNode workflowNode in project.Preorder.Cast<IWorkflowNode>())
                {
                    workflowNode.Accept(synchronizer);
                }
            }
        }

        public void OverwriteParentContentItem(IContentItem contentItem, ContentVersionProvider provider)
        {
            // Saves each embedded item of the given item without prompting; the given item itself
            // is not saved here.
            IEnumerable<IContentItem> embeddedContentItems = contentItem.GetEmbeddedContentItems(this, provider);
            foreach (IContentItem emb in embeddedContentItems)
            {
                OverwriteContentItem(emb);
            }
        }

        public void OverwriteContentItem(IContentItem contentItem)
        {
            IEnumerable<ContentId> referencedItems;
            OverwriteContentItem(contentItem, out referencedItems);
        }

        /// <summary>
        /// Saves without any prompt or existence check, using the same store and CanSave rules as
        /// ImportContentItem. referencedItems is null when no store is registered or CanSave
        /// refuses.
        /// </summary>
        public void OverwriteContentItem(IContentItem contentItem, out IEnumerable<ContentId> referencedItems)
        {
            if (contentItem == null)
            {
                throw new ArgumentNullException("contentItem");
            }

            IContentStore contentStore;
            CannotImportReasonCode reasonCode;
            if (_contentStores.TryGetValue(contentItem.TypeId, out contentStore) && contentStore.CanSave(contentItem, out reasonCode))
            {
                Trace.WriteLine("Saving " + contentItem.Name + " to " + contentStore.GetLocation().GetServerName());
                referencedItems = contentStore.SaveItem(contentItem);
                Cache[contentItem.Id] = contentItem;
                contentItem.Id.Location = GetLocation(contentItem.Id);
            }
            else
            {
                referencedItems = null;
            }
        }

        public string GetDefaultServer(ContentId contentId)
        {
            // Ignores contentId and drops the first seven characters of Name, which are the prefix
            // Name adds, leaving the raw environment name.
            return Name.Remove(0, 7);
        }

        public Credentials GetCredentials(ContentId contentId)
        {
            IContentStore contentStore;
            // Returns the credentials of the store registered for the id's type, or null when
            // there is none.
            if (_contentStores.TryGetValue(contentId.TypeId, out contentStore))
            {
                return contentStore.Credentials;
            }
            return null;
        }

        public IContentItem ExportContentItem(ContentId contentId)
        {
            if (contentId == null)
            {
                throw new ArgumentNullException("contentId");
            }

            IContentItem contentItem;
            // A null cache entry, such as a formdata placeholder, counts as a miss and falls
            // through to the store.
            if (EnableCaching && Cache.TryGetValue(contentId, out contentItem) && contentItem != null)
            {
                // clone when getting from cache, since the contentItem is loaded from the file system
                // and if not cloned, any changes would affect the cached contentItem
                return contentItem.Clone();
            }
            else
            {
                IContentStore contentStore;
                // Returns null when no store is registered or the store has no item. Otherwise the
                // fetched item gets this environment's location and, with caching on, replaces any
                // existing cache entry.
                if (_contentStores.TryGetValue(contentId.TypeId, out contentStore))
                {
                    IContentItem item = contentStore.GetItem(contentId);
                    if (item != null)
                    {
                        item.Id.Location = GetLocation(item.Id);
                        if (EnableCaching)
                        {
                            Cache[item.Id] = item;
                        }
                        return item;
                    }
                }
                return null;
            }
        }

        public void AddWebService(WsContentLocation location, Credentials credentials, ContentTypeId typeId)
        {
            if (location == null)
            {
                throw new ArgumentNullException("location");
            }
            if (credentials == null)
            {
                throw new ArgumentNullException("credentials");
            }
            if (typeId == null)
            {
                throw new ArgumentNullException("typeId");
            }

            // A web-service store cannot replace an existing store for the same type, whereas
            // AddContentStore overwrites.
            if (_contentStores.ContainsKey(typeId))
            {
                throw new NotSupportedException("Only one type id pr contentlocation is supported " + typeId);
            }
            _contentStores[typeId] = new RuntimeContentStore<WsContentLocation>(typeId, location, credentials);
        }

        public IContentStore GetDefaultContentStore(ContentTypeId contentIdType)
        {
            // Returns null when no store is registered for the type.
            return _contentStores.ContainsKey(contentIdType) ? _contentStores[contentIdType] : null;
        }

        public void AddContentStore(IRuntimeContentStore contentStore)
        {
            if (contentStore == null)
            {
                throw new ArgumentNullException("contentStore");
            }

            // Registers the store under its own TypeId; a store that does not implement
            // IContentStore makes the cast throw InvalidCastException.
            _contentStores[contentStore.TypeId] = (IContentStore)contentStore;
        }

        #region IServiceProvider Members

        public T GetService<T>()
        {
            // Casts the container's result to T. For a reference type, an unregistered service
            // gives null; for a value type, the cast of null throws.
            return (T) serviceContainer.GetService(typeof (T));
        }

        #endregion

        #region IServiceProvider Members

        public object GetService(Type serviceType)
        {
            return serviceContainer.GetService(serviceType);
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Disposes the inner service container, which holds the namespace provider
            // registration.
            serviceContainer.Dispose();
        }

        #endregion


    }

    /// <summary>
    /// Lets the cache match ids by type and name alone, ignoring Location.
    /// </summary>
    internal class NameAndTypeContentIdComparer : IEqualityComparer<ContentId>
    {
        #region IEqualityComparer<ContentId> Members

        public bool Equals(ContentId x, ContentId y)
        {
            // Two nulls are equal, and a null never equals a non-null id. Otherwise type ids and
            // names are compared with their == operators, so name matching is case-sensitive.
            if (x != null && y != null)
            {
                return x.TypeId == y.TypeId && x.Name == y.Name;
            }
            return x == null && y == null;
        }

        public int GetHashCode(ContentId obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            // Combines the two hashes with a bitwise OR, so ids equal by type and name get equal
            // hashes. A null Name or TypeId throws NullReferenceException here.
            return obj.TypeId.GetHashCode() | obj.Name.GetHashCode();
        }

        #endregion
    }
}

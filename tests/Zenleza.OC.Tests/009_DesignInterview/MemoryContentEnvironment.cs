/*
 * An in-memory content server for the form-data builders. Items are held and found by name only,
 * so two items with the same name overwrite each other whatever their type. The one built-in item
 * is the namespace list, rebuilt from a constant on every request. The namespace provider is the
 * only service offered, and listing content is not supported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Zenleza.OC.Design.Interview.Business.Formdata;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes;
using Zenleza.OC.Design.Interview.Interface.ImportExport;
using Zenleza.OC.Design.Interview.Interface.Providers;

namespace Zenleza.OC.Tests.DesignInterview
{
    /// <summary>
    /// The server's content as the form data builders read it: stored items by name, and the
    /// namespace list of the server ("Namespacelist").
    /// </summary>
    internal sealed class MemoryContentEnvironment : IContentEnvironment<IContentItem>
    {
        /// <summary>
        /// A single namespace entry, deserialized into an OcConfigXml each time it is asked for.
        /// </summary>
        private const string NamespaceList =
            "<namespaces><namespace name=\"tmp\" namespaceFriendlyName=\"tmp\" uri=\"http://rep.oio.dk/tmp.dk/xml/schemas/2003/12/01/\" schemaPath=\"tmp\" authorityName=\"Test authority\" authorityLogo=\"/tmp/logo.png\" /></namespaces>";

        /// <summary>
        /// Keyed by item name; a later item with the same name replaces the earlier one.
        /// </summary>
        private readonly Dictionary<string, IContentItem> _items = new Dictionary<string, IContentItem>();

        public string Name
        {
            get { return "http://memory"; }
        }

        public void Add(IContentItem item)
        {
            _items[item.Name] = item;
        }

        public IContentItem Export(ContentId contentId)
        {
            // Only this exact type and name pair gets the built-in list; any other OcConfigXml
            // request falls through to the stored items.
            if (contentId.TypeId == ContentTypeIds.OcConfigXml && contentId.Name == "Namespacelist")
            {
                var config = new OcConfigXml();
                config.Deserialize(contentId, new MemoryStream(Encoding.UTF8.GetBytes(NamespaceList)));
                return config;
            }
            IContentItem item;
            // A missing name gives null instead of an exception.
            return _items.TryGetValue(contentId.Name, out item) ? item : null;
        }

        public object GetService(Type serviceType)
        {
            // The namespace provider is obtained for this environment; every other service type
            // gives null.
            return serviceType == typeof(INamespaceProvider) ? NamespaceProviderFactory.Instance.Get(this) : null;
        }

        public bool Import(IContentItem item, QueryOverrideContentItem queryOverride)
        {
            // Every import is accepted and the override argument is ignored.
            Add(item);
            return true;
        }

        public bool Contains(ContentId contentId)
        {
            // The type id is ignored, so an item of any type with this name counts as present.
            return _items.ContainsKey(contentId.Name);
        }

        public IEnumerable<ContentId> GetList(ContentTypeId typeId, string searchText)
        {
            throw new NotSupportedException();
        }

        public IEnumerable<ContentId> GetList(ContentTypeId typeId, string searchText, string searchTypeFilter)
        {
            throw new NotSupportedException();
        }

        public string GetLocation(ContentId resource)
        {
            // The environment name, a plus sign, then the resource name; for example, "OrderForm"
            // gives Name followed by "+OrderForm".
            return Name + "+" + resource.Name;
        }
    }
}

/*
 * Stores ContentIds in a dictionary keyed through the given comparer, so that a later id the
 * comparer deems equal finds a stored id. The stored id supplies the version.
 */
using System.Collections.Generic;
using System;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
    public class ContentVersionProvider : IContentVersionProvider
    {
        /// <returns>Version or null if version info not available</returns>
        public string GetVersion(ContentId contentId)
        {
            ContentId foundContentId;

            // A null id returns null without a lookup, as does an id with no equal stored id.
            if (contentId != null && _versions.TryGetValue(contentId, out foundContentId))
                return foundContentId.Version;

            return null;
        }

        /// <summary>
        /// True if versions of specified content are both known and equal, otherwise false.
        /// </summary>
        public bool IsSameVersion(ContentId contentId0, ContentId contentId1)
        {
            var version0 = GetVersion(contentId0);
            var version1 = GetVersion(contentId1);
            if (version0 == null || version1 == null)
                return false;
            // Both versions must be known. They then match ignoring case, so "1.2a" equals "1.2A".
            return String.Equals(version0, version1, StringComparison.InvariantCultureIgnoreCase);
        }

        public void Add(ContentId contentId)
        {
            // Assigning through the indexer overwrites instead of throwing, so the most recently
            // added of several equal ids supplies the version.
            _versions[contentId] = contentId;
        }

        public void AddRange(IEnumerable<ContentId> contentIds)
        {
            foreach (var contentId in contentIds)
                Add(contentId);
        }

        private readonly IDictionary<ContentId, ContentId> _versions
            = new Dictionary<ContentId, ContentId>(new NameAndTypeContentIdComparer());
    }
}

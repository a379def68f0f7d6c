/*
 * Declares the questionnaire root node. It holds form-wide settings (form id, whether users may
 * reorder, add or remove pages, start-page suppression, help id, form-data target namespace,
 * broker rule) and read-only version and metadata values. It also offers queries that collect the
 * pages, the layoutable containers and the purposes used across the questionnaire.
 */
using System;
using System.Collections.Generic;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Interface
{
    /// <summary>
    /// A questionnaire: the root node of pages.
    /// </summary>
    public interface IQuestionnaire : IRootnode
    {
        /// <summary>
        /// The two minimum-version strings and the two Version values are get-only, so only the
        /// implementation decides them.
        /// </summary>
        string MinimumFrontendVersion { get; }

        string MinimumBackendVersion { get; }

        uint FormId { get; set; }

        bool UserCanChangePageOrder { get; set; }

        bool UserCanAddOrRemovePages { get; set; }

        bool SuppressStartPage { get; set; }

        string HelpID { get; set; }

        string FormDataTargetNamespace { get; set; }

        ContentId BrokerRuleId { get; set; }

        Version SavedVersion { get; }

        Version CurrentVersion { get; }

        MetaDataDictionary MetaData { get; }

        IEnumerable<string> GetAllUsedPurposesInQuestionnaire();

        ILayoutableContainer[] GetLayoutableContainers();

        IPage[] GetPages();
    }
}

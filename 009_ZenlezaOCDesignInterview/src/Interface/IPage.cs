/*
 * Declares what a questionnaire page carries beyond its grid layout: meta data, scripts, event
 * handlers, validation settings, rules, a condition and a lookup of nodes by unique id.
 */
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Rules;

namespace Zenleza.OC.Design.Interview.Interface
{
    /// <summary>
    /// A page of a questionnaire.
    /// </summary>
    public interface IPage : ILayoutableContainer
    {
        /// <summary>
        /// Entries kept and written back unchanged; names listed as static data are dropped when
        /// added.
        /// </summary>
        MetaDataDictionary MetaData { get; }

        bool IsFreeLayout { get; set; }

        string Script { get; set; }

        string ExitLink { get; set; }

        string WaitText { get; set; }

        string Styles { get; set; }

        string Events_Onload { get; set; }

        string Events_OnValidate { get; set; }

        /// <summary>
        /// True once the layout editor has loaded the page's layout.
        /// </summary>
        bool HasLoaded { get; set; }

        SentenceFragmentValueCollection Rules { get; set; }

        string ValidationScriptName { get; set; }

        string ValidationScriptFunction { get; set; }

        string Condition { get; set; }

        /// <summary>
        /// Finds a node by its UniqueID, the value insert tags store as their name.
        /// </summary>
        INode FindByUniqueID(string uniqueID);
    }
}

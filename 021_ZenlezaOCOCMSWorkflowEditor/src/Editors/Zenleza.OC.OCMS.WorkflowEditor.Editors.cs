/*
 * Declares the interface that workflow item editors implement so their display can be refreshed
 * from a business object.
 */
namespace Zenleza.OC.OCMS.WorkflowEditor.Editors
{
    using System.Windows.Forms;
    using Zenleza.OC.OCMS.WorkflowEditor.Components;
    using Zenleza.OC.OCMS.WorkflowEditor.Commands;
    using Zenleza.OC.Core;
    using Zenleza.OC.Design.Common;
    using Zenleza.OC.Design.Common.LegacyFramework;
    using Zenleza.OC.OCMS.Localization;
    using Zenleza.OC.Design.Interview.Business;

    public interface IWorkflowItemEditor
    {
        /// <summary>
        /// The parameter is typed as object, so any business object type can be passed.
        /// </summary>
        void UpdateUI(object businessObject);
    }

}

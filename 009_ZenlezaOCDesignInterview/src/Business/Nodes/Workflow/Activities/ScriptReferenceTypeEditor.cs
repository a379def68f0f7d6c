/*
 * Property-grid editor that lets the user pick script resources through the shared
 * resource-selector flow of its base class. It supplies a ScriptSelector backed by the facade's
 * server and file lookups, and asks for a modal dialog when the edited object is a node or no
 * context is given.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.Controls.ResourceSelector;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Business.Services;
using System.Windows.Forms.Design;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
  class ScriptReferenceTypeEditor : ContentIdReferenceTypeEditorBase
  {
    /// <summary>
    /// Script content type with multiple selection, so EditValue yields a ContentIdCollection.
    /// </summary>
    public ScriptReferenceTypeEditor()
      : base(ContentTypeIds.Script, true)
    {
    }

    protected override ResourceSelector CreateResourceSelector(IConfigurationService configurationService, ResourceSelectorFacade resourceSelectorFacade)
    {
      // The dialog lists resources from server or files through the facade and reads its settings
      // from the "ResourceDialogs" section.
      return new ScriptSelector(
        resourceSelectorFacade.GetResourcesFromServer,
        resourceSelectorFacade.GetResourcesFromFiles,
        configurationService.GetConfigurationSection(ResourceDialogConfigSectionName, false));
    }

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      if (context != null)
      {
        var node = context.Instance as INode;
        if (node == null)
        {
          // Non-node instances get the base UITypeEditor style, which is None, so no dialog button
          // is shown.
          return base.GetEditStyle(context);
        }
        return UITypeEditorEditStyle.Modal;
      }
      return UITypeEditorEditStyle.Modal;
    }
  }
}

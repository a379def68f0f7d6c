/*
 * Base for property-grid editors that choose a content reference through a resource-selector
 * dialog. EditValue pre-fills the dialog from the current value's file or server location, shows
 * it modally through the Windows Forms editor service, and on OK applies the choice as a set
 * command on the root's command stack. It also records the server and credentials last used on the
 * root. Subclasses fix the content type and single or multiple selection in the constructor and
 * build the concrete dialog in CreateResourceSelector.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms.Design;
using System.Drawing.Design;

using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.Controls.ResourceSelector;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Common.Icons;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Business.Properties;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
  abstract class ContentIdReferenceTypeEditorBase : UITypeEditor
  {

    /// <summary>
    /// Called once per edit; EditValue disposes the returned dialog when the edit ends.
    /// </summary>
    protected abstract ResourceSelector CreateResourceSelector(IConfigurationService configurationService, ResourceSelectorFacade resourceSelectorFacade);

    protected const string ResourceDialogConfigSectionName = "ResourceDialogs";

    /// <summary>
    /// Returns the incoming value unchanged when the edited instance is not an INode or the dialog
    /// is not confirmed.
    /// </summary>
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      var node = context.Instance as INode;
      if (node != null)
      {
        var rootNode = node.FindRoot();
        var configurationService = (IConfigurationService)rootNode.GetService(typeof(IConfigurationService));

        var resourceSelectorFacade = new ResourceSelectorFacade(_typeId);

        using (var dialog = CreateResourceSelector(configurationService, resourceSelectorFacade))
        {
          dialog.MultiSelect = _multiSelect;
          ContentId selectedResource;
          // From a collection only the first ContentId pre-fills the dialog; an empty collection
          // leaves it blank.
          var rids = value as IEnumerable<ContentId>;
          if (rids != null)
          {
            using (var enumerator = rids.GetEnumerator())
            {
              selectedResource = enumerator.MoveNext() ? enumerator.Current : null;
            }
          }
          else
          {
            selectedResource = value as ContentId;
          }
          if (selectedResource != null)
          {
            var location = ContentEnvironmentFactory.Instance.GetLocation(selectedResource);
            // With no known location the dialog opens with its defaults.
            if (location.HasValue)
            {
              switch (location.Value.LocationType)
              {
                case ContentEnvironmentFactory.LocationType.File:
                  // A file location is split into name and folder, so "dir\form.ext" gives
                  // FileName "form.ext" and InitialDirectory "dir".
                  dialog.FileName = System.IO.Path.GetFileName(
                    location.Value.LocationName);
                  dialog.InitialDirectory =
                    System.IO.Path.GetDirectoryName(location.Value.LocationName);
                  break;
                case ContentEnvironmentFactory.LocationType.Server:
                  dialog.Server = location.Value.LocationName;
                  var credentials = location.Value.Credentials;
                  if (credentials != null)
                  {
                    dialog.Username = credentials.UserName;
                    dialog.Password = credentials.Password;
                    dialog.Domain = credentials.Domain;
                    dialog.UseWindowsAuthentication = credentials.UseWindowsAuthentication;
                    dialog.UseCurrentWindowsUser = credentials.UseCurrentWindowsUser;
                  }
                  break;
                default:
                  // Any other location type aborts the edit with an exception.
                  throw new ApplicationException("Invalid location type " + location.Value.LocationType);
              }
            }
          }

          var ext = ContentTypeFacade.GetDefaultFileExtension(_typeId);
          // Filter text comes from a resource format filled with the default extension and the
          // content type name.
          dialog.FileFilter = string.Format(
             Resources.FileFilter, ext, _typeId.ContentTypeName);

          var editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
          if (editorService.ShowDialog(dialog) == System.Windows.Forms.DialogResult.OK)
          {
            object selection = value;
            try
            {
              // Multi-select editors return a ContentIdCollection of every selected resource;
              // single-select ones return FirstResource.
              selection = _multiSelect
                            ? (object)new ContentIdCollection(dialog.SelectedResources.Cast<ContentId>())
                            : (object)dialog.FirstResource;
            }
            catch (OcmsFriendlyException ex)
            {
              // just show the message, but the selection has not been changed
              ex.Show(null, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
              // The error is shown and the old value returned; no command is executed.
              return selection;
            }

            var commandStack = (ICommandStackService)rootNode.GetService(typeof(ICommandStackService));
            // Going through the command stack makes the change undoable; the same selection is
            // also returned to the grid.
            commandStack.CommandStack.Execute(
                node.CreateSetCommand(context.PropertyDescriptor.Name, selection));

            // Remembered on the root.
            rootNode.LastUsedServer = dialog.Server;
            rootNode.LastCredentials = dialog.Credentials;

            return selection;
          }
        }
      }

      return value;
    }

    /// <summary>
    /// Content type whose resources the dialog lists and whose default extension builds the file
    /// filter.
    /// </summary>
    private readonly ContentTypeId _typeId;
    /// <summary>
    /// Chooses between one ContentId and a ContentIdCollection as the edited result.
    /// </summary>
    private readonly bool _multiSelect;

    protected ContentIdReferenceTypeEditorBase(ContentTypeId typeId, bool multiSelect)
    {
      _typeId = typeId;
      _multiSelect = multiSelect;
    }
  }
}

/*
 * Provides a modal editor that lets the user pick a Formdata resource from a server. It returns
 * the chosen resource's name, or the incoming value when nothing is chosen.
 */
namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow
{
	using System;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using Zenleza.OC.Design.Common;
	using Zenleza.OC.Design.Common.Configuration;
	using Zenleza.OC.Design.Common.Controls.ResourceSelector;
	using Zenleza.OC.Design.Common.LegacyFramework;
	using Zenleza.OC.Design.Interview.Business.ImportExport;
	using Zenleza.OC.OCMS.Plugins;

	internal class ExportTypeUIEditor : UITypeEditor
	{
		private readonly ResourceSelectorFacade _resourceSelectorFacade = new ResourceSelectorFacade(ContentTypeIds.Formdata);
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			var edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			var configurationService = OcmsFrameworkFacade.Instance.GetService(typeof(IConfigurationService)) as IConfigurationService;
			// If the framework facade has no configuration service, no dialog opens and the
			// original value is returned.
			if (configurationService != null)
			{
				IConfigurationSection configurationSection = configurationService.GetConfigurationSection("ResourceDialogs", false);
				GetResourcesFromServerDelegate getResourcesFromServerDelegate = GetResourcesFromServer;

				using (var exportTypeSelector = new ExportTypeSelector(getResourcesFromServerDelegate, configurationSection))
				{
					DialogResult dialogResult = edSvc.ShowDialog(exportTypeSelector);
					if (dialogResult == DialogResult.OK)
					{
						// Returns the name of the first selected resource. If OK is pressed with
						// an empty selection, the code falls through and returns the original
						// value.
						foreach (ContentId item in exportTypeSelector.SelectedResources)
						{
							return item.Name;
						}
					}
				}
			}
			return value;
		}

		/// <summary>
		/// Passed to the selector as a delegate. Every search goes through the Formdata facade
		/// created with the editor and is fixed to the "Report" kind.
		/// </summary>
		ResourceData GetResourcesFromServer(string server, Credentials credentials, string searchText)
		{
			return _resourceSelectorFacade.GetResourcesFromServer(server, credentials, searchText, "Report");
		}
	}
}

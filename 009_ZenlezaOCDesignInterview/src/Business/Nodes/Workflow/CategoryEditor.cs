/*
 * Provides a modal property-grid editor for a string-array category value. EditValue first asks
 * for server credentials, fills the shared list of predefined categories from the server's
 * ProjectTypes configuration, and then shows a selection form seeded with that list and the
 * current value. If the server call throws, the list comes from a local XML file or an embedded
 * resource instead. Cancelling either dialog returns the value unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.OCMS.Plugins;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow {
	public class CategoryEditor : UITypeEditor {
		private const string ProjectTypesFile = "ProjectTypes.xml";
		private const string ProjectTypesPrefix = "Zenleza.OC.Design.Interview.Business.";
		private const string ProjectTypesXmlnode = "ProjectTypes";

		#region Properties

		private List<string> _predefinedCategories;

		#endregion

		#region UITypeEditor Members

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			IWindowsFormsEditorService editorService;

			// The list is rebuilt on every edit because GetCategoryList and LineUpCategories only
			// append to it.
			_predefinedCategories = new List<string>();

			editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			// Without the editor service no dialog can be shown, so null is returned rather than
			// the current value.
			if (editorService == null)
				return null;

			//Load ProjectTypes.XML
			var configurationService = (IConfigurationService)OcmsFrameworkFacade.Instance.GetService(typeof(IConfigurationService));
			var configuration = configurationService.GetConfigurationSection("ResourceDialogs", false);

			using (var serverUserNamePasswordDialog = new OC.Design.Common.Controls.ServerUserNamePasswordDialog(configuration)) {
				if (serverUserNamePasswordDialog.ShowDialog() == DialogResult.OK) {
					GetCategoryList(serverUserNamePasswordDialog.ServerName, new Credentials(serverUserNamePasswordDialog.UserName, serverUserNamePasswordDialog.Password, serverUserNamePasswordDialog.Domain, serverUserNamePasswordDialog.UseWindowsAuthentication, serverUserNamePasswordDialog.UseCurrentWindowsUser));
				} else {
					// Cancelling the credentials dialog keeps the current value unchanged.
					return value;
				}
			}

			{
				// The current value is cast to string[] and passed with the predefined list so the
				// form can show the existing selection.
				var form = new CategoryEditorForm(_predefinedCategories, (string[])value);
				if (editorService.ShowDialog(form) == DialogResult.OK) {
					return form.SelectedCategories.ToArray();
				} else {
					return value;
				}
			}
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			return UITypeEditorEditStyle.Modal;
		}

		#endregion

		private void GetCategoryList(string server, Credentials credentials) {
			try {
				var service = OcmsFrameworkFacade.Instance.GetService(typeof(IConfigurationService)) as IConfigurationService;
				// If the service is missing, no exception occurs, so the fallback is skipped and
				// the list stays empty.
				if (service != null) {
					var node = service.GetConfigurationFromServer(server, ProjectTypesXmlnode, credentials);
					LineUpCategories(node);
				}
			} catch (Exception) {
				// The fallback looks first for ProjectTypes.xml beside the assembly, then for the
				// embedded resource. If neither exists, the document stays empty, SelectSingleNode
				// returns null and no categories are added.
				string path = Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), ProjectTypesFile);
				var doc = new XmlDocument();
				if (File.Exists(path)) {
					doc.Load(path);
				} else {
					Stream stream = GetType().Assembly.GetManifestResourceStream(ProjectTypesPrefix + ProjectTypesFile);
					if (stream != null) {
						doc.Load(stream);
					}
				}
				LineUpCategories(doc.SelectSingleNode(ProjectTypesXmlnode));
			}
		}

		private void LineUpCategories(XmlNode node) {
			if (node != null) {
				// Each child node's inner text becomes one category, and duplicates are kept.
				foreach (XmlNode category in node.ChildNodes) {
					_predefinedCategories.Add(category.InnerText);
				}
			}
		}
	}
}

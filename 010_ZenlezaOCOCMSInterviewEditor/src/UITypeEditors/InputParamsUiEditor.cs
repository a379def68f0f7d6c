using System;
using System.Linq;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Business.DatasourceObject;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.OCMS.InterviewEditor.Facades;
using Zenleza.OC.OCMS.InterviewEditor.PropertyTypes;


namespace Zenleza.OC.OCMS.InterviewEditor.UITypeEditors
{
	/// <summary>
	/// Input parameter UIEditor, which lets the user pick an input parameter
	/// from the list offered by the content server.
	/// </summary>
	internal class InputParamsUiEditor : UITypeEditor
	{
		/// <summary>
		/// Holder for server location.
		/// Null if previous session hasnt been connected to a server.
		/// </summary>
		string _server;

		/// <summary>
		/// IWindowsFormsEditorService interface for dropdown control.
		/// </summary>
		IWindowsFormsEditorService _service;

		/// <summary>
		/// Parameter list for the current server, filled on the first edit and kept for later
		/// edits; it is reloaded when the server changes.
		/// </summary>
		OcDataSource.DataSourceAndDataItemsName[] _collection;

		/// <summary>
		/// Cache key of the server that _collection was loaded for.
		/// </summary>
		string _collectionName;

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			_service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (_service == null)
			{
				return null;
			}

			DynamicDropDownProperties props = (DynamicDropDownProperties)context.Instance;
            
			var dataSourceItemName = string.Empty;
			var questionnaire = (Questionnaire)props.Node.FindRoot();
			// Falls back to the questionnaire's last server only when this editor has none yet.
			if (string.IsNullOrEmpty(_server))
			{
				_server = questionnaire.LastUsedServer;
			}
			IContentEnvironment<IRootnode> env = questionnaire.GetContentEnvironment();
            
			if (props.DataSource != null && props.DataSource.Count >= 0)
			{
				if (!string.IsNullOrEmpty(props.DataSource.DataSourceName))
				{
					dataSourceItemName = props.DataSource.DataSourceName;

					if (env == null)
					{
						env = ContentEnvironmentFactory.Instance.Create( questionnaire.LastUsedServer, questionnaire.LastCredentials );
					}
				}
			}
			if (env != null && !env.Name.StartsWith("file://"))
			{
				_server = env.Name.Replace("http://", "");
			}
			// A file-based or missing environment gives no server, so the user is asked to choose
			// one; a true result means the choice was abandoned.
			if (env == null || env.Name.StartsWith("file://"))
			{
                if (string.IsNullOrEmpty(_server) || !ServerDropdownFacade.Instance.HasServerOnCache(_server + ":params"))
                {
                    if (ServerDropdownFacade.Instance.GetContentEnvironment(questionnaire, out env, ref _server))
                    {
                        return null;
                    }
                }
			}
			// Cache key shared with the facade, one entry per server.
			string collectionName = _server + ":params";
			if (_collection == null || _collectionName != collectionName)
			{
				_collectionName = collectionName;
				if (ServerDropdownFacade.Instance.HasServerOnCache(collectionName))
				{
                    _collection = ServerDropdownFacade.Instance.GetCollection(collectionName);
				}
				else
				{
                    _collection = ServerDropdownFacade.Instance.GetInputParametersList(env);
					if (_collection != null)
					{
                        ServerDropdownFacade.Instance.AddServerWithList(collectionName, _collection);
					}
					else
					{
						// A server that returned no parameter list is cleared as last used, so the
						// next edit does not reuse it.
						questionnaire.LastUsedServer = string.Empty;
						return null;
					}
				}
			}
			ListBox inputSelectBox = ServerDropdownFacade.Instance.GetDropDownBox(collectionName);
			// The dropdown closes on the first mouse release, so one click both selects and
			// commits.
			inputSelectBox.MouseUp += ControlMouseUp;
			if (!string.IsNullOrEmpty(dataSourceItemName))
			{
				inputSelectBox.SelectedItem = dataSourceItemName;
			}
			_service.DropDownControl(inputSelectBox);
            
			string inputName;
			// The existing data source name is kept only when nothing is selected in the dropdown.
			if (inputSelectBox.SelectedItem == null)
			{
				if (string.IsNullOrEmpty(dataSourceItemName))
				{
					return value;
				}
				inputName = dataSourceItemName;
			}
			else
			{
				inputName = inputSelectBox.SelectedItem.ToString();
			}

			// The separator entry yields no data items, so the edit returns null.
			if (string.Compare(inputName, "-------", StringComparison.OrdinalIgnoreCase) != 0)
			{
                return ServerDropdownFacade.Instance.GenerateDataItemCollection(inputName, _collection, props.Node);
			}

			return null;
		}

		private void ControlMouseUp(object sender, MouseEventArgs e)
		{
			_service.CloseDropDown();
		}

	}
}

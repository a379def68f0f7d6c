using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Zenleza.OC.OCMS.InterviewEditor.Facades;
using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Business.Formdata;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.DatasourceObject;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.OCMS.InterviewEditor.UITypeEditors
{
    /// <summary>
    /// Datasource drop down type editor
    /// </summary>
    public class DataSourceUiEditor : UITypeEditor
    {
        /// <summary>
        /// The server and the collection live on the editor instance, so after the first successful
        /// load they are reused for later edits through the same editor until the server changes.
        /// </summary>
        private string _server;
        private string _collectionKey;
        private IWindowsFormsEditorService _service;
        //this is datasource collection , it is cache but just once.
        private OcDataSource.DataSourceAndDataItemsName[] _collection;

        /// <summary>
        /// Metod to get the edit style of the data source editor
        /// </summary>
        /// <param name="context">Component context</param>
        /// <returns>Edit style of the component</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Edit Value
        /// </summary>
        /// <param name="context">Component context</param>
        /// <param name="provider">Service Provider</param>
        /// <param name="value">Value to be modified</param>
        /// <returns>The generated data item collection</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            _service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (_service == null)
                return null;

            PropertyTypes.DynamicDropDownProperties props = (PropertyTypes.DynamicDropDownProperties)context.Instance;
            //we use the original interfaces
            Questionnaire questionnaire = (Questionnaire)props.Node.FindRoot();
            // The questionnaire's last used server is only a fallback when no server was
            // remembered yet.
            if( String.IsNullOrEmpty( _server ))
                _server = questionnaire.LastUsedServer;

            IContentEnvironment<IRootnode> contEnv = questionnaire.GetContentEnvironment();
            if( contEnv != null && !contEnv.Name.StartsWith("file://"))
            {
                _server = contEnv.Name.Replace("http://", "");
            }
            // For file-based or missing environments the user is asked for a server unless one
            // with a loaded list is known; when that facade call returns true the edit ends with no change.
            if( contEnv == null || contEnv.Name.StartsWith("file://"))
            {
                if (String.IsNullOrEmpty(_server) || !ServerDropdownFacade.Instance.HasServerOnCache(_server + ":datasource"))
                {
                    if (ServerDropdownFacade.Instance.GetContentEnvironment(questionnaire, out contEnv, ref _server))
                    {
                        return null;
                    }

                }
            }
            // The cache key combines the server and a fixed suffix, so each server keeps its own
            // data source list.
            String tempKey = _server + ":datasource";
            if (_collection == null || _collectionKey != tempKey)
            {
                _collectionKey = tempKey;
                if (ServerDropdownFacade.Instance.HasServerOnCache(tempKey))
                {
                    _collection = ServerDropdownFacade.Instance.GetCollection(tempKey);
                }
                else
                {
                    // A null result clears LastUsedServer, so the next edit does not retry the
                    // same server silently, and nothing is returned.
                    _collection = ServerDropdownFacade.Instance.GetListOfDataSourceAndParamWithPrefix(contEnv, "Output::", "Input::");
                    if (_collection != null)
                    {
                        ServerDropdownFacade.Instance.AddServerWithList(tempKey, _collection);
                    }
                    else
                    {
                        questionnaire.LastUsedServer = string.Empty;
                        return null;
                    }
                }
            }
            ListBox Control = ServerDropdownFacade.Instance.GetDropDownBox(tempKey);

            // Closing on mouse up makes a single click both pick the item and dismiss the
            // drop-down.
            Control.MouseUp += ControlMouseUp;
            Control.Height = 150;
            _service.DropDownControl(Control);

            //return to propertyeditor we re added ds to root node
            if (Control.SelectedItem == null)
                return value;
            String selected = Control.SelectedItem.ToString();
            // The dashed separator entry is not a data source; choosing it yields null instead of
            // a generated collection.
            if (string.Compare(selected, "-------", StringComparison.OrdinalIgnoreCase) != 0)
            {

                return ServerDropdownFacade.Instance.GenerateDataItemCollection(selected, _collection, props.Node);
            }
            return null;
        }
        void ControlMouseUp(object sender, MouseEventArgs e)
        {
            _service.CloseDropDown();
        }
    }
}

using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.WorkflowEditor.Editors;
using Zenleza.OC.OCMS.Plugins;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
    /// <summary>
    /// Opens a new, empty workflow project in a fresh editor window registered with the host under
    /// this plugin.
    /// </summary>
    public class NewWorkflowCommand : ICommand
    {
        private OcmsApplication _host;
        private IPlugin _plugin;

        public NewWorkflowCommand(OcmsApplication hostApp, IPlugin plugin)
        {
            _host = hostApp;
            _plugin = plugin;
        }

        #region ICommand Members

        public void Execute()
        {
            // The repository supplies the new project, and the editor is added to the host's forms
            // so it appears in the application.
            Editors.WorkflowEditor editor = new Editors.WorkflowEditor(ProjectRepository.Instance.GetNewProject(), _host);
            _host.Forms.Add(editor, _plugin);
        }


        public bool ModifiesState
        {
            get { return false; }
        }
        #endregion      
    }
}

/*
 * Lets a property grid edit a form data text in a modal dialog, and finds the server environment
 * that text is built against. EditValue gets the dialog host from the grid's editor service, takes
 * the dialog from the subclass's GetDialog, fills it with the current text and hands back the
 * edited text only on OK. GetServerInfo serves subclasses: it tries the root node's own
 * environment, then the server and credentials stored on the root, and only then a sign-in dialog,
 * whose answers it writes back onto the root node.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.OCMS.Plugins;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Editors
{
    /// <summary>
    /// Property-grid editor of a form data text: shows the FormDataEditor that the subclass builds,
    /// filled with the current text, and returns the edited text on OK.
    /// </summary>
    internal abstract class FormdataUITypeEditorBase : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal makes the grid show an ellipsis button whose click calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            // Without the editor service there is nothing to host the dialog, so the value is
            // returned unchanged.
            if (service == null)
            {
                return value;
            }
            // The using block disposes the dialog once it closes, whatever the result.
            using (FormDataEditor dialog = GetDialog(context, service))
            {
                // A null value opens the dialog with an empty text rather than null.
                dialog.Formdata = (string)value ?? string.Empty;
                // Any result other than OK returns the original value, so the grid keeps what it
                // had.
                return service.ShowDialog(dialog) == DialogResult.OK ? dialog.Formdata : value;
            }
        }

        protected abstract FormDataEditor GetDialog(ITypeDescriptorContext context, IWindowsFormsEditorService service);

        /// <summary>
        /// The server environment the form data is built against: the one the workflow was opened
        /// from, else the last server used with it, else one the user signs in to. Null when the
        /// user cancels.
        /// </summary>
        protected OcRuntimeContentEnvironment GetServerInfo(INode root)
        {
            var rootnode = root as IRootnode;
            if (rootnode != null)
            {
                var environment = rootnode.GetContentEnvironment() as OcRuntimeContentEnvironment;
                if (environment != null)
                {
                    return environment;
                }
                // Both a server name and credentials are needed; if either is missing, control
                // falls through to the sign-in dialog.
                if (!string.IsNullOrEmpty(rootnode.LastUsedServer) && rootnode.LastCredentials != null)
                {
                    // The as-cast yields null when the factory makes another kind of environment.
                    return ContentEnvironmentFactory.Instance.Create(rootnode.LastUsedServer, rootnode.LastCredentials) as OcRuntimeContentEnvironment;
                }
            }

            var configurationService = OcmsFrameworkFacade.Instance.GetService(typeof(IConfigurationService)) as IConfigurationService;
            // Without the configuration service, the dialog is given a null section.
            var configuration = configurationService == null ? null : configurationService.GetConfigurationSection("ResourceDialogs", false);
            using (var dialog = new ServerUserNamePasswordDialog(configuration))
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }
                var credentials = new Credentials(dialog.UserName, dialog.Password, dialog.Domain, dialog.UseWindowsAuthentication, dialog.UseCurrentWindowsUser);
                if (rootnode != null)
                {
                    rootnode.LastUsedServer = dialog.ServerName;
                    rootnode.LastCredentials = credentials;
                }
                return ContentEnvironmentFactory.Instance.Create(dialog.ServerName, credentials) as OcRuntimeContentEnvironment;
            }
        }
    }
}

namespace Zenleza.OC.OCMS.WorkflowEditor.Acl
{
    using System.ComponentModel.Design.Serialization;
    using System.Windows.Forms;
    using Zenleza.OC.Core;
    using Zenleza.OC.Design.Common;
    using Zenleza.OC.OCMS.Localization;

    /// <summary>
    /// Acl view entry changed event handler.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Event arguments.</param>
    public delegate void AclViewEntryChangedEventhandler(object sender, AclViewEntryChangedEventArgs e);

    /// <summary>
    /// Permission of one access entry; Undefined means the entry neither allows nor denies.
    /// </summary>
    public enum PermissionValue
    {
        Allow,
        Deny,
        /// <summary>
        /// Kept last so Allow and Deny keep the values zero and one.
        /// </summary>
        Undefined
    }
}

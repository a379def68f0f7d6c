namespace Zenleza.OC.OCMS.WorkflowEditor
{
    using System.Windows.Forms;
    using Zenleza.OC.Core;

    /// <summary>
    /// ProjectListVariableChangingEventHandler.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Event arguments.</param>
    public delegate void ProjectListVariableChangingEventHandler(object sender, ProjectListVariableChangingEventArgs e);

    /// <summary>
    /// variable collection event handler
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Event arguments.</param>
    public delegate void ProjectListVariableCollectionChangeEventHandler(object sender, ProjectListVariableCollectionChangeEventArgs e);


    /// <summary>
    /// variable collection item event handler
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Event arguments.</param>
    public delegate void ProjectListVariableCollectionItemChangedEventHandler(object sender, ProjectListVariableCollectionItemChangedEventArgs e);
}

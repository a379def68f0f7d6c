/*
 * Declares an internal clipboard mapping contract and the delegate type for project type
 * collection change events. Copy receives an object, and Paste produces an object for a given
 * target.
 */
namespace Zenleza.OC.OCMS.WorkflowEditor
{
    using System.Windows.Forms;
    using WeifenLuo.WinFormsUI.Docking;
    using Zenleza.OC.AdminServiceWrapper;
    using Zenleza.OC.Core;
    using Zenleza.OC.Design.Common;
    using Zenleza.OC.Design.Common.LegacyFramework;
    using Zenleza.OC.OCMS.Localization;
    using Zenleza.OC.OCMS.Plugins;
    using Zenleza.OC.OCMS.WorkflowEditor.Acl;
    using Zenleza.OC.OCMS.WorkflowEditor.Commands;
    using Zenleza.OC.OCMS.WorkflowEditor.Components;
    using Zenleza.OC.OCMS.WorkflowEditor.Editors;

    internal interface IClipBoardMapper
    {
        void Copy(object obj);

        object Paste(object target);

        /// <summary>
        /// Takes the same target as Paste, so a caller can test whether a paste into that target is
        /// possible before calling Paste.
        /// </summary>
        bool CanPaste(object target);

        bool HasData { get; }
    }

    /// <summary>
    /// Project type collection event handler.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Event arguments.</param>
    public delegate void ProjectTypeCollectionChangeEventHandler(object sender, ProjectTypeCollectionChangeEventArgs e);
}

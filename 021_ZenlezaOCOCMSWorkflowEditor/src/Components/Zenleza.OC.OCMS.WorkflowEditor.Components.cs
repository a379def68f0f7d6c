namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
    using System.Resources;
    using System.Windows.Forms;

    using Zenleza.OC.AdminServiceWrapper;
    using Zenleza.OC.Core;
    using Zenleza.OC.Design.Common.LegacyFramework;
    using Zenleza.OC.Design.Interview.Business;

    /// <summary>
    /// Interface for objects which are editable by an editor.
    /// </summary>
    public interface IEditableObjectTreeNode
    {
        /// <summary>
        /// Returns the object in the tree node.
        /// </summary>
        object GetObject();
    }


    /// <summary>
    /// Interface for objects which have a context menu.
    /// </summary>
    public interface IContextMenuTreeNode
    {
        /// <summary>
        /// Menu shown for this node; it can be replaced at run time through the setter.
        /// </summary>
        ContextMenuStrip ContextMenuStrip { get; set; }
    }
    
    /// <summary>
    /// Implements an interface for an item base tree node.
    /// </summary>
    public interface IItemBaseTreeNode
    {
        /// <summary>
        /// Business item the node shows; read only, so the node cannot be pointed at another item.
        /// </summary>
        ItemBase Item { get; }
    }


    /// <summary>
    /// Interface for objects which can be cut or pasted.
    /// </summary>
    public interface ICutAndPasteItem
    {
        /// <summary>
        /// Each Can method reports whether the operation is allowed, and the matching Get method
        /// supplies the command that performs it.
        /// </summary>
        OperationInfo CanCut();
        OperationInfo CanCopy();
        OperationInfo CanPaste();
        ICommand GetCutCommand();
        ICommand GetCopyCommand();
        ICommand GetPasteCommand();
    }

    /// <summary>
    /// Implements drag and drop functionality.
    /// </summary>
    public interface IDropTarget
    {
        /// <summary>
        /// Sets the allowed effects on the drag arguments while data is dragged over this target.
        /// </summary>
        void SetDropEffects(DragEventArgs e);
        /// <summary>
        /// Builds the command that performs the drop, so a drop can be undone like other commands.
        /// </summary>
        ICommand GetDropDataCommand(IDataObject data, DragEventArgs e);
    }

    /// <summary>
    /// Interface for tree nodes which can be moved.
    /// </summary>
    public interface IRelocatableNode
    {
        /// <summary>
        /// Both are read before move commands are offered, so the first node cannot move up and the
        /// last cannot move down.
        /// </summary>
        bool CanMoveUp { get; }
        bool CanMoveDown { get; }
    }
}

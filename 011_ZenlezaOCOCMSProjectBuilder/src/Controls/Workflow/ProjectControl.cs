/*
 * Shows a whole project as the root list: each project role becomes a column and each top-level
 * transaction becomes a TransactionControl row. Assigning Project stores it in Tag and subscribes
 * to the project's role, child-collection and text events. It then builds the columns and rows and
 * selects this control in the root list. From then on the handlers keep columns, rows and caption
 * in step as the model changes, and Dispose detaches the same handlers. GetSelectedNodes and
 * GetSelectedNodesList turn the current selection back into the model nodes held in each item's
 * Tag.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Properties;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;
using Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl;

namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.Workflow
{
    /// <summary>
    /// An <see cref="IProject"/> object.
    /// </summary>
    /// 
    /// <remarks>
    /// <para>
    /// This class is a user interface control.
    /// </para>
    /// 
    /// <para>
    /// Instances of this class are not considered thread safe; they must be
    /// synchronized externally.
    /// </para>
    /// </remarks>
    public class ProjectControl : GroupList
    {
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectControl"/> class.
        /// </summary>
        public ProjectControl()
        {

        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectControl"/> class.
        /// </summary>
        /// <param name="project">The project.</param>
        public ProjectControl(IProject project)
        {
            // Project is assigned before InitializeComponent, so the columns, rows and selection
            // are built before the designer settings are applied.
            Project = project;
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Gets the type of the contains.
        /// </summary>
        /// <value>The type of the contains.</value>
        public override Type ContainsType
        {
            get
            {
                // Transactions are the only kind of item this root list holds.
                return typeof(ITransaction);
            }
        }
        #region Project
        /// <summary>
        /// Gets or sets the project.
        /// </summary>
        /// <value>The project.</value>
        [Browsable(false)]
        public IProject Project
        {
            get { return (IProject)Tag; }
            set
            {
                // Assigning a project while one is already set raises a Trace.Assert failure, and
                // the new value is still stored below.
                if (Tag != null)
                {
                    System.Diagnostics.Trace.Assert((Tag == null), "You can only assign a project once.");
                }
                Tag = value;
                if (value != null)
                {
                    Text = value.Text;
                    // Nine handlers are attached here and Dispose detaches the same nine, so any
                    // handler added here must also be removed there.
                    value.RoleAdded += project_RoleAdded;
                    value.RoleRemoved += project_RoleRemoved;
                    value.RoleMoved += value_RoleMoved;
                    value.Children.NodeAdded += Children_NodeAdded;
                    value.Children.RangeAdded += Children_RangeAdded;
                    value.Children.NodeRemoved += Children_NodeDeleted;
                    value.Children.NodeMoved += Children_NodeMoved;
                    value.Children.RangeMoved += Children_RangeMoved;
                    value.TextChanged += value_TextChanged;
                    #region Add Roles
                    // Columns are added in the order GetRoles returns them; later role changes
                    // arrive through the handlers above.
                    foreach (IRole role in value.GetRoles())
                    {
                        AddColumn(new RoleControl(role));
                    }
                    #endregion

                    #region Add Transactions
                    TransactionControl phase;
                    // Each transaction gets a control that builds its own groups and activities in
                    // its constructor, and each row is then added in child order.
                    foreach (ITransaction transaction in value.Children)
                    {
                        phase = new TransactionControl(this, transaction);
                        Add(phase);
                    }
                    #endregion

                    #region Select
                    // When GetRoot finds no root, the selection step is skipped.
                    GroupList root = GetRoot();
                    if (root != null)
                    {
                        root.ActiveSelection = this;
                        root.SetSelectedItems(this);
                    }
                    #endregion
                }
            }
        }
        #endregion

        private void value_RoleMoved(object sender, RoleEventArgs e)
        {
            RoleControl control = GetRoleControlFromRole(e.Role);
            System.Diagnostics.Trace.Assert(control != null);
            // Example: with columns A, B, C and B moved to index 0, removing B gives A, C, and
            // inserting at 0 gives B, A, C.
            Columns.Remove(control);
            Columns.Insert(e.Index, control);
            // Passing true also invalidates child controls, so every row repaints against the new
            // column order.
            Invalidate(true);
        }

        /// <summary>
        /// Gets the role control from role.
        /// </summary>
        /// <param name="role">The role.</param>
        /// <returns></returns>
        public RoleControl GetRoleControlFromRole(IRole role)
        {
            // A linear search by reference to the role; it returns null when no column shows the
            // role.
            foreach (RoleControl column in Columns)
            {
                if (column.Role == role)
                {
                    return column;
                }
            }
            return null;
        }

        /// <summary>
        /// Occurs when [selected tags changed].
        /// </summary>
        /// 
        /// <example>
        /// This sample shows how to call the <see cref="SelectedTagsChanged"/> event.
        /// <code>
        /// // attach an event handler to the event
        /// SelectedTagsChanged += new EventHandler(object_SelectedTagsChanged);
        /// 
        /// // detach an event handler from the event
        /// SelectedTagsChanged -= new EventHandler(object_SelectedTagsChanged);
        /// </code>
        /// </example>
        /// 
        /// <seealso cref="SelectedTagsChanged"/>
        public event EventHandler SelectedTagsChanged;

        /// <summary>
        /// Raises the <see cref="SelectedTagsChanged"/> event.
        /// </summary>
        /// 
        /// <param name="e">
        /// The <see cref="EventArgs"/>
        /// instance containing the event data.
        /// </param>
        /// 
        /// <seealso cref="SelectedTagsChanged"/>
        protected virtual void OnSelectedTagsChanged(EventArgs e)
        {
            if (this.SelectedTagsChanged!= null)
            {
                this.SelectedTagsChanged(this, e);
            }
        }
        /// <summary>
        /// Gets the selected nodes.
        /// </summary>
        /// <returns></returns>
        public IWorkflowNode[] GetSelectedNodes()
        {
            // Each selected item's Tag is collected, so an empty selection gives an empty array.
            ArrayList list = new ArrayList();
            foreach (Item item in SelectedItems)
            {
                list.Add(item.Tag);
            }
            // ArrayList.ToArray with a type throws InvalidCastException if any selected item's Tag
            // is not an IWorkflowNode.
            return ((IWorkflowNode[])list.ToArray(typeof(IWorkflowNode)));
        }
        /// <summary>
        /// Gets the selected nodes list.
        /// </summary>
        /// <returns></returns>
        public IList GetSelectedNodesList()
        {
            // Unlike GetSelectedNodes, this does no type check: the list holds whatever each
            // selected item's Tag is, and it is sized to the selection count up front.
            ArrayList list = new ArrayList(SelectedItems.Count);
            foreach (Item item in SelectedItems)
            {
                list.Add(item.Tag);
            }
            return list;
        }

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The handlers attached in Project's setter are removed here, when a project was
                // assigned.
                if (Project != null)
                {
                    Project.RoleAdded -= project_RoleAdded;
                    Project.RoleRemoved -= project_RoleRemoved;
                    Project.RoleMoved -= value_RoleMoved;
                    Project.Children.NodeAdded -= Children_NodeAdded;
                    Project.Children.RangeAdded -= Children_RangeAdded;
                    Project.Children.NodeRemoved -= Children_NodeDeleted;
                    Project.Children.NodeMoved -= Children_NodeMoved;
                    Project.Children.RangeMoved -= Children_RangeMoved;
                    Project.TextChanged -= value_TextChanged;
                }
            }
            // Base disposal runs after the project handlers are detached.
            base.Dispose(disposing);
        }
 
        #endregion
        private void project_RoleAdded(object sender, RoleEventArgs e)
        {
            // The new column goes at the index the project reports, which keeps column order in
            // line with the model's role order.
            AddColumn(new RoleControl(e.Role), e.Index);
        }
        private void project_RoleRemoved(object sender, RoleEventArgs e)
        {
            // Only the first column showing the role is removed, and nothing happens if no column
            // shows it.
            foreach (RoleControl column in Columns)
            {
                if (column.Role == e.Role)
                {
                    RemoveColumn(column);
                    break;
                }
            }
        }
        #region Children
        private void Children_NodeAdded(object sender, Zenleza.OC.Design.Interview.Business.Services.NodeEventArgs args)
        {
            TransactionControl control = new TransactionControl(this, (ITransaction)args.Node);
            // The sender is cast to NodeCollection to find where the new transaction now sits, and
            // the row is inserted at that same index.
            int position = ((Zenleza.OC.Design.Interview.Business.Services.NodeCollection)sender).IndexOf(args.Node);
            InsertAt(position, control);
        }

        private void Children_RangeAdded(object sender, Zenleza.OC.Design.Interview.Business.Services.NodeRangeEventArgs e)
        {
            Zenleza.OC.Design.Interview.Business.Services.NodeCollection collection = (Zenleza.OC.Design.Interview.Business.Services.NodeCollection)sender;
            // Keyed by each transaction's index in the collection, so rows are inserted in
            // ascending order. Example: new nodes at indices 5 and 2 are inserted at 2 first and
            // then at 5, by which time the earlier positions are already filled.
            SortedList list = new SortedList();
            foreach (ITransaction transaction in e.Nodes)
            {
                list.Add(collection.IndexOf(transaction), new TransactionControl(this, transaction));
            }
            foreach (DictionaryEntry item in list)
            {
                InsertAt((int)item.Key, (TransactionControl)item.Value);
            }
        }

        private void Children_NodeDeleted(object sender, Zenleza.OC.Design.Interview.Business.Services.NodeEventArgs args)
        {
            // The matching row is removed from the list and then disposed, and the loop stops
            // there instead of going on enumerating a collection that Remove has just changed.
            foreach (TransactionControl phase in this)
            {
                if (phase.Transaction == args.Node)
                {
                    Remove(phase);
                    phase.Dispose();
                    break;
                }
            }
        }
        #endregion

        private void value_TextChanged(object sender, EventArgs e)
        {
            Text = Project.Text;
        }

        private void Children_NodeMoved(object sender, Zenleza.OC.Design.Interview.Business.Services.NodeMovedEventArgs e)
        {
            // The row currently at FromIndex is taken before the move and then placed at ToIndex.
            MoveItem(this[e.FromIndex], e.ToIndex);
        }

        private void Children_RangeMoved(object sender, Zenleza.OC.Design.Interview.Business.Services.NodeRangeEventArgs e)
        {
            SortedList list = new SortedList(e.Nodes.Count);
            // Layout is suspended so that removing and re-adding every moved row costs a single
            // layout pass at ResumeLayout.
            SubControl.SuspendLayout();
            Item sortedItem;
            foreach (IWorkflowNode node in e.Nodes)
            {
                sortedItem = this[node];
                // Keyed by each node's current index among its parent's children, which is where
                // its row must end up.
                list.Add(node.Parent.Children.IndexOf(node), sortedItem);
                // Each moved row is first taken out of the child controls, so the loop below can
                // place them all from scratch.
                SubControl.Controls.Remove(sortedItem);
            }
            Item item;
            // Rows are re-added in ascending target index: with targets 1 and 4, the row for 1 is
            // placed first, so each index is already correct when the next one is reached.
            foreach (DictionaryEntry entry in list)
            {
                item = ((Item)entry.Value);
                SubControl.Controls.Add(item);
                MoveItem(item, (int)entry.Key);
            }
            SubControl.ResumeLayout();
        }
        #region Component Designer generated

        private IContainer components;
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "ProjectControl";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

    }
}

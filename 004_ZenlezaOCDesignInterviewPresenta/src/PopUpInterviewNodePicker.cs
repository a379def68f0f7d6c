/*
 * Shows a dialog in which the user picks interview nodes from a tree rooted at a given node. The
 * constructor runs InitializeComponent before storing the root and service provider, because
 * ServiceProvider and SelectionStyle pass straight through to the tree control, which must exist
 * first. On Load, a TreeViewBuilder turns the root and all its descendants into tree nodes and
 * expands them. OK and Cancel set DialogResult and close the form. GetSelectedNodes then reads the
 * tree's selected tags back into a NodeCollection.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.Controls.TreeView;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Presentation;

namespace Zenleza.OC.Design.Interview.Presentation
{
	/// <summary>
	/// Dialog for picking interview nodes from a tree.
	/// </summary>
	public class PopUpInterviewNodePicker : System.Windows.Forms.Form
	{
        #region Fields (5) 

		private System.Windows.Forms.Button _btnCancel;
		private System.Windows.Forms.Button _btnOk;
		private InterviewNodeTreeView _tree;
		private System.ComponentModel.Container components;
        private INode rootNode;

        #endregion Fields 
		#region Constructors (1) 

		/// <summary>
        /// Initializes a new instance of the <see cref="PopUpInterviewNodePicker"/> class with the specified root node.
		/// </summary>
		/// <param name="rootNode">The root.</param>
		/// <param name="serviceProvider">The service provider.</param>
		public PopUpInterviewNodePicker(INode rootNode, IServiceProvider serviceProvider)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            this.rootNode = rootNode;
            // This replaces the null provider that InitializeComponent assigned to the tree.
            this.ServiceProvider = serviceProvider;
		}

		#endregion Constructors 
		#region Properties (2) 

		/// <summary>
		/// Gets or sets the service provider
		/// </summary>
		/// <value>The service provider.</value>
        public IServiceProvider ServiceProvider
		{
			get { return _tree.ServiceProvider; }
            set { _tree.ServiceProvider = value; }
		}

		/// <summary>
		/// Gets or sets the selection style
		/// </summary>
		/// <value>The selection style.</value>
		public TreeViewSelectionStyle SelectionStyle
		{
			get { return _tree.SelectionStyle; }
			set { _tree.SelectionStyle = value; }
		}

		#endregion Properties 
		#region Methods (5) 

		/// <summary>
		/// Gets the Interview Nodes that were selected.
		/// </summary>
		/// <returns>A <see cref="NodeCollection"/> object.</returns>
		public NodeCollection GetSelectedNodes()
		{
            // The cast through object compiles whatever type GetSelectedTags declares, but it
            // throws at runtime unless the result really is an IEnumerable<INode>. The tags hold
            // INode values because each InterviewTreeNode stores its node in Tag.
            IEnumerable<INode> selectedTags = (IEnumerable<INode>)(object)_tree.GetSelectedTags();
            return new NodeCollection(selectedTags);
		}

		/// <summary>
		/// Handle the ok button relinquishing the selections.
		/// </summary>
		private void _btnOk_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

        /// <summary>
        /// Handle the Cancel button being called.
        /// </summary>
        private void _btnCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Construct the tree.
        /// </summary>
        private void PopUpInterviewNodePicker_Load(object sender, System.EventArgs e)
        {
            ContextMenuStore store = new ContextMenuStore();
            // The builder is made without a tree control, so GetTreeViewControl returns null and
            // each InterviewTreeNode sets its text and icon directly instead of through Invoke.
            TreeViewBuilder builder = new TreeViewBuilder(store, this.ServiceProvider);
            // No command stack is given, so the built nodes keep null, and their Properties hand
            // null to any extender provider.
            TreeNode treeNode = builder.Build(rootNode, null);
            _tree.Nodes.Add(treeNode);

            // Expand all.
            treeNode.ExpandAll();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PopUpInterviewNodePicker));
            this._tree = new Zenleza.OC.Design.Common.Controls.TreeView.InterviewNodeTreeView();
            this._btnCancel = new System.Windows.Forms.Button();
            this._btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _tree
            // 
            this._tree.AccessibleDescription = resources.GetString("_tree.AccessibleDescription");
            this._tree.AccessibleName = resources.GetString("_tree.AccessibleName");
            this._tree.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_tree.Anchor")));
            this._tree.AutoScroll = ((bool)(resources.GetObject("_tree.AutoScroll")));
            this._tree.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("_tree.AutoScrollMargin")));
            this._tree.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("_tree.AutoScrollMinSize")));
            this._tree.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_tree.BackgroundImage")));
            this._tree.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_tree.Dock")));
            this._tree.Enabled = ((bool)(resources.GetObject("_tree.Enabled")));
            this._tree.Font = ((System.Drawing.Font)(resources.GetObject("_tree.Font")));
            this._tree.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_tree.ImeMode")));
            this._tree.Location = ((System.Drawing.Point)(resources.GetObject("_tree.Location")));
            this._tree.Name = "_tree";
            this._tree.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_tree.RightToLeft")));
            this._tree.SelectionStyle = Zenleza.OC.Design.Common.Controls.TreeView.TreeViewSelectionStyle.Tagged;
            this._tree.ServiceProvider = null;
            this._tree.Size = ((System.Drawing.Size)(resources.GetObject("_tree.Size")));
            this._tree.TabIndex = ((int)(resources.GetObject("_tree.TabIndex")));
            this._tree.Visible = ((bool)(resources.GetObject("_tree.Visible")));
            // 
            // _btnCancel
            // 
            this._btnCancel.AccessibleDescription = resources.GetString("_btnCancel.AccessibleDescription");
            this._btnCancel.AccessibleName = resources.GetString("_btnCancel.AccessibleName");
            this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_btnCancel.Anchor")));
            this._btnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_btnCancel.BackgroundImage")));
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_btnCancel.Dock")));
            this._btnCancel.Enabled = ((bool)(resources.GetObject("_btnCancel.Enabled")));
            this._btnCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("_btnCancel.FlatStyle")));
            this._btnCancel.Font = ((System.Drawing.Font)(resources.GetObject("_btnCancel.Font")));
            this._btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("_btnCancel.Image")));
            this._btnCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_btnCancel.ImageAlign")));
            this._btnCancel.ImageIndex = ((int)(resources.GetObject("_btnCancel.ImageIndex")));
            this._btnCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_btnCancel.ImeMode")));
            this._btnCancel.Location = ((System.Drawing.Point)(resources.GetObject("_btnCancel.Location")));
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_btnCancel.RightToLeft")));
            this._btnCancel.Size = ((System.Drawing.Size)(resources.GetObject("_btnCancel.Size")));
            this._btnCancel.TabIndex = ((int)(resources.GetObject("_btnCancel.TabIndex")));
            this._btnCancel.Text = resources.GetString("_btnCancel.Text");
            this._btnCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_btnCancel.TextAlign")));
            this._btnCancel.Visible = ((bool)(resources.GetObject("_btnCancel.Visible")));
            this._btnCancel.Click += this._btnCancel_Click;
            // 
            // _btnOk
            // 
            this._btnOk.AccessibleDescription = resources.GetString("_btnOk.AccessibleDescription");
            this._btnOk.AccessibleName = resources.GetString("_btnOk.AccessibleName");
            this._btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_btnOk.Anchor")));
            this._btnOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_btnOk.BackgroundImage")));
            this._btnOk.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_btnOk.Dock")));
            this._btnOk.Enabled = ((bool)(resources.GetObject("_btnOk.Enabled")));
            this._btnOk.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("_btnOk.FlatStyle")));
            this._btnOk.Font = ((System.Drawing.Font)(resources.GetObject("_btnOk.Font")));
            this._btnOk.Image = ((System.Drawing.Image)(resources.GetObject("_btnOk.Image")));
            this._btnOk.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_btnOk.ImageAlign")));
            this._btnOk.ImageIndex = ((int)(resources.GetObject("_btnOk.ImageIndex")));
            this._btnOk.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_btnOk.ImeMode")));
            this._btnOk.Location = ((System.Drawing.Point)(resources.GetObject("_btnOk.Location")));
            this._btnOk.Name = "_btnOk";
            this._btnOk.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_btnOk.RightToLeft")));
            this._btnOk.Size = ((System.Drawing.Size)(resources.GetObject("_btnOk.Size")));
            this._btnOk.TabIndex = ((int)(resources.GetObject("_btnOk.TabIndex")));
            this._btnOk.Text = resources.GetString("_btnOk.Text");
            this._btnOk.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_btnOk.TextAlign")));
            this._btnOk.Visible = ((bool)(resources.GetObject("_btnOk.Visible")));
            this._btnOk.Click += this._btnOk_Click;
            // 
            // PopUpInterviewNodePicker
            // 
            this.AcceptButton = this._btnOk;
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this._btnCancel;
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.ControlBox = false;
            this.Controls.Add(this._btnOk);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._tree);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "PopUpInterviewNodePicker";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Load += this.PopUpInterviewNodePicker_Load;
            this.ResumeLayout(false);
        }
		#endregion Methods 
    }
}

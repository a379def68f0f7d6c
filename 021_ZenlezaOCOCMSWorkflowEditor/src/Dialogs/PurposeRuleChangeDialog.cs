/*
 * Shows a dialog listing items whose purpose rules need revisiting, and lets the user compare each
 * item's current rule with a replacement and edit it. The constructor fills the list from the
 * given array. Selecting a row maps its row index back into that same array, shows the owner's
 * ancestor chain as a tree and loads both rule texts. Edits to the new-rule box are written into
 * the selected item's NewPurposeRule when the box is validated, so the caller sees the results in
 * the array it passed in.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Zenleza.OC.Core;
using Zenleza.OC.OCMS;
using Zenleza.OC.Shared;

namespace Zenleza.OC.OCMS.WorkflowEditor.Dialogs
{
	/// <summary>
	/// Summary description for PurposeRuleChange.
	/// </summary>
	internal class PurposeRuleChangeDialog : Form
	{
		#region Constants

		/// <summary>
		/// Positions of the icons in the itemImages image stream, which GetImageIdx hands to both
		/// the list view and the tree view.
		/// </summary>
		private const int ActionImgIdx = 0;
		private const int ActivityImgIdx = 1;
		private const int ActivitySetImgIdx = 2;
		private const int PhaseImgIdx = 3;
		private const int WorkflowImgIdx = 4;
		private const int ProjectImgIdx = 5;
		private const int UnknownImgIdx = 6;

		#endregion

		#region Fields

		private Panel bannerPanel;
		private Label bannerLabel;
    private Panel leftPanel;
		private Splitter vertSplitter;
    private GroupBox affectedItemsGroup;
    private ColumnHeader nameColumn;
    private ImageList itemImages;
    private ListView changedItemsListView;
    private Panel fillPanel;
    private GroupBox pathGroup;
    private TreeView pathTreeView;
    private GroupBox ruleTextGroup;
    private Label label1;
    private TextBox newRuleTextBox;
    private Label label2;
    private TextBox oldRuleTextBox;
    private Panel bottomPanel;
    private Button cancelButton;
    private Button okButton;
    private System.ComponentModel.IContainer components;

		/// <summary>
		/// The array given to the constructor; list row i stands for changedItems[i], which the
		/// selection handler relies on.
		/// </summary>
		private PurposeRuleChangeItem[] changedItems;
    /// <summary>
    /// The item shown in the right pane, or null when no row is selected; the Validated handler
    /// writes into it.
    /// </summary>
    private PurposeRuleChangeItem editingItem;

    #endregion

    #region Public Methods

    public PurposeRuleChangeDialog(PurposeRuleChangeItem[] changedItems)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

      this.changedItems = changedItems;
      // Fills the list and marks the first row selected, so the row indices match the array held
      // above.
      DisplayData(changedItems);
		}

    #endregion

    #region Protected Methods
    
    /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (this.components != null)
				{
					components.Dispose();
				}
        editingItem = null;
			}
			base.Dispose(disposing);
		}

		#endregion

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PurposeRuleChangeDialog));
      this.bannerPanel = new System.Windows.Forms.Panel();
      this.bannerLabel = new System.Windows.Forms.Label();
      this.leftPanel = new System.Windows.Forms.Panel();
      this.affectedItemsGroup = new System.Windows.Forms.GroupBox();
      this.changedItemsListView = new System.Windows.Forms.ListView();
      this.nameColumn = new System.Windows.Forms.ColumnHeader();
      this.itemImages = new System.Windows.Forms.ImageList(this.components);
      this.vertSplitter = new System.Windows.Forms.Splitter();
      this.fillPanel = new System.Windows.Forms.Panel();
      this.pathGroup = new System.Windows.Forms.GroupBox();
      this.pathTreeView = new System.Windows.Forms.TreeView();
      this.ruleTextGroup = new System.Windows.Forms.GroupBox();
      this.oldRuleTextBox = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.newRuleTextBox = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.bottomPanel = new System.Windows.Forms.Panel();
      this.cancelButton = new System.Windows.Forms.Button();
      this.okButton = new System.Windows.Forms.Button();
      this.bannerPanel.SuspendLayout();
      this.leftPanel.SuspendLayout();
      this.affectedItemsGroup.SuspendLayout();
      this.fillPanel.SuspendLayout();
      this.pathGroup.SuspendLayout();
      this.ruleTextGroup.SuspendLayout();
      this.bottomPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // bannerPanel
      // 
      this.bannerPanel.BackColor = System.Drawing.SystemColors.Window;
      this.bannerPanel.Controls.Add(this.bannerLabel);
      this.bannerPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.bannerPanel.DockPadding.All = 8;
      this.bannerPanel.Location = new System.Drawing.Point(0, 0);
      this.bannerPanel.Name = "bannerPanel";
      this.bannerPanel.Size = new System.Drawing.Size(656, 64);
      this.bannerPanel.TabIndex = 0;
      // 
      // bannerLabel
      // 
      this.bannerLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.bannerLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.bannerLabel.Location = new System.Drawing.Point(8, 8);
      this.bannerLabel.Name = "bannerLabel";
      this.bannerLabel.Size = new System.Drawing.Size(640, 48);
      this.bannerLabel.TabIndex = 0;
      this.bannerLabel.Text = "One or more Purposes used by Purpose Rules have been deleted. Please check that an" +
        "y Purpose Rules that made use of these Purposes have been updated appropriately.";
      // 
      // leftPanel
      // 
      this.leftPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.leftPanel.Controls.Add(this.affectedItemsGroup);
      this.leftPanel.Dock = System.Windows.Forms.DockStyle.Left;
      this.leftPanel.DockPadding.All = 8;
      this.leftPanel.Location = new System.Drawing.Point(0, 64);
      this.leftPanel.Name = "leftPanel";
      this.leftPanel.Size = new System.Drawing.Size(200, 294);
      this.leftPanel.TabIndex = 1;
      // 
      // affectedItemsGroup
      // 
      this.affectedItemsGroup.Controls.Add(this.changedItemsListView);
      this.affectedItemsGroup.Dock = System.Windows.Forms.DockStyle.Fill;
      this.affectedItemsGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.affectedItemsGroup.Location = new System.Drawing.Point(8, 8);
      this.affectedItemsGroup.Name = "affectedItemsGroup";
      this.affectedItemsGroup.Size = new System.Drawing.Size(180, 274);
      this.affectedItemsGroup.TabIndex = 0;
      this.affectedItemsGroup.TabStop = false;
      this.affectedItemsGroup.Text = "Affected &Items";
      // 
      // changedItemsListView
      // 
      this.changedItemsListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.changedItemsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                            this.nameColumn});
      this.changedItemsListView.FullRowSelect = true;
      this.changedItemsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      this.changedItemsListView.HideSelection = false;
      this.changedItemsListView.Location = new System.Drawing.Point(8, 24);
      this.changedItemsListView.MultiSelect = false;
      this.changedItemsListView.Name = "changedItemsListView";
      this.changedItemsListView.Size = new System.Drawing.Size(160, 240);
      this.changedItemsListView.SmallImageList = this.itemImages;
      this.changedItemsListView.TabIndex = 0;
      this.changedItemsListView.View = System.Windows.Forms.View.Details;
      this.changedItemsListView.SelectedIndexChanged += new System.EventHandler(this.changedItemsListView_SelectedIndexChanged);
      // 
      // nameColumn
      // 
      this.nameColumn.Text = "Name";
      this.nameColumn.Width = 150;
      // 
      // itemImages
      // 
      this.itemImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
      this.itemImages.ImageSize = new System.Drawing.Size(16, 16);
      this.itemImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("itemImages.ImageStream")));
      this.itemImages.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // vertSplitter
      // 
      this.vertSplitter.Location = new System.Drawing.Point(200, 64);
      this.vertSplitter.Name = "vertSplitter";
      this.vertSplitter.Size = new System.Drawing.Size(3, 294);
      this.vertSplitter.TabIndex = 2;
      this.vertSplitter.TabStop = false;
      // 
      // fillPanel
      // 
      this.fillPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.fillPanel.Controls.Add(this.pathGroup);
      this.fillPanel.Controls.Add(this.ruleTextGroup);
      this.fillPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.fillPanel.DockPadding.All = 8;
      this.fillPanel.Location = new System.Drawing.Point(203, 64);
      this.fillPanel.Name = "fillPanel";
      this.fillPanel.Size = new System.Drawing.Size(453, 294);
      this.fillPanel.TabIndex = 2;
      // 
      // pathGroup
      // 
      this.pathGroup.Controls.Add(this.pathTreeView);
      this.pathGroup.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pathGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.pathGroup.Location = new System.Drawing.Point(8, 8);
      this.pathGroup.Name = "pathGroup";
      this.pathGroup.Size = new System.Drawing.Size(433, 154);
      this.pathGroup.TabIndex = 0;
      this.pathGroup.TabStop = false;
      this.pathGroup.Text = "Pat&h";
      // 
      // pathTreeView
      // 
      this.pathTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.pathTreeView.ImageList = this.itemImages;
      this.pathTreeView.Location = new System.Drawing.Point(16, 24);
      this.pathTreeView.Name = "pathTreeView";
      this.pathTreeView.Size = new System.Drawing.Size(404, 122);
      this.pathTreeView.TabIndex = 0;
      // 
      // ruleTextGroup
      // 
      this.ruleTextGroup.Controls.Add(this.oldRuleTextBox);
      this.ruleTextGroup.Controls.Add(this.label2);
      this.ruleTextGroup.Controls.Add(this.newRuleTextBox);
      this.ruleTextGroup.Controls.Add(this.label1);
      this.ruleTextGroup.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.ruleTextGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.ruleTextGroup.Location = new System.Drawing.Point(8, 162);
      this.ruleTextGroup.Name = "ruleTextGroup";
      this.ruleTextGroup.Size = new System.Drawing.Size(433, 120);
      this.ruleTextGroup.TabIndex = 1;
      this.ruleTextGroup.TabStop = false;
      this.ruleTextGroup.Text = "&Rule Text";
      // 
      // oldRuleTextBox
      // 
      this.oldRuleTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.oldRuleTextBox.Location = new System.Drawing.Point(16, 40);
      this.oldRuleTextBox.Name = "oldRuleTextBox";
      this.oldRuleTextBox.ReadOnly = true;
      this.oldRuleTextBox.Size = new System.Drawing.Size(404, 20);
      this.oldRuleTextBox.TabIndex = 1;
      this.oldRuleTextBox.Text = "";
      // 
      // label2
      // 
      this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.label2.Location = new System.Drawing.Point(16, 24);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(404, 23);
      this.label2.TabIndex = 0;
      this.label2.Text = "&Old Purpose Rule";
      // 
      // newRuleTextBox
      // 
      this.newRuleTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.newRuleTextBox.Location = new System.Drawing.Point(16, 88);
      this.newRuleTextBox.Name = "newRuleTextBox";
      this.newRuleTextBox.Size = new System.Drawing.Size(404, 20);
      this.newRuleTextBox.TabIndex = 3;
      this.newRuleTextBox.Text = "";
      this.newRuleTextBox.Validated += new System.EventHandler(this.newRuleTextBox_Validated);
      // 
      // label1
      // 
      this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.label1.Location = new System.Drawing.Point(16, 72);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(412, 23);
      this.label1.TabIndex = 2;
      this.label1.Text = "&New Purpose Rule";
      // 
      // bottomPanel
      // 
      this.bottomPanel.Controls.Add(this.cancelButton);
      this.bottomPanel.Controls.Add(this.okButton);
      this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.bottomPanel.Location = new System.Drawing.Point(0, 358);
      this.bottomPanel.Name = "bottomPanel";
      this.bottomPanel.Size = new System.Drawing.Size(656, 40);
      this.bottomPanel.TabIndex = 3;
      // 
      // cancelButton
      // 
      this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.cancelButton.Location = new System.Drawing.Point(571, 8);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.TabIndex = 1;
      this.cancelButton.Text = "Cancel";
      // 
      // okButton
      // 
      this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.okButton.Location = new System.Drawing.Point(483, 8);
      this.okButton.Name = "okButton";
      this.okButton.TabIndex = 0;
      this.okButton.Text = "OK";
      // 
      // PurposeRuleChangeDialog
      // 
      this.AcceptButton = this.okButton;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(656, 398);
      this.Controls.Add(this.fillPanel);
      this.Controls.Add(this.vertSplitter);
      this.Controls.Add(this.leftPanel);
      this.Controls.Add(this.bottomPanel);
      this.Controls.Add(this.bannerPanel);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "PurposeRuleChangeDialog";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Purpose Rules Referring Invalid Purposes";
      this.bannerPanel.ResumeLayout(false);
      this.leftPanel.ResumeLayout(false);
      this.affectedItemsGroup.ResumeLayout(false);
      this.fillPanel.ResumeLayout(false);
      this.pathGroup.ResumeLayout(false);
      this.ruleTextGroup.ResumeLayout(false);
      this.bottomPanel.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #region Public Properties

    /// <summary>
		/// Gets or sets the text of the banner in the dialog box.
		/// </summary>
		public string BannerText
		{
			get { return this.bannerLabel.Text; }
			set { this.bannerLabel.Text = value; }
		}

		#endregion

		#region Private Methods * Data Display

		/// <summary>
		/// Presents the given changed items as a list of changed items. Each invalidated item can
    /// then be browsed to browse the change.
    /// <strong>Must be called once!!</strong>
		/// </summary>
    /// <param name="items">The items to display.</param>
    private void DisplayData(PurposeRuleChangeItem[] items)
		{
			//turn off drawing on the list
			try
			{
        // BeginUpdate stops redraws while rows are added, and the finally block makes EndUpdate
        // run even if a row fails to add.
        this.changedItemsListView.BeginUpdate();
        this.changedItemsListView.Items.Clear();

        //loop through each item
        int imgIdx;
        foreach (PurposeRuleChangeItem item in items)
        {
          imgIdx = GetImageIdx(item.PurposeRuleOwner);
          // Rows are added in array order, so a row's index equals its array index.
          this.changedItemsListView.Items.Add(item.PurposeRuleOwner.Text, imgIdx);
        }
        // An empty array leaves no row selected, and this call does not fill the right pane.
        if (this.changedItemsListView.Items.Count > 0)
        {
          this.changedItemsListView.Items[0].Selected = true;
        }
      }
			finally
			{
				//turn on drawing
				this.changedItemsListView.EndUpdate();
			}
		}

    /// <summary>
    /// Checks the runtime type in order and returns the first match; any other type, or null, gets
    /// UnknownImgIdx.
    /// </summary>
    private int GetImageIdx(ItemBase item)
    {
      if (item is Zenleza.OC.Core.Action)
      {
        return ActionImgIdx;
      }
      if (item is Activity)
      {
        return ActivityImgIdx;
      }
      if (item is ActivitySet)
      {
        return ActivitySetImgIdx;
      }
      if (item is Phase)
      {
        return PhaseImgIdx;
      }
      if (item is Project)
      {
        return ProjectImgIdx;
      }
      return UnknownImgIdx;
    }

    /// <summary>
    /// Null disables and clears the right pane; otherwise the pane is enabled and filled from the
    /// item.
    /// </summary>
    private void DisplayData(PurposeRuleChangeItem item)
    {
      //save off a reference to the currently editing item
      //  editingItem needs to be a member variable because we're turning off/on
      //  the fillPanel (which holds the new rule text box with its Validated event)
      this.editingItem = item;

      if (item == null)
      {
        this.fillPanel.Enabled = false;
        this.pathTreeView.Nodes.Clear();
        this.newRuleTextBox.Text = string.Empty;
        this.oldRuleTextBox.Text = string.Empty;
      }
      else
      {
        this.fillPanel.Enabled = true;
        AddNodes(item, this.pathTreeView);
        this.newRuleTextBox.Text = item.NewPurposeRule;
        // The old text is the owner's current rule, while the new text is the item's pending
        // replacement.
        this.oldRuleTextBox.Text = item.PurposeRuleOwner.PurposeRule;
      }
    }

    private void AddNodes(PurposeRuleChangeItem item, TreeView owner)
    {
      // Add the node for the purpose rule owner
      int imgIdx = GetImageIdx(item.PurposeRuleOwner);
      // Each node reads "Text (Name)", for example Text "Review" and Name "R1" give "Review (R1)".
      TreeNode ruleOwnerNode = new TreeNode(string.Format("{0} ({1})", item.PurposeRuleOwner.Text, item.PurposeRuleOwner.Name), imgIdx, imgIdx);

      //now loop to the root as you add in the tree elements
      TreeNode currentNode = ruleOwnerNode;
      // Walks up Parent until it is null and makes the chain built so far a child of each
      // ancestor. For an owner inside a Phase inside a Project, this gives Project > Phase >
      // owner.
      for (Zenleza.OC.Core.ItemBase parent = (Zenleza.OC.Core.ItemBase)item.PurposeRuleOwner.Parent; parent != null; parent = (Zenleza.OC.Core.ItemBase)parent.Parent)
      {
        imgIdx = GetImageIdx(parent);
        string nodeText = string.Format("{0} ({1})", parent.Text, parent.Name);
        TreeNode parentNode = new TreeNode(nodeText, imgIdx, imgIdx);
        parentNode.Nodes.Add(currentNode);
        currentNode = parentNode;
      }
      owner.Nodes.Add(currentNode);
      // Expands the ancestors so that the owner, the deepest node, is shown.
      ruleOwnerNode.EnsureVisible();
    }

    #endregion

    #region Event Handlers

    private void changedItemsListView_SelectedIndexChanged(object sender, EventArgs e)
    {
      PurposeRuleChangeItem item = null;

      // MultiSelect is off, so there is at most one index; when none is selected, the item stays
      // null and the pane is cleared.
      if (this.changedItemsListView.SelectedIndices.Count > 0)
      {
        int idx = this.changedItemsListView.SelectedIndices[0];
        item = this.changedItems[idx];
      }

      DisplayData(item);
    }

    private void newRuleTextBox_Validated(object sender, EventArgs e)
    {
      // Skipped when no item is shown; otherwise the typed text becomes that item's
      // NewPurposeRule.
      if (this.editingItem != null)
      {
        this.editingItem.NewPurposeRule = this.newRuleTextBox.Text;
      }
    }

    #endregion
	}
}

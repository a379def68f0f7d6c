/*
 * Runs a dialog for editing a purpose rule both as text and as a tree of rule items. Text from the
 * constructor, the text box or the OK check goes through buildRule, which parses it with
 * PurposeRuleParser into _purposeRule and then calls displayData to refill the purposes list and
 * rebuild the tree from the rule's root item. Context menus, in-place combo boxes, dragging from
 * the purposes list and the Delete key change the IRuleItem objects directly, and those handlers
 * do not call displayData themselves. The text box is regenerated from the rule by the "get from
 * tree" button and after each parse. The _disableEvents flag mutes the combo Leave and selection
 * handlers while the code itself changes or removes a combo.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Data;
using System.IO;
using Zenleza.OC.OCMS.WorkflowEditor.Components;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.Core;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Common.Controls;
using PurposeRuleParser = Zenleza.OC.Design.Common.PurposeRuleParser;
using IDropTarget = Zenleza.OC.OCMS.WorkflowEditor.Components.IDropTarget;


namespace Zenleza.OC.OCMS.WorkflowEditor.Editors
{
    /// <summary>
    /// Dialog form whose result is read through GetRuleText after it closes; the tree holds
    /// RuleItemTreeNode nodes that wrap the rule's IRuleItem objects.
    /// </summary>
    public class PurposeRuleEditor : Form
    {
        HelpProvider hlp = new  HelpProvider();

        /// <summary>
        /// Gap kept between a floating combo and the tree's right edge; for a tree 300 wide and a
        /// node at X 40 the combo is 300 - 40 - 24 = 236 wide.
        /// </summary>
        protected const int TREE_RIGHT_MARGIN       = 24;
        /// <summary>
        /// Holds the constructor text until Load parses it, then the last text passed to buildRule.
        /// </summary>
        protected string _ruleText;
        /// <summary>
        /// Rule from the last parse; GetRuleText returns an empty string while it is null.
        /// </summary>
        protected PurposeRule _purposeRule;
        /// <summary>
        /// Enumerated as Purpose objects; when null the purposes list stays empty and neither combo
        /// is shown.
        /// </summary>
        protected IEnumerable _purposes;
        /// <summary>
        /// Built lazily from _purposes and used as the DataSource of both combos.
        /// </summary>
        protected StringCollection _purposeNames;
        /// <summary>
        /// Created on first use and then reused; it is only detached from the tree when hidden.
        /// </summary>
        protected ComboBox _purposesCombo;
        protected ComboBox _addPurposeCombo;
        /// <summary>
        /// Raised around code-driven combo changes so the Leave and SelectionChangeCommitted
        /// handlers return at once.
        /// </summary>
        protected bool _disableEvents;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel _bottomPanel;
        private System.Windows.Forms.Panel _purposesPanel;
        private System.Windows.Forms.Splitter _vertSplitter;
        private System.Windows.Forms.Panel _ruleTreePanel;
        private System.Windows.Forms.ListView _purposesList;
        private System.Windows.Forms.ColumnHeader purposeNameColumn;
        private System.Windows.Forms.ImageList images;
        private System.Windows.Forms.TreeView _ruleTree;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox _ruleTextBox;
        private System.Windows.Forms.Button _buildToTreeButton;
        private System.Windows.Forms.Button _getFromTreeButton;
        private System.Windows.Forms.Label _splitterLabel1;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.ContextMenuStrip _ruleNodeContextMenu;
        private System.Windows.Forms.ContextMenuStrip _separatorContextMenu;
        private CloneableToolStripMenuItem orSeparatorMenuItem;
        private CloneableToolStripMenuItem andSeparatorMenuItem;
        private CloneableToolStripMenuItem menuItem1;
        private CloneableToolStripMenuItem negateMenuItem;
        private CloneableToolStripMenuItem changePurposeMenuItem;
        private CloneableToolStripMenuItem addPurposeMenuItem;
        private CloneableToolStripMenuItem removePurposeMenuItem;
        private System.Windows.Forms.GroupBox _defaultOperatorGroup;
        private System.Windows.Forms.CheckBox _displaySubExpressionInTreeCheck;
        private CloneableToolStripMenuItem separatorMenuItem1;
        private RadioButton _orOperatorRadio;
        private RadioButton _andOperatorRadio;
        private System.Windows.Forms.ContextMenuStrip sharedContextMenu;
        private Button _cancelButton;

        /// <summary>
        /// Disposes the designer container, which owns the image list.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Reads layout and text from the form's resources. The tree's ContextMenuStrip is
        /// sharedContextMenu, while _ruleNodeContextMenu and _separatorContextMenu only act as
        /// templates copied into it when it opens; the AND radio starts checked, so AND is the
        /// default operator.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PurposeRuleEditor));
            this._bottomPanel = new System.Windows.Forms.Panel();
            this._displaySubExpressionInTreeCheck = new System.Windows.Forms.CheckBox();
            this._defaultOperatorGroup = new System.Windows.Forms.GroupBox();
            this._orOperatorRadio = new RadioButton();
            this._andOperatorRadio = new RadioButton();
            this._cancelButton = new System.Windows.Forms.Button();
            this._okButton = new System.Windows.Forms.Button();
            this._splitterLabel1 = new System.Windows.Forms.Label();
            this._getFromTreeButton = new System.Windows.Forms.Button();
            this._buildToTreeButton = new System.Windows.Forms.Button();
            this._ruleTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this._purposesPanel = new System.Windows.Forms.Panel();
            this._purposesList = new System.Windows.Forms.ListView();
            this.purposeNameColumn = new System.Windows.Forms.ColumnHeader();
            this.images = new System.Windows.Forms.ImageList(this.components);
            this._vertSplitter = new System.Windows.Forms.Splitter();
            this._ruleTreePanel = new System.Windows.Forms.Panel();
            this._ruleTree = new System.Windows.Forms.TreeView();
            this.sharedContextMenu = new ContextMenuStrip();
            this._ruleNodeContextMenu = new System.Windows.Forms.ContextMenuStrip();
            this.changePurposeMenuItem = new CloneableToolStripMenuItem();
            this.addPurposeMenuItem = new CloneableToolStripMenuItem();
            this.separatorMenuItem1 = new CloneableToolStripMenuItem();
            this.removePurposeMenuItem = new CloneableToolStripMenuItem();
            this._separatorContextMenu = new System.Windows.Forms.ContextMenuStrip();
            this.orSeparatorMenuItem = new CloneableToolStripMenuItem();
            this.andSeparatorMenuItem = new CloneableToolStripMenuItem();
            this.menuItem1 = new CloneableToolStripMenuItem();
            this.negateMenuItem = new CloneableToolStripMenuItem();
            this._bottomPanel.SuspendLayout();
            this._defaultOperatorGroup.SuspendLayout();
            this._purposesPanel.SuspendLayout();
            this._ruleTreePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _bottomPanel
            // 
            this._bottomPanel.AccessibleDescription = resources.GetString("_bottomPanel.AccessibleDescription");
            this._bottomPanel.AccessibleName = resources.GetString("_bottomPanel.AccessibleName");
            this._bottomPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_bottomPanel.Anchor")));
            this._bottomPanel.AutoScroll = ((bool)(resources.GetObject("_bottomPanel.AutoScroll")));
            this._bottomPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("_bottomPanel.AutoScrollMargin")));
            this._bottomPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("_bottomPanel.AutoScrollMinSize")));
            this._bottomPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_bottomPanel.BackgroundImage")));
            this._bottomPanel.Controls.Add(this._displaySubExpressionInTreeCheck);
            this._bottomPanel.Controls.Add(this._defaultOperatorGroup);
            this._bottomPanel.Controls.Add(this._cancelButton);
            this._bottomPanel.Controls.Add(this._okButton);
            this._bottomPanel.Controls.Add(this._splitterLabel1);
            this._bottomPanel.Controls.Add(this._getFromTreeButton);
            this._bottomPanel.Controls.Add(this._buildToTreeButton);
            this._bottomPanel.Controls.Add(this._ruleTextBox);
            this._bottomPanel.Controls.Add(this.label1);
            this._bottomPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_bottomPanel.Dock")));
            this._bottomPanel.Enabled = ((bool)(resources.GetObject("_bottomPanel.Enabled")));
            this._bottomPanel.Font = ((System.Drawing.Font)(resources.GetObject("_bottomPanel.Font")));
            this._bottomPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_bottomPanel.ImeMode")));
            this._bottomPanel.Location = ((System.Drawing.Point)(resources.GetObject("_bottomPanel.Location")));
            this._bottomPanel.Name = "_bottomPanel";
            this._bottomPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_bottomPanel.RightToLeft")));
            this._bottomPanel.Size = ((System.Drawing.Size)(resources.GetObject("_bottomPanel.Size")));
            this._bottomPanel.TabIndex = ((int)(resources.GetObject("_bottomPanel.TabIndex")));
            this._bottomPanel.Text = resources.GetString("_bottomPanel.Text");
            this._bottomPanel.Visible = ((bool)(resources.GetObject("_bottomPanel.Visible")));
            // 
            // _displaySubExpressionInTreeCheck
            // 
            this._displaySubExpressionInTreeCheck.AccessibleDescription = resources.GetString("_displaySubExpressionInTreeCheck.AccessibleDescription");
            this._displaySubExpressionInTreeCheck.AccessibleName = resources.GetString("_displaySubExpressionInTreeCheck.AccessibleName");
            this._displaySubExpressionInTreeCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_displaySubExpressionInTreeCheck.Anchor")));
            this._displaySubExpressionInTreeCheck.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("_displaySubExpressionInTreeCheck.Appearance")));
            this._displaySubExpressionInTreeCheck.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_displaySubExpressionInTreeCheck.BackgroundImage")));
            this._displaySubExpressionInTreeCheck.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_displaySubExpressionInTreeCheck.CheckAlign")));
            this._displaySubExpressionInTreeCheck.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_displaySubExpressionInTreeCheck.Dock")));
            this._displaySubExpressionInTreeCheck.Enabled = ((bool)(resources.GetObject("_displaySubExpressionInTreeCheck.Enabled")));
            this._displaySubExpressionInTreeCheck.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("_displaySubExpressionInTreeCheck.FlatStyle")));
            this._displaySubExpressionInTreeCheck.Font = ((System.Drawing.Font)(resources.GetObject("_displaySubExpressionInTreeCheck.Font")));
            this._displaySubExpressionInTreeCheck.Image = ((System.Drawing.Image)(resources.GetObject("_displaySubExpressionInTreeCheck.Image")));
            this._displaySubExpressionInTreeCheck.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_displaySubExpressionInTreeCheck.ImageAlign")));
            this._displaySubExpressionInTreeCheck.ImageIndex = ((int)(resources.GetObject("_displaySubExpressionInTreeCheck.ImageIndex")));
            this._displaySubExpressionInTreeCheck.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_displaySubExpressionInTreeCheck.ImeMode")));
            this._displaySubExpressionInTreeCheck.Location = ((System.Drawing.Point)(resources.GetObject("_displaySubExpressionInTreeCheck.Location")));
            this._displaySubExpressionInTreeCheck.Name = "_displaySubExpressionInTreeCheck";
            this._displaySubExpressionInTreeCheck.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_displaySubExpressionInTreeCheck.RightToLeft")));
            this._displaySubExpressionInTreeCheck.Size = ((System.Drawing.Size)(resources.GetObject("_displaySubExpressionInTreeCheck.Size")));
            this._displaySubExpressionInTreeCheck.TabIndex = ((int)(resources.GetObject("_displaySubExpressionInTreeCheck.TabIndex")));
            this._displaySubExpressionInTreeCheck.Text = resources.GetString("_displaySubExpressionInTreeCheck.Text");
            this._displaySubExpressionInTreeCheck.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_displaySubExpressionInTreeCheck.TextAlign")));
            this._displaySubExpressionInTreeCheck.Visible = ((bool)(resources.GetObject("_displaySubExpressionInTreeCheck.Visible")));
            this._displaySubExpressionInTreeCheck.CheckedChanged += new System.EventHandler(this._displaySubExpressionInTreeCheck_CheckedChanged);
            // 
            // _defaultOperatorGroup
            // 
            this._defaultOperatorGroup.AccessibleDescription = resources.GetString("_defaultOperatorGroup.AccessibleDescription");
            this._defaultOperatorGroup.AccessibleName = resources.GetString("_defaultOperatorGroup.AccessibleName");
            this._defaultOperatorGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_defaultOperatorGroup.Anchor")));
            this._defaultOperatorGroup.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_defaultOperatorGroup.BackgroundImage")));
            this._defaultOperatorGroup.Controls.Add(this._orOperatorRadio);
            this._defaultOperatorGroup.Controls.Add(this._andOperatorRadio);
            this._defaultOperatorGroup.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_defaultOperatorGroup.Dock")));
            this._defaultOperatorGroup.Enabled = ((bool)(resources.GetObject("_defaultOperatorGroup.Enabled")));
            this._defaultOperatorGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._defaultOperatorGroup.Font = ((System.Drawing.Font)(resources.GetObject("_defaultOperatorGroup.Font")));
            this._defaultOperatorGroup.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_defaultOperatorGroup.ImeMode")));
            this._defaultOperatorGroup.Location = ((System.Drawing.Point)(resources.GetObject("_defaultOperatorGroup.Location")));
            this._defaultOperatorGroup.Name = "_defaultOperatorGroup";
            this._defaultOperatorGroup.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_defaultOperatorGroup.RightToLeft")));
            this._defaultOperatorGroup.Size = ((System.Drawing.Size)(resources.GetObject("_defaultOperatorGroup.Size")));
            this._defaultOperatorGroup.TabIndex = ((int)(resources.GetObject("_defaultOperatorGroup.TabIndex")));
            this._defaultOperatorGroup.TabStop = false;
            this._defaultOperatorGroup.Text = resources.GetString("_defaultOperatorGroup.Text");
            this._defaultOperatorGroup.Visible = ((bool)(resources.GetObject("_defaultOperatorGroup.Visible")));
            // 
            // _orOperatorRadio
            // 
            this._orOperatorRadio.AccessibleDescription = resources.GetString("_orOperatorRadio.AccessibleDescription");
            this._orOperatorRadio.AccessibleName = resources.GetString("_orOperatorRadio.AccessibleName");
            this._orOperatorRadio.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_orOperatorRadio.Anchor")));
            this._orOperatorRadio.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("_orOperatorRadio.Appearance")));
            this._orOperatorRadio.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_orOperatorRadio.BackgroundImage")));
            this._orOperatorRadio.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_orOperatorRadio.CheckAlign")));
            this._orOperatorRadio.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_orOperatorRadio.Dock")));
            this._orOperatorRadio.Enabled = ((bool)(resources.GetObject("_orOperatorRadio.Enabled")));
            this._orOperatorRadio.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("_orOperatorRadio.FlatStyle")));
            this._orOperatorRadio.Font = ((System.Drawing.Font)(resources.GetObject("_orOperatorRadio.Font")));
            this._orOperatorRadio.Image = ((System.Drawing.Image)(resources.GetObject("_orOperatorRadio.Image")));
            this._orOperatorRadio.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_orOperatorRadio.ImageAlign")));
            this._orOperatorRadio.ImageIndex = ((int)(resources.GetObject("_orOperatorRadio.ImageIndex")));
            this._orOperatorRadio.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_orOperatorRadio.ImeMode")));
            this._orOperatorRadio.Location = ((System.Drawing.Point)(resources.GetObject("_orOperatorRadio.Location")));
            this._orOperatorRadio.Name = "_orOperatorRadio";
            this._orOperatorRadio.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_orOperatorRadio.RightToLeft")));
            this._orOperatorRadio.Size = ((System.Drawing.Size)(resources.GetObject("_orOperatorRadio.Size")));
            this._orOperatorRadio.TabIndex = ((int)(resources.GetObject("_orOperatorRadio.TabIndex")));
            this._orOperatorRadio.Text = resources.GetString("_orOperatorRadio.Text");
            this._orOperatorRadio.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_orOperatorRadio.TextAlign")));
            this._orOperatorRadio.Visible = ((bool)(resources.GetObject("_orOperatorRadio.Visible")));
            // 
            // _andOperatorRadio
            // 
            this._andOperatorRadio.AccessibleDescription = resources.GetString("_andOperatorRadio.AccessibleDescription");
            this._andOperatorRadio.AccessibleName = resources.GetString("_andOperatorRadio.AccessibleName");
            this._andOperatorRadio.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_andOperatorRadio.Anchor")));
            this._andOperatorRadio.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("_andOperatorRadio.Appearance")));
            this._andOperatorRadio.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_andOperatorRadio.BackgroundImage")));
            this._andOperatorRadio.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_andOperatorRadio.CheckAlign")));
            this._andOperatorRadio.Checked = true;
            this._andOperatorRadio.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_andOperatorRadio.Dock")));
            this._andOperatorRadio.Enabled = ((bool)(resources.GetObject("_andOperatorRadio.Enabled")));
            this._andOperatorRadio.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("_andOperatorRadio.FlatStyle")));
            this._andOperatorRadio.Font = ((System.Drawing.Font)(resources.GetObject("_andOperatorRadio.Font")));
            this._andOperatorRadio.Image = ((System.Drawing.Image)(resources.GetObject("_andOperatorRadio.Image")));
            this._andOperatorRadio.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_andOperatorRadio.ImageAlign")));
            this._andOperatorRadio.ImageIndex = ((int)(resources.GetObject("_andOperatorRadio.ImageIndex")));
            this._andOperatorRadio.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_andOperatorRadio.ImeMode")));
            this._andOperatorRadio.Location = ((System.Drawing.Point)(resources.GetObject("_andOperatorRadio.Location")));
            this._andOperatorRadio.Name = "_andOperatorRadio";
            this._andOperatorRadio.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_andOperatorRadio.RightToLeft")));
            this._andOperatorRadio.Size = ((System.Drawing.Size)(resources.GetObject("_andOperatorRadio.Size")));
            this._andOperatorRadio.TabIndex = ((int)(resources.GetObject("_andOperatorRadio.TabIndex")));
            this._andOperatorRadio.TabStop = true;
            this._andOperatorRadio.Text = resources.GetString("_andOperatorRadio.Text");
            this._andOperatorRadio.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_andOperatorRadio.TextAlign")));
            this._andOperatorRadio.Visible = ((bool)(resources.GetObject("_andOperatorRadio.Visible")));
            // 
            // _cancelButton
            // 
            this._cancelButton.AccessibleDescription = resources.GetString("_cancelButton.AccessibleDescription");
            this._cancelButton.AccessibleName = resources.GetString("_cancelButton.AccessibleName");
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_cancelButton.Anchor")));
            this._cancelButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_cancelButton.BackgroundImage")));
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_cancelButton.Dock")));
            this._cancelButton.Enabled = ((bool)(resources.GetObject("_cancelButton.Enabled")));
            this._cancelButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("_cancelButton.FlatStyle")));
            this._cancelButton.Font = ((System.Drawing.Font)(resources.GetObject("_cancelButton.Font")));
            this._cancelButton.Image = ((System.Drawing.Image)(resources.GetObject("_cancelButton.Image")));
            this._cancelButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_cancelButton.ImageAlign")));
            this._cancelButton.ImageIndex = ((int)(resources.GetObject("_cancelButton.ImageIndex")));
            this._cancelButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_cancelButton.ImeMode")));
            this._cancelButton.Location = ((System.Drawing.Point)(resources.GetObject("_cancelButton.Location")));
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_cancelButton.RightToLeft")));
            this._cancelButton.Size = ((System.Drawing.Size)(resources.GetObject("_cancelButton.Size")));
            this._cancelButton.TabIndex = ((int)(resources.GetObject("_cancelButton.TabIndex")));
            this._cancelButton.Text = resources.GetString("_cancelButton.Text");
            this._cancelButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_cancelButton.TextAlign")));
            this._cancelButton.Visible = ((bool)(resources.GetObject("_cancelButton.Visible")));
            // 
            // _okButton
            // 
            this._okButton.AccessibleDescription = resources.GetString("_okButton.AccessibleDescription");
            this._okButton.AccessibleName = resources.GetString("_okButton.AccessibleName");
            this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_okButton.Anchor")));
            this._okButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_okButton.BackgroundImage")));
            this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._okButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_okButton.Dock")));
            this._okButton.Enabled = ((bool)(resources.GetObject("_okButton.Enabled")));
            this._okButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("_okButton.FlatStyle")));
            this._okButton.Font = ((System.Drawing.Font)(resources.GetObject("_okButton.Font")));
            this._okButton.Image = ((System.Drawing.Image)(resources.GetObject("_okButton.Image")));
            this._okButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_okButton.ImageAlign")));
            this._okButton.ImageIndex = ((int)(resources.GetObject("_okButton.ImageIndex")));
            this._okButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_okButton.ImeMode")));
            this._okButton.Location = ((System.Drawing.Point)(resources.GetObject("_okButton.Location")));
            this._okButton.Name = "_okButton";
            this._okButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_okButton.RightToLeft")));
            this._okButton.Size = ((System.Drawing.Size)(resources.GetObject("_okButton.Size")));
            this._okButton.TabIndex = ((int)(resources.GetObject("_okButton.TabIndex")));
            this._okButton.Text = resources.GetString("_okButton.Text");
            this._okButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_okButton.TextAlign")));
            this._okButton.Visible = ((bool)(resources.GetObject("_okButton.Visible")));
            // 
            // _splitterLabel1
            // 
            this._splitterLabel1.AccessibleDescription = resources.GetString("_splitterLabel1.AccessibleDescription");
            this._splitterLabel1.AccessibleName = resources.GetString("_splitterLabel1.AccessibleName");
            this._splitterLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_splitterLabel1.Anchor")));
            this._splitterLabel1.AutoSize = ((bool)(resources.GetObject("_splitterLabel1.AutoSize")));
            this._splitterLabel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._splitterLabel1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_splitterLabel1.Dock")));
            this._splitterLabel1.Enabled = ((bool)(resources.GetObject("_splitterLabel1.Enabled")));
            this._splitterLabel1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._splitterLabel1.Font = ((System.Drawing.Font)(resources.GetObject("_splitterLabel1.Font")));
            this._splitterLabel1.Image = ((System.Drawing.Image)(resources.GetObject("_splitterLabel1.Image")));
            this._splitterLabel1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_splitterLabel1.ImageAlign")));
            this._splitterLabel1.ImageIndex = ((int)(resources.GetObject("_splitterLabel1.ImageIndex")));
            this._splitterLabel1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_splitterLabel1.ImeMode")));
            this._splitterLabel1.Location = ((System.Drawing.Point)(resources.GetObject("_splitterLabel1.Location")));
            this._splitterLabel1.Name = "_splitterLabel1";
            this._splitterLabel1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_splitterLabel1.RightToLeft")));
            this._splitterLabel1.Size = ((System.Drawing.Size)(resources.GetObject("_splitterLabel1.Size")));
            this._splitterLabel1.TabIndex = ((int)(resources.GetObject("_splitterLabel1.TabIndex")));
            this._splitterLabel1.Text = resources.GetString("_splitterLabel1.Text");
            this._splitterLabel1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_splitterLabel1.TextAlign")));
            this._splitterLabel1.Visible = ((bool)(resources.GetObject("_splitterLabel1.Visible")));
            // 
            // _getFromTreeButton
            // 
            this._getFromTreeButton.AccessibleDescription = resources.GetString("_getFromTreeButton.AccessibleDescription");
            this._getFromTreeButton.AccessibleName = resources.GetString("_getFromTreeButton.AccessibleName");
            this._getFromTreeButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_getFromTreeButton.Anchor")));
            this._getFromTreeButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_getFromTreeButton.BackgroundImage")));
            this._getFromTreeButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_getFromTreeButton.Dock")));
            this._getFromTreeButton.Enabled = ((bool)(resources.GetObject("_getFromTreeButton.Enabled")));
            this._getFromTreeButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("_getFromTreeButton.FlatStyle")));
            this._getFromTreeButton.Font = ((System.Drawing.Font)(resources.GetObject("_getFromTreeButton.Font")));
            this._getFromTreeButton.Image = ((System.Drawing.Image)(resources.GetObject("_getFromTreeButton.Image")));
            this._getFromTreeButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_getFromTreeButton.ImageAlign")));
            this._getFromTreeButton.ImageIndex = ((int)(resources.GetObject("_getFromTreeButton.ImageIndex")));
            this._getFromTreeButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_getFromTreeButton.ImeMode")));
            this._getFromTreeButton.Location = ((System.Drawing.Point)(resources.GetObject("_getFromTreeButton.Location")));
            this._getFromTreeButton.Name = "_getFromTreeButton";
            this._getFromTreeButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_getFromTreeButton.RightToLeft")));
            this._getFromTreeButton.Size = ((System.Drawing.Size)(resources.GetObject("_getFromTreeButton.Size")));
            this._getFromTreeButton.TabIndex = ((int)(resources.GetObject("_getFromTreeButton.TabIndex")));
            this._getFromTreeButton.Text = resources.GetString("_getFromTreeButton.Text");
            this._getFromTreeButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_getFromTreeButton.TextAlign")));
            this._getFromTreeButton.Visible = ((bool)(resources.GetObject("_getFromTreeButton.Visible")));
            this._getFromTreeButton.Click += new System.EventHandler(this._getFromTreeButton_Click);
            // 
            // _buildToTreeButton
            // 
            this._buildToTreeButton.AccessibleDescription = resources.GetString("_buildToTreeButton.AccessibleDescription");
            this._buildToTreeButton.AccessibleName = resources.GetString("_buildToTreeButton.AccessibleName");
            this._buildToTreeButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_buildToTreeButton.Anchor")));
            this._buildToTreeButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_buildToTreeButton.BackgroundImage")));
            this._buildToTreeButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_buildToTreeButton.Dock")));
            this._buildToTreeButton.Enabled = ((bool)(resources.GetObject("_buildToTreeButton.Enabled")));
            this._buildToTreeButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("_buildToTreeButton.FlatStyle")));
            this._buildToTreeButton.Font = ((System.Drawing.Font)(resources.GetObject("_buildToTreeButton.Font")));
            this._buildToTreeButton.Image = ((System.Drawing.Image)(resources.GetObject("_buildToTreeButton.Image")));
            this._buildToTreeButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_buildToTreeButton.ImageAlign")));
            this._buildToTreeButton.ImageIndex = ((int)(resources.GetObject("_buildToTreeButton.ImageIndex")));
            this._buildToTreeButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_buildToTreeButton.ImeMode")));
            this._buildToTreeButton.Location = ((System.Drawing.Point)(resources.GetObject("_buildToTreeButton.Location")));
            this._buildToTreeButton.Name = "_buildToTreeButton";
            this._buildToTreeButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_buildToTreeButton.RightToLeft")));
            this._buildToTreeButton.Size = ((System.Drawing.Size)(resources.GetObject("_buildToTreeButton.Size")));
            this._buildToTreeButton.TabIndex = ((int)(resources.GetObject("_buildToTreeButton.TabIndex")));
            this._buildToTreeButton.Text = resources.GetString("_buildToTreeButton.Text");
            this._buildToTreeButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_buildToTreeButton.TextAlign")));
            this._buildToTreeButton.Visible = ((bool)(resources.GetObject("_buildToTreeButton.Visible")));
            this._buildToTreeButton.Click += new System.EventHandler(this._buildToTreeButton_Click);
            // 
            // _ruleTextBox
            // 
            this._ruleTextBox.AccessibleDescription = resources.GetString("_ruleTextBox.AccessibleDescription");
            this._ruleTextBox.AccessibleName = resources.GetString("_ruleTextBox.AccessibleName");
            this._ruleTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_ruleTextBox.Anchor")));
            this._ruleTextBox.AutoSize = ((bool)(resources.GetObject("_ruleTextBox.AutoSize")));
            this._ruleTextBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_ruleTextBox.BackgroundImage")));
            this._ruleTextBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_ruleTextBox.Dock")));
            this._ruleTextBox.Enabled = ((bool)(resources.GetObject("_ruleTextBox.Enabled")));
            this._ruleTextBox.Font = ((System.Drawing.Font)(resources.GetObject("_ruleTextBox.Font")));
            this._ruleTextBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_ruleTextBox.ImeMode")));
            this._ruleTextBox.Location = ((System.Drawing.Point)(resources.GetObject("_ruleTextBox.Location")));
            this._ruleTextBox.MaxLength = ((int)(resources.GetObject("_ruleTextBox.MaxLength")));
            this._ruleTextBox.Multiline = ((bool)(resources.GetObject("_ruleTextBox.Multiline")));
            this._ruleTextBox.Name = "_ruleTextBox";
            this._ruleTextBox.PasswordChar = ((char)(resources.GetObject("_ruleTextBox.PasswordChar")));
            this._ruleTextBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_ruleTextBox.RightToLeft")));
            this._ruleTextBox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("_ruleTextBox.ScrollBars")));
            this._ruleTextBox.Size = ((System.Drawing.Size)(resources.GetObject("_ruleTextBox.Size")));
            this._ruleTextBox.TabIndex = ((int)(resources.GetObject("_ruleTextBox.TabIndex")));
            this._ruleTextBox.Text = resources.GetString("_ruleTextBox.Text");
            this._ruleTextBox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("_ruleTextBox.TextAlign")));
            this._ruleTextBox.Visible = ((bool)(resources.GetObject("_ruleTextBox.Visible")));
            this._ruleTextBox.WordWrap = ((bool)(resources.GetObject("_ruleTextBox.WordWrap")));
            this._ruleTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this._ruleTextBox_KeyUp);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = resources.GetString("label1.AccessibleDescription");
            this.label1.AccessibleName = resources.GetString("label1.AccessibleName");
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label1.Anchor")));
            this.label1.AutoSize = ((bool)(resources.GetObject("label1.AutoSize")));
            this.label1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label1.Dock")));
            this.label1.Enabled = ((bool)(resources.GetObject("label1.Enabled")));
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label1.Font = ((System.Drawing.Font)(resources.GetObject("label1.Font")));
            this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
            this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.ImageAlign")));
            this.label1.ImageIndex = ((int)(resources.GetObject("label1.ImageIndex")));
            this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label1.ImeMode")));
            this.label1.Location = ((System.Drawing.Point)(resources.GetObject("label1.Location")));
            this.label1.Name = "label1";
            this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label1.RightToLeft")));
            this.label1.Size = ((System.Drawing.Size)(resources.GetObject("label1.Size")));
            this.label1.TabIndex = ((int)(resources.GetObject("label1.TabIndex")));
            this.label1.Text = resources.GetString("label1.Text");
            this.label1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.TextAlign")));
            this.label1.Visible = ((bool)(resources.GetObject("label1.Visible")));
            // 
            // _purposesPanel
            // 
            this._purposesPanel.AccessibleDescription = resources.GetString("_purposesPanel.AccessibleDescription");
            this._purposesPanel.AccessibleName = resources.GetString("_purposesPanel.AccessibleName");
            this._purposesPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_purposesPanel.Anchor")));
            this._purposesPanel.AutoScroll = ((bool)(resources.GetObject("_purposesPanel.AutoScroll")));
            this._purposesPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("_purposesPanel.AutoScrollMargin")));
            this._purposesPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("_purposesPanel.AutoScrollMinSize")));
            this._purposesPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_purposesPanel.BackgroundImage")));
            this._purposesPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._purposesPanel.Controls.Add(this._purposesList);
            this._purposesPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_purposesPanel.Dock")));
            this._purposesPanel.Enabled = ((bool)(resources.GetObject("_purposesPanel.Enabled")));
            this._purposesPanel.Font = ((System.Drawing.Font)(resources.GetObject("_purposesPanel.Font")));
            this._purposesPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_purposesPanel.ImeMode")));
            this._purposesPanel.Location = ((System.Drawing.Point)(resources.GetObject("_purposesPanel.Location")));
            this._purposesPanel.Name = "_purposesPanel";
            this._purposesPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_purposesPanel.RightToLeft")));
            this._purposesPanel.Size = ((System.Drawing.Size)(resources.GetObject("_purposesPanel.Size")));
            this._purposesPanel.TabIndex = ((int)(resources.GetObject("_purposesPanel.TabIndex")));
            this._purposesPanel.Text = resources.GetString("_purposesPanel.Text");
            this._purposesPanel.Visible = ((bool)(resources.GetObject("_purposesPanel.Visible")));
            // 
            // _purposesList
            // 
            this._purposesList.AccessibleDescription = resources.GetString("_purposesList.AccessibleDescription");
            this._purposesList.AccessibleName = resources.GetString("_purposesList.AccessibleName");
            this._purposesList.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("_purposesList.Alignment")));
            this._purposesList.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_purposesList.Anchor")));
            this._purposesList.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_purposesList.BackgroundImage")));
            this._purposesList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.purposeNameColumn});
            this._purposesList.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_purposesList.Dock")));
            this._purposesList.Enabled = ((bool)(resources.GetObject("_purposesList.Enabled")));
            this._purposesList.Font = ((System.Drawing.Font)(resources.GetObject("_purposesList.Font")));
            this._purposesList.FullRowSelect = true;
            this._purposesList.GridLines = true;
            this._purposesList.HideSelection = false;
            this._purposesList.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_purposesList.ImeMode")));
            this._purposesList.LabelWrap = ((bool)(resources.GetObject("_purposesList.LabelWrap")));
            this._purposesList.Location = ((System.Drawing.Point)(resources.GetObject("_purposesList.Location")));
            this._purposesList.Name = "_purposesList";
            this._purposesList.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_purposesList.RightToLeft")));
            this._purposesList.Size = ((System.Drawing.Size)(resources.GetObject("_purposesList.Size")));
            this._purposesList.SmallImageList = this.images;
            this._purposesList.TabIndex = ((int)(resources.GetObject("_purposesList.TabIndex")));
            this._purposesList.Text = resources.GetString("_purposesList.Text");
            this._purposesList.View = System.Windows.Forms.View.Details;
            this._purposesList.Visible = ((bool)(resources.GetObject("_purposesList.Visible")));
            this._purposesList.MouseMove += new System.Windows.Forms.MouseEventHandler(this._purposesList_MouseMove);
            // 
            // purposeNameColumn
            // 
            this.purposeNameColumn.Text = resources.GetString("purposeNameColumn.Text");
            this.purposeNameColumn.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("purposeNameColumn.TextAlign")));
            this.purposeNameColumn.Width = ((int)(resources.GetObject("purposeNameColumn.Width")));
            // 
            // images
            // 
            this.images.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.images.ImageSize = ((System.Drawing.Size)(resources.GetObject("images.ImageSize")));
            this.images.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("images.ImageStream")));
            this.images.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // _vertSplitter
            // 
            this._vertSplitter.AccessibleDescription = resources.GetString("_vertSplitter.AccessibleDescription");
            this._vertSplitter.AccessibleName = resources.GetString("_vertSplitter.AccessibleName");
            this._vertSplitter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_vertSplitter.Anchor")));
            this._vertSplitter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_vertSplitter.BackgroundImage")));
            this._vertSplitter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_vertSplitter.Dock")));
            this._vertSplitter.Enabled = ((bool)(resources.GetObject("_vertSplitter.Enabled")));
            this._vertSplitter.Font = ((System.Drawing.Font)(resources.GetObject("_vertSplitter.Font")));
            this._vertSplitter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_vertSplitter.ImeMode")));
            this._vertSplitter.Location = ((System.Drawing.Point)(resources.GetObject("_vertSplitter.Location")));
            this._vertSplitter.MinExtra = ((int)(resources.GetObject("_vertSplitter.MinExtra")));
            this._vertSplitter.MinSize = ((int)(resources.GetObject("_vertSplitter.MinSize")));
            this._vertSplitter.Name = "_vertSplitter";
            this._vertSplitter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_vertSplitter.RightToLeft")));
            this._vertSplitter.Size = ((System.Drawing.Size)(resources.GetObject("_vertSplitter.Size")));
            this._vertSplitter.TabIndex = ((int)(resources.GetObject("_vertSplitter.TabIndex")));
            this._vertSplitter.TabStop = false;
            this._vertSplitter.Visible = ((bool)(resources.GetObject("_vertSplitter.Visible")));
            // 
            // _ruleTreePanel
            // 
            this._ruleTreePanel.AccessibleDescription = resources.GetString("_ruleTreePanel.AccessibleDescription");
            this._ruleTreePanel.AccessibleName = resources.GetString("_ruleTreePanel.AccessibleName");
            this._ruleTreePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_ruleTreePanel.Anchor")));
            this._ruleTreePanel.AutoScroll = ((bool)(resources.GetObject("_ruleTreePanel.AutoScroll")));
            this._ruleTreePanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("_ruleTreePanel.AutoScrollMargin")));
            this._ruleTreePanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("_ruleTreePanel.AutoScrollMinSize")));
            this._ruleTreePanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_ruleTreePanel.BackgroundImage")));
            this._ruleTreePanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._ruleTreePanel.Controls.Add(this._ruleTree);
            this._ruleTreePanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_ruleTreePanel.Dock")));
            this._ruleTreePanel.Enabled = ((bool)(resources.GetObject("_ruleTreePanel.Enabled")));
            this._ruleTreePanel.Font = ((System.Drawing.Font)(resources.GetObject("_ruleTreePanel.Font")));
            this._ruleTreePanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_ruleTreePanel.ImeMode")));
            this._ruleTreePanel.Location = ((System.Drawing.Point)(resources.GetObject("_ruleTreePanel.Location")));
            this._ruleTreePanel.Name = "_ruleTreePanel";
            this._ruleTreePanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_ruleTreePanel.RightToLeft")));
            this._ruleTreePanel.Size = ((System.Drawing.Size)(resources.GetObject("_ruleTreePanel.Size")));
            this._ruleTreePanel.TabIndex = ((int)(resources.GetObject("_ruleTreePanel.TabIndex")));
            this._ruleTreePanel.Text = resources.GetString("_ruleTreePanel.Text");
            this._ruleTreePanel.Visible = ((bool)(resources.GetObject("_ruleTreePanel.Visible")));
            // 
            // _ruleTree
            // 
            this._ruleTree.AccessibleDescription = resources.GetString("_ruleTree.AccessibleDescription");
            this._ruleTree.AccessibleName = resources.GetString("_ruleTree.AccessibleName");
            this._ruleTree.AllowDrop = true;
            this._ruleTree.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_ruleTree.Anchor")));
            this._ruleTree.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_ruleTree.BackgroundImage")));
            this._ruleTree.ContextMenuStrip = sharedContextMenu;
            this._ruleTree.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_ruleTree.Dock")));
            this._ruleTree.Enabled = ((bool)(resources.GetObject("_ruleTree.Enabled")));
            this._ruleTree.Font = ((System.Drawing.Font)(resources.GetObject("_ruleTree.Font")));
            this._ruleTree.HideSelection = false;
            this._ruleTree.ImageIndex = ((int)(resources.GetObject("_ruleTree.ImageIndex")));
            this._ruleTree.ImageList = this.images;
            this._ruleTree.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_ruleTree.ImeMode")));
            this._ruleTree.Indent = ((int)(resources.GetObject("_ruleTree.Indent")));
            this._ruleTree.ItemHeight = ((int)(resources.GetObject("_ruleTree.ItemHeight")));
            this._ruleTree.Location = ((System.Drawing.Point)(resources.GetObject("_ruleTree.Location")));
            this._ruleTree.Name = "_ruleTree";
            this._ruleTree.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_ruleTree.RightToLeft")));
            this._ruleTree.SelectedImageIndex = ((int)(resources.GetObject("_ruleTree.SelectedImageIndex")));
            this._ruleTree.Size = ((System.Drawing.Size)(resources.GetObject("_ruleTree.Size")));
            this._ruleTree.TabIndex = ((int)(resources.GetObject("_ruleTree.TabIndex")));
            this._ruleTree.Text = resources.GetString("_ruleTree.Text");
            this._ruleTree.Visible = ((bool)(resources.GetObject("_ruleTree.Visible")));
            this._ruleTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this._ruleTree_MouseDown);
            this._ruleTree.DragOver += new System.Windows.Forms.DragEventHandler(this._ruleTree_DragOver);
            this._ruleTree.KeyUp += new System.Windows.Forms.KeyEventHandler(this._ruleTree_KeyUp);
            this._ruleTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._ruleTree_AfterSelect);
            this._ruleTree.DragDrop += new System.Windows.Forms.DragEventHandler(this._ruleTree_DragDrop);
            // 
            // sharedContextMenu
            // 
            this.sharedContextMenu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("sharedContextMenu.RightToLeft")));
            this.sharedContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.sharedContextMenu_Popup);
            // 
            // _ruleNodeContextMenu
            // 
            this._ruleNodeContextMenu.Items.AddRange(new ToolStripItem[] {
            this.changePurposeMenuItem,
            this.addPurposeMenuItem,
            new ToolStripSeparator(),
            this.removePurposeMenuItem});
            this._ruleNodeContextMenu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_ruleNodeContextMenu.RightToLeft")));
            // 
            // changePurposeMenuItem
            // 
            this.changePurposeMenuItem.Enabled = ((bool)(resources.GetObject("changePurposeMenuItem.Enabled")));
            this.changePurposeMenuItem.MergeIndex = 0;
            this.changePurposeMenuItem.Text = resources.GetString("changePurposeMenuItem.Text");
            this.changePurposeMenuItem.Visible = ((bool)(resources.GetObject("changePurposeMenuItem.Visible")));
            this.changePurposeMenuItem.Click += new System.EventHandler(this.changePurposeMenuItem_Click);
            // 
            // addPurposeMenuItem
            // 
            this.addPurposeMenuItem.Enabled = ((bool)(resources.GetObject("addPurposeMenuItem.Enabled")));
            this.addPurposeMenuItem.MergeIndex = 1;
            this.addPurposeMenuItem.Text = resources.GetString("addPurposeMenuItem.Text");
            this.addPurposeMenuItem.Visible = ((bool)(resources.GetObject("addPurposeMenuItem.Visible")));
            this.addPurposeMenuItem.Click += new System.EventHandler(this.addPurposeMenuItem_Click);
            // 
            // separatorMenuItem1
            // 
            this.separatorMenuItem1.Enabled = ((bool)(resources.GetObject("separatorMenuItem1.Enabled")));
            this.separatorMenuItem1.MergeIndex = 2;
            this.separatorMenuItem1.Text = resources.GetString("separatorMenuItem1.Text");
            this.separatorMenuItem1.Visible = ((bool)(resources.GetObject("separatorMenuItem1.Visible")));
            // 
            // removePurposeMenuItem
            // 
            this.removePurposeMenuItem.Enabled = ((bool)(resources.GetObject("removePurposeMenuItem.Enabled")));
            this.removePurposeMenuItem.MergeIndex = 3;
            this.removePurposeMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.removePurposeMenuItem.Text = resources.GetString("removePurposeMenuItem.Text");
            this.removePurposeMenuItem.Visible = ((bool)(resources.GetObject("removePurposeMenuItem.Visible")));
            this.removePurposeMenuItem.Click += new System.EventHandler(this.removePurposeMenuItem_Click);
            // 
            // _separatorContextMenu
            // 
            this._separatorContextMenu.Items.AddRange(new ToolStripItem[] {
            this.orSeparatorMenuItem,
            this.andSeparatorMenuItem,
            this.menuItem1,
            this.negateMenuItem});
            this._separatorContextMenu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_separatorContextMenu.RightToLeft")));
            // 
            // orSeparatorMenuItem
            // 
            this.orSeparatorMenuItem.Enabled = ((bool)(resources.GetObject("orSeparatorMenuItem.Enabled")));
            this.orSeparatorMenuItem.MergeIndex = 0;
            this.orSeparatorMenuItem.Text = resources.GetString("orSeparatorMenuItem.Text");
            this.orSeparatorMenuItem.Visible = ((bool)(resources.GetObject("orSeparatorMenuItem.Visible")));
            this.orSeparatorMenuItem.Click += new System.EventHandler(this.orSeparatorMenuItem_Click);
            // 
            // andSeparatorMenuItem
            // 
            this.andSeparatorMenuItem.Enabled = ((bool)(resources.GetObject("andSeparatorMenuItem.Enabled")));
            this.andSeparatorMenuItem.MergeIndex = 1;
            this.andSeparatorMenuItem.Text = resources.GetString("andSeparatorMenuItem.Text");
            this.andSeparatorMenuItem.Visible = ((bool)(resources.GetObject("andSeparatorMenuItem.Visible")));
            this.andSeparatorMenuItem.Click += new System.EventHandler(this.andSeparatorMenuItem_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Enabled = ((bool)(resources.GetObject("menuItem1.Enabled")));
            this.menuItem1.MergeIndex = 2;
            this.menuItem1.Text = resources.GetString("menuItem1.Text");
            this.menuItem1.Visible = ((bool)(resources.GetObject("menuItem1.Visible")));
            // 
            // negateMenuItem
            // 
            this.negateMenuItem.Enabled = ((bool)(resources.GetObject("negateMenuItem.Enabled")));
            this.negateMenuItem.MergeIndex = 3;
            this.negateMenuItem.Text = resources.GetString("negateMenuItem.Text");
            this.negateMenuItem.Visible = ((bool)(resources.GetObject("negateMenuItem.Visible")));
            this.negateMenuItem.Click += new System.EventHandler(this.negateMenuItem_Click);
            // 
            // PurposeRuleEditor
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this._ruleTreePanel);
            this.Controls.Add(this._vertSplitter);
            this.Controls.Add(this._purposesPanel);
            this.Controls.Add(this._bottomPanel);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "PurposeRuleEditor";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Closing += new System.ComponentModel.CancelEventHandler(this.PurposeRuleEditor_Closing);
            this.Load += new System.EventHandler(this.PurposeRuleEditor_Load);
            this._bottomPanel.ResumeLayout(false);
            this._defaultOperatorGroup.ResumeLayout(false);
            this._purposesPanel.ResumeLayout(false);
            this._ruleTreePanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Opens with empty rule text and no purposes.
        /// </summary>
        public PurposeRuleEditor() : this( string.Empty, null )
        {}
        /// <summary>
        /// Parsing waits until Load, when the controls exist to show the result.
        /// </summary>
        public PurposeRuleEditor( string ruleText , IEnumerable purposes )  
        {
            InitializeComponent();

             _ruleText = ruleText;
            _purposes = purposes;
        }

        /// <summary>
        /// Builds the text from the parsed rule, not from the text box, so typed text counts only
        /// after Build, Enter or an accepted OK.
        /// </summary>
        public string GetRuleText()
        {
            if ( _purposeRule == null ) return string.Empty;
            return _purposeRule.ToRuleText();
        }

        /// <summary>
        /// Parses the text, reports failure with a message box, and still records the text and
        /// redraws with whatever TryParse left in _purposeRule.
        /// </summary>
        private void buildRule( string ruleText )
        {
            if ( ! PurposeRuleParser.Instance.TryParse( ruleText , out _purposeRule ) ) 
            {
                MessageBox.Show( ResourceFacade.Instance.GetMessage("err_invalid_purpose_rule"), "", MessageBoxButtons.OK , MessageBoxIcon.Error);
            }

            _ruleText = ruleText;

            // Newly parsed items do not carry the checkbox setting, so it is pushed down the whole
            // tree here.
            if ( _displaySubExpressionInTreeCheck.Checked && _purposeRule != null && _purposeRule.RootItem != null )
            {
                setDisplaySubExpression( _purposeRule.RootItem , true );
            }

            // Rebuilds both views from the new rule.
            displayData();
        }

        /// <summary>
        /// Refills the purposes list from _purposes and rebuilds the tree from the rule; the
        /// finally block ends both BeginUpdate calls and resets the cursor on every path.
        /// </summary>
        private void displayData()
        {
            try
            {
                _ruleTree.BeginUpdate();

                _ruleTree.Nodes.Clear();

                _purposesList.BeginUpdate();
                _purposesList.Items.Clear();
                if ( _purposes != null )
                {
                    foreach( Purpose purpose in _purposes )
                    {
                        ListViewItem item = new ListViewItem( new ListViewItem.ListViewSubItem[] { 
                            new StringListViewSubItem( purpose.Name , false ) }  , 0 );
                        _purposesList.Items.Add( item );
                    }
                }

                // Returning inside the try still runs the finally block. The tree is left empty
                // and the purposes list is still filled.
                if ( _purposeRule == null || _purposeRule.RootItem == null ) return;

                // The wait cursor is set only when a tree is built; the finally block resets it to
                // the default cursor in either case.
                Util.Cursors.SetCursor( System.Windows.Forms.Cursors.WaitCursor );

                // The root is always marked as a group before its node is made.
                _purposeRule.RootItem.TreatAsGroup = true;

                RuleItemTreeNode rootTreeNode = new RuleItemTreeNode( _purposeRule.RootItem ); 

                _ruleTree.Nodes.Add( rootTreeNode );

                foreach( IRuleItem child in _purposeRule.RootItem.Children )
                {
                    buildSubTree( rootTreeNode , child );
                }

                // Replaces the text box contents with the rule's own text form, so the user sees
                // how the parser read the input.
                _ruleTextBox.Text = _purposeRule.ToRuleText();
            }
            finally
            {
               _ruleTree.EndUpdate();
               _purposesList.EndUpdate();

               Util.Cursors.SetCursor( System.Windows.Forms.Cursors.Default );
            }
        }
        
        /// <summary>
        /// Adds a node for the item, then recurses depth-first so the tree mirrors the order of
        /// each item's Children.
        /// </summary>
        private void buildSubTree( TreeNode parent , IRuleItem item )
        {
            TreeNode node = new RuleItemTreeNode( item );

            parent.Nodes.Add( node );

            foreach( IRuleItem child in item.Children )
            {
                buildSubTree( node , child );
            }
        }

        /// <summary>
        /// Sets the flag on the item and every descendant, recursively.
        /// </summary>
        private void setDisplaySubExpression( IRuleItem item , bool value )
        {
            // change the item
            item.ShowSubExpressionForName = value;

            // iterate and modify descendant
            foreach( IRuleItem child in item.Children )
            {
                setDisplaySubExpression( child , value );
            }
        }

        /// <summary>
        /// Shows the purpose combo over the node so its purpose can be replaced; the name list and
        /// the combo are created once and reused.
        /// </summary>
        private void showPurposeComboAtNode( RuleItemTreeNode node )
        {
            if ( _purposeNames == null )
            {
                // With no purposes there is nothing to choose, so no combo is shown.
                if ( _purposes == null ) return;
                createPurposeCollection();
            }

            if ( _purposesCombo == null )
            {
                _purposesCombo = new ComboBox();
                _purposesCombo.DropDownStyle = ComboBoxStyle.DropDownList;
                _purposesCombo.Leave += new EventHandler(PurposesCombo_Leave);
                _purposesCombo.SelectionChangeCommitted += new EventHandler(PurposesCombo_SelectionChangeCommitted);
                _purposesCombo.KeyUp += new KeyEventHandler(PurposesCombo_KeyUp);
                _purposesCombo.DataSource = _purposeNames;
                _purposesCombo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            }

            Rectangle r = node.Bounds;

            // Placed at the node's position, 2 pixels higher, so it covers the node's label.
            _purposesCombo.Location = new Point( r.X , r.Y - 2 );
            // Stretches from the node to the tree's right edge minus the margin.
            _purposesCombo.Width = _ruleTree.Width - r.X - TREE_RIGHT_MARGIN;

            _ruleTree.Controls.Add( _purposesCombo );

            //select the node's value
            int idx = _purposesCombo.FindStringExact( node.Text );
            // The combo moves to the node's current name only when it matches a list entry
            // exactly; otherwise it keeps its previous selection.
            if ( idx >= 0 )
            {
                _disableEvents = true;
                _purposesCombo.SelectedIndex = idx;
                _disableEvents = false;
            }

            // Focus is needed so that leaving the combo raises Leave, which hides it.
            _purposesCombo.Select();
        }
        /// <summary>
        /// Detaches the combo from the tree but keeps the instance for the next use.
        /// </summary>
        private void hidePurposesCombo()
        {
            if ( _purposesCombo != null && _ruleTree.Controls.Contains( _purposesCombo) )
            {
                _ruleTree.Controls.Remove( _purposesCombo );
            }
        }

        private void hideAddPurposesCombo()
        {
            if ( _addPurposeCombo != null && _ruleTree.Controls.Contains( _addPurposeCombo) )
            {
                _ruleTree.Controls.Remove( _addPurposeCombo );
            }
        }
        /// <summary>
        /// Writes the name into both Name and Value of the selected item; nothing happens when no
        /// rule node is selected.
        /// </summary>
        private void setPurposeOnSelectedNode( string name )
        {
            RuleItemTreeNode node = getSelectedNode();

            if ( node == null ) return;

            IRuleItem treeRuleItem = node.Item;

            treeRuleItem.Name = name;
            treeRuleItem.Value = name;
        }

        /// <summary>
        /// Returns a new separator each call, chosen by the default operator radio buttons.
        /// </summary>
        private IRuleItemSeparator getSeparator()
        {
            if ( _andOperatorRadio.Checked)
                return new RuleItemSeparator( "AND" , "AND" );
            return new RuleItemSeparator( "OR" , "OR" );
        }

        /// <summary>
        /// Returns null both for no selection and for a node that is not a RuleItemTreeNode.
        /// </summary>
        private RuleItemTreeNode  getSelectedNode()
        {
            TreeNode node = _ruleTree.SelectedNode;
            if ( node == null || ! ( node is RuleItemTreeNode ))
                return null;
            return (RuleItemTreeNode)node;
        }
        /// <summary>
        /// Opens the add combo just under the node (Y + Height) and drops its list open at once.
        /// </summary>
        private void showAddPurposeComboBelowNode( RuleItemTreeNode node )
        {
            if ( _purposeNames == null )
            {
                if ( _purposes == null ) return;
                createPurposeCollection();
            }

            if ( _addPurposeCombo == null )
            {
                _addPurposeCombo = new ComboBox();
                _addPurposeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
                _addPurposeCombo.SelectionChangeCommitted += new EventHandler(AddPurposeCombo_SelectionChangeCommitted);
                _addPurposeCombo.Leave += new EventHandler( AddPurposeCombo_Leave );
                _addPurposeCombo.KeyUp += new KeyEventHandler(AddPurposeCombo_KeyUp);
                _addPurposeCombo.DataSource = _purposeNames;
                _addPurposeCombo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            }

            Rectangle r = node.Bounds;

            _addPurposeCombo.Location = new Point( r.X , r.Y + r.Height);
            _addPurposeCombo.Width = _ruleTree.Width - r.X - TREE_RIGHT_MARGIN;

            _ruleTree.Controls.Add( _addPurposeCombo );

            _addPurposeCombo.Select();
            _addPurposeCombo.DroppedDown = true;
        }

        /// <summary>
        /// Copies every purpose name in enumeration order; duplicate names are kept.
        /// </summary>
        private void createPurposeCollection()
        {
            _purposeNames = new StringCollection();
            foreach( Purpose purpose in _purposes ) 
                _purposeNames.Add( purpose.Name );
        }

        /// <summary>
        /// Appends a new item named after the chosen purpose to the selected item's children,
        /// joined by the current default operator.
        /// </summary>
        private void addPurposeToSelectedItem( string name )
        {
            RuleItemTreeNode node = getSelectedNode();

            if ( node == null ) return;

            IRuleItem treeRuleItem = node.Item;
            treeRuleItem.Children.Add( new RuleItem( name , name ) , getSeparator() );


        }

        /// <summary>
        /// Only items with a parent are removed, so the root can never be deleted.
        /// </summary>
        private void removeSelectedItem()
        {
            RuleItemTreeNode node = getSelectedNode();

            if ( node == null ) return;

            if ( node.Item.Parent != null )
            {
                node.Item.Parent.Children.Remove( node.Item );
            }
            
        }

        /// <summary>
        /// A purpose can be changed only on a leaf, and only non-root items can be removed.
        /// </summary>
        private void setRuleNodeContextItemsEnabledState()
        {
            RuleItemTreeNode node = getSelectedNode();

            if ( node == null )
            {
                foreach( CloneableToolStripMenuItem item in _ruleNodeContextMenu.Items )
                    item.Enabled = false;
                return;
            }

            changePurposeMenuItem.Enabled = node.Item.Children.Count == 0;
            addPurposeMenuItem.Enabled = true;
            separatorMenuItem1.Enabled = true;
            removePurposeMenuItem.Enabled = node.Item.Parent != null;
        }

        /// <summary>
        /// Sets the operator check marks from the separator name, case-insensitively by prefix, so
        /// "and" checks AND; non-separators leave the marks as they are.
        /// </summary>
        private void setSeparatorNodeContextMenuEnabledState()
        {

            RuleItemTreeNode node = getSelectedNode();
            if ( node == null )
            {
                foreach( CloneableToolStripMenuItem item in _separatorContextMenu.Items )
                    item.Enabled = false;
                return;
            }

            IRuleItem ruleItem = node.Item ;
            if ( ! ( ruleItem is IRuleItemSeparator ))  return;

            // element must be separator
            IRuleItemSeparator separator = (IRuleItemSeparator)ruleItem;

            andSeparatorMenuItem.Checked = separator.Name.ToUpper().StartsWith( "AND" );
            orSeparatorMenuItem.Checked = separator.Name.ToUpper().StartsWith( "OR" );
            negateMenuItem.Checked = separator.Negate;
        }

        /// <summary>
        /// Drags the selected purpose names together with the current default operator name;
        /// nothing starts when no item is selected.
        /// </summary>
        private void beginDragPurposeList( MouseEventArgs e )
        {
            if ( _purposesList.SelectedItems.Count == 0 ) return;

            StringCollection list = new StringCollection();

            foreach( ListViewItem item in _purposesList.SelectedItems )
                list.Add( item.Text );

            _purposesList.DoDragDrop(  new PurposeDropArgs( list , getSeparator().Name ) , DragDropEffects.Copy | DragDropEffects.Move );
        }
        #region Event handlers
        /// <summary>
        /// Sets up the icon, list sorting and the help topic, then parses the initial rule text.
        /// </summary>
        private void PurposeRuleEditor_Load(object sender, EventArgs e)
        {
            Icon = IconFactory.Instance.GetIcon( "Purpose.ico" );
            new ListViewSorter( _purposesList );

            // The help file is looked for in the application's startup folder.
            hlp.HelpNamespace = Path.Combine( Application.StartupPath , "OCMS_Online_Help.chm" );

            hlp.SetHelpNavigator( this , System.Windows.Forms.HelpNavigator.Topic );
            hlp.SetHelpKeyword( this , "Workflow_editor/Purpose_Rule_Editor.htm" );
           
            // buildRule already calls displayData, so the views are rebuilt twice on load.
            buildRule( _ruleText );
            displayData();
        }

        /// <summary>
        /// Parses the text box and rebuilds the tree.
        /// </summary>
        private void _buildToTreeButton_Click(object sender, EventArgs e)
        {
            buildRule( _ruleTextBox.Text );
        }

        /// <summary>
        /// Overwrites the text box with the rule's current text, or clears it when there is no
        /// rule.
        /// </summary>
        private void _getFromTreeButton_Click(object sender, EventArgs e)
        {
            if ( _purposeRule != null )
            {
                _ruleTextBox.Text = _purposeRule.ToRuleText();
            }
            else
            {
                _ruleTextBox.Text = string.Empty;
            }
        }

        private void _ruleTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if ( ! ( e.Node is RuleItemTreeNode ) ) return;

            RuleItemTreeNode node = (RuleItemTreeNode)e.Node;
        }

        /// <summary>
        /// Selects the node under the pointer for any button, so a right-click makes the menu act
        /// on that node; clicking empty space clears the selection.
        /// </summary>
        private void _ruleTree_MouseDown(object sender, MouseEventArgs e)
        {
            _ruleTree.SelectedNode = _ruleTree.GetNodeAt( e.X , e.Y );
        }

        /// <summary>
        /// Returns when the clicked item is already checked, so choosing the current operator
        /// changes nothing.
        /// </summary>
        private void orSeparatorMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem sender_item = sender as ToolStripMenuItem;

            if ( sender_item != null && sender_item.Checked ) return;

            IRuleItemSeparator  item = 
                (IRuleItemSeparator)
                ((RuleItemTreeNode) _ruleTree.SelectedNode).Item;

            item.Name = "OR";
            item.Value = "OR";
        }

        private void andSeparatorMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem sender_item = sender as ToolStripMenuItem;

            if ( sender_item != null && sender_item.Checked ) return;

            IRuleItemSeparator  item = 
                (IRuleItemSeparator)
                ((RuleItemTreeNode) _ruleTree.SelectedNode).Item;

            item.Name = "AND";
            item.Value = "AND";
        }

        /// <summary>
        /// Flips the negation of the selected separator.
        /// </summary>
        private void negateMenuItem_Click(object sender, EventArgs e)
        {
            IRuleItemSeparator item = 
                (IRuleItemSeparator)
                ((RuleItemTreeNode) _ruleTree.SelectedNode).Item;

            item.Negate = ! item.Negate;
        }

        /// <summary>
        /// Applies the checkbox to the existing rule; buildRule applies it again to each newly
        /// parsed rule.
        /// </summary>
        private void _displaySubExpressionInTreeCheck_CheckedChanged(object sender, EventArgs e)
        {
            if ( _purposeRule == null || _purposeRule.RootItem == null ) return;

            setDisplaySubExpression( _purposeRule.RootItem , _displaySubExpressionInTreeCheck.Checked );
        }

        /// <summary>
        /// Ignores the command unless a rule node is selected.
        /// </summary>
        private void changePurposeMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode node  = _ruleTree.SelectedNode;
            if ( node == null || ! (node is RuleItemTreeNode ) ) return;

            showPurposeComboAtNode( (RuleItemTreeNode)node );
        }

        /// <summary>
        /// Losing focus hides the combo without applying a choice.
        /// </summary>
        private void PurposesCombo_Leave(object sender, EventArgs e)
        {
            if ( _disableEvents ) return;
            hidePurposesCombo();   
        }

        /// <summary>
        /// Ignores the command unless a rule node is selected.
        /// </summary>
        private void addPurposeMenuItem_Click(object sender, EventArgs e)
        {
            RuleItemTreeNode node  = getSelectedNode();
            if ( node == null  ) return;

            showAddPurposeComboBelowNode( node );
        }
        private void AddPurposeCombo_Leave(object sender, EventArgs e)
        {
            if ( _disableEvents ) return;
            hideAddPurposesCombo();   
        }

        private void removePurposeMenuItem_Click(object sender, EventArgs e)
        {
            removeSelectedItem();
        }

        /// <summary>
        /// Rebuilds the shared menu on every opening from the template that fits the node; states
        /// are set on the template items first, then copied, so the order matters. With no selected
        /// rule node the menu is left empty.
        /// </summary>
        private void sharedContextMenu_Popup(object sender, EventArgs e)
        {
            RuleItemTreeNode node = getSelectedNode();

            sharedContextMenu.Items.Clear();

            if ( node == null  ) return;

            if ( node.Item is IRuleItemSeparator )
            {
                setSeparatorNodeContextMenuEnabledState();
                AddCloneReference( sharedContextMenu ,  _separatorContextMenu );
            }
            else
            {
                setRuleNodeContextItemsEnabledState();
                AddCloneReference( sharedContextMenu ,  _ruleNodeContextMenu );
            }
        }

        /// <summary>
        /// Copies cloneable items and puts a new separator in place of any other item.
        /// </summary>
        private void AddCloneReference(ContextMenuStrip contextmenuToadd , ContextMenuStrip contextmenuList)
        {
            foreach (ToolStripItem item in contextmenuList.Items)
            {
                if (item is CloneableToolStripMenuItem)
                {
                    contextmenuToadd.Items.Add(((CloneableToolStripMenuItem)item).CloneMenuStrip());
                }
                else
                {
                    contextmenuToadd.Items.Add(new ToolStripSeparator());
                }
            }
        }

        /// <summary>
        /// Applies the chosen purpose, then hides the combo with the flag raised so the Leave
        /// caused by removing it does nothing.
        /// </summary>
        private void PurposesCombo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if ( _disableEvents ) return;

            setPurposeOnSelectedNode( _purposesCombo.Text );

            _disableEvents = true;
            hidePurposesCombo();   
            _disableEvents = false;
        }

        /// <summary>
        /// Escape closes the combo without changing the item.
        /// </summary>
        private void PurposesCombo_KeyUp(object sender, KeyEventArgs e)
        {
            if ( e.KeyCode == Keys.Escape)
            {
                _disableEvents = true;
                hidePurposesCombo();   
                _disableEvents = false;
            }
        }
        /// <summary>
        /// Adds the chosen purpose as a new child, then hides the combo the same way as the change
        /// combo.
        /// </summary>
        private void AddPurposeCombo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if ( _disableEvents ) return;

            addPurposeToSelectedItem( _addPurposeCombo.Text );

            _disableEvents = true;
            hideAddPurposesCombo();   
            _disableEvents = false;
        }

        /// <summary>
        /// Escape closes the add combo without adding anything.
        /// </summary>
        private void AddPurposeCombo_KeyUp(object sender, KeyEventArgs e)
        {
            if ( e.KeyCode == Keys.Escape)
            {
                _disableEvents = true;
                hideAddPurposesCombo();   
                _disableEvents = false;
            }
        }

        /// <summary>
        /// Moving the mouse with the left button held starts a drag of the selected purposes.
        /// </summary>
        private void _purposesList_MouseMove(object sender, MouseEventArgs e)
        {
            if ( e.Button == MouseButtons.Left )
            {
                beginDragPurposeList( e );
            }
        }

        /// <summary>
        /// The node under the pointer decides the allowed effects; over empty space or other nodes
        /// the effects are left as they are.
        /// </summary>
        private void _ruleTree_DragOver(object sender, DragEventArgs e)
        {
            TreeNode node = _ruleTree.GetNodeAt( _ruleTree.PointToClient( new Point( e.X , e.Y ) ));

            if ( ! ( node is IDropTarget )) return;

            ((IDropTarget)node).SetDropEffects( e );
        }

        /// <summary>
        /// The target node turns the dropped data into a command; a null command means the drop
        /// does nothing.
        /// </summary>
        private void _ruleTree_DragDrop(object sender, DragEventArgs e)
        {
            TreeNode node = _ruleTree.GetNodeAt( _ruleTree.PointToClient( new Point( e.X , e.Y ) ));

            if ( ! ( node is IDropTarget )) return;

            IDropTarget target =(IDropTarget)node;

            ICommand command = target.GetDropDataCommand( e.Data , e );

            if ( command != null ) command.Execute();
        }
       
        /// <summary>
        /// Pressing delete key will remove the rule item.
        /// </summary>
        private void _ruleTree_KeyUp(object sender, KeyEventArgs e)
        {
            // Removes the selected item under the same root rule as the menu command.
            if ( e.KeyCode == Keys.Delete )
            {
                removeSelectedItem();
            }
        }

        /// <summary>
        /// Enter in the text box parses it, like the Build button.
        /// </summary>
        private void _ruleTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if ( e.KeyCode == Keys.Return )
            {
                buildRule( _ruleTextBox.Text );
            }
        }

        #region Code Functions

        /// <summary>
        /// Only an OK close is checked: the text box is parsed once to test it, then rebuilt
        /// through buildRule, which shows the error message on failure; an invalid rule cancels the
        /// close so the dialog stays open.
        /// </summary>
        private void PurposeRuleEditor_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
             if (DialogResult != DialogResult.OK) return;

            // Allow error check
            PurposeRule checkedRule;
            bool valid = PurposeRuleParser.Instance.TryParse( _ruleTextBox.Text , out checkedRule );
            buildRule(_ruleTextBox.Text);
            if ( ! valid ) e.Cancel = true;
        }
        #endregion
        #endregion
    }
}

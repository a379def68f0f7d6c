namespace Zenleza.OC.Design.Common.Controls.ResourceSelector
{
    partial class ResourceSelector
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.ComponentModel.BackgroundWorker _backgroundWorker;
        private System.Windows.Forms.OpenFileDialog _dlgOpenFile;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label divider;
        private System.Windows.Forms.GroupBox _grpResourceInformation;
        private System.Windows.Forms.ListView _resourceList;
        private System.Windows.Forms.Button _selectButton;
        private System.Windows.Forms.Button _btnOpenFromFile;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.TextBox _searchBox;
        private System.Windows.Forms.Label _lblSearchBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label usernameLabel;
        private System.Windows.Forms.ComboBox _serverBox;
        private System.Windows.Forms.TextBox _passwordBox;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.TextBox _usernameBox;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Button _searchButton;
        private WorkAnimation _workAnimation;
        private System.Windows.Forms.ImageList arrowList;
        private System.Windows.Forms.CheckBox use5xSecurity;
        private System.Windows.Forms.CheckBox useCurrentUser;
        private System.Windows.Forms.TextBox _domainBox;
        private System.Windows.Forms.Label domainLabel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResourceSelector));
            this._backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this._dlgOpenFile = new System.Windows.Forms.OpenFileDialog();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this._grpResourceInformation = new System.Windows.Forms.GroupBox();
            this._domainBox = new System.Windows.Forms.TextBox();
            this.domainLabel = new System.Windows.Forms.Label();
            this.useCurrentUser = new System.Windows.Forms.CheckBox();
            this.use5xSecurity = new System.Windows.Forms.CheckBox();
            this._workAnimation = new WorkAnimation();
            this._searchButton = new System.Windows.Forms.Button();
            this._passwordBox = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this._usernameBox = new System.Windows.Forms.TextBox();
            this.usernameLabel = new System.Windows.Forms.Label();
            this._serverBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this._searchBox = new System.Windows.Forms.TextBox();
            this._lblSearchBox = new System.Windows.Forms.Label();
            this._resourceList = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.arrowList = new System.Windows.Forms.ImageList(this.components);
            this.divider = new System.Windows.Forms.Label();
            this._selectButton = new System.Windows.Forms.Button();
            this._btnOpenFromFile = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this._grpResourceInformation.SuspendLayout();
            this.SuspendLayout();
            // 
            // _backgroundWorker
            // 
            this._backgroundWorker.WorkerSupportsCancellation = true;
            this._backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this._backgroundWorker_DoWork);
            this._backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this._backgroundWorker_RunWorkerCompleted);
            // 
            // _dlgOpenFile
            // 
            this._dlgOpenFile.Multiselect = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(4, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this._grpResourceInformation);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this._resourceList);
            this.splitContainer1.Size = new System.Drawing.Size(829, 397);
            this.splitContainer1.SplitterDistance = 271;
            this.splitContainer1.TabIndex = 0;
            // 
            // _grpResourceInformation
            // 
            this._grpResourceInformation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._grpResourceInformation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._grpResourceInformation.Controls.Add(this._domainBox);
            this._grpResourceInformation.Controls.Add(this.domainLabel);
            this._grpResourceInformation.Controls.Add(this.useCurrentUser);
            this._grpResourceInformation.Controls.Add(this.use5xSecurity);
            this._grpResourceInformation.Controls.Add(this._workAnimation);
            this._grpResourceInformation.Controls.Add(this._searchButton);
            this._grpResourceInformation.Controls.Add(this._passwordBox);
            this._grpResourceInformation.Controls.Add(this.passwordLabel);
            this._grpResourceInformation.Controls.Add(this._usernameBox);
            this._grpResourceInformation.Controls.Add(this.usernameLabel);
            this._grpResourceInformation.Controls.Add(this._serverBox);
            this._grpResourceInformation.Controls.Add(this.label2);
            this._grpResourceInformation.Controls.Add(this._searchBox);
            this._grpResourceInformation.Controls.Add(this._lblSearchBox);
            this._grpResourceInformation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._grpResourceInformation.Location = new System.Drawing.Point(6, 8);
            this._grpResourceInformation.Name = "_grpResourceInformation";
            this._grpResourceInformation.Size = new System.Drawing.Size(259, 318);
            this._grpResourceInformation.TabIndex = 0;
            this._grpResourceInformation.TabStop = false;
            this._grpResourceInformation.Text = "Resource Information:";
            // 
            // _domainBox
            // 
            this._domainBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._domainBox.Enabled = false;
            this._domainBox.Location = new System.Drawing.Point(11, 259);
            this._domainBox.Name = "_domainBox";
            this._domainBox.Size = new System.Drawing.Size(241, 20);
            this._domainBox.TabIndex = 6;
            // 
            // domainLabel
            // 
            this.domainLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.domainLabel.AutoSize = true;
            this.domainLabel.Enabled = false;
            this.domainLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.domainLabel.Location = new System.Drawing.Point(8, 241);
            this.domainLabel.Name = "domainLabel";
            this.domainLabel.Size = new System.Drawing.Size(46, 13);
            this.domainLabel.TabIndex = 11;
            this.domainLabel.Text = "Domain:";
            // 
            // useCurrentUser
            // 
            this.useCurrentUser.AutoSize = true;
            this.useCurrentUser.Checked = true;
            this.useCurrentUser.CheckState = System.Windows.Forms.CheckState.Checked;
            this.useCurrentUser.Location = new System.Drawing.Point(11, 112);
            this.useCurrentUser.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.useCurrentUser.Name = "useCurrentUser";
            this.useCurrentUser.Size = new System.Drawing.Size(154, 17);
            this.useCurrentUser.TabIndex = 2;
            this.useCurrentUser.Text = "Use Current Windows User";
            this.useCurrentUser.UseVisualStyleBackColor = true;
            this.useCurrentUser.CheckedChanged += new System.EventHandler(this.useCurrentUser_CheckStateChanged_1);
            // 
            // use5xSecurity
            // 
            this.use5xSecurity.AutoSize = true;
            this.use5xSecurity.Location = new System.Drawing.Point(11, 132);
            this.use5xSecurity.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.use5xSecurity.Name = "use5xSecurity";
            this.use5xSecurity.Size = new System.Drawing.Size(141, 17);
            this.use5xSecurity.TabIndex = 3;
            this.use5xSecurity.Text = "Use Legacy 5.x Security";
            this.use5xSecurity.UseVisualStyleBackColor = true;
            this.use5xSecurity.CheckedChanged += new System.EventHandler(this.use5xSecurity_CheckStateChanged);
            // 
            // _workAnimation
            // 
            this._workAnimation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._workAnimation.BorderColor = System.Drawing.SystemColors.ActiveCaption;
            this._workAnimation.DisplayText = null;
            this._workAnimation.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this._workAnimation.IsTextDisplay = false;
            this._workAnimation.Location = new System.Drawing.Point(142, 284);
            this._workAnimation.Name = "_workAnimation";
            this._workAnimation.Size = new System.Drawing.Size(32, 23);
            this._workAnimation.TabIndex = 9;
            this._workAnimation.TabStop = false;
            this._workAnimation.Text = "workAnimation1";
            this._workAnimation.Visible = false;
            // 
            // _searchButton
            // 
            this._searchButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._searchButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._searchButton.Location = new System.Drawing.Point(176, 284);
            this._searchButton.Name = "_searchButton";
            this._searchButton.Size = new System.Drawing.Size(75, 23);
            this._searchButton.TabIndex = 7;
            this._searchButton.Text = "Find";
            this._searchButton.UseVisualStyleBackColor = true;
            this._searchButton.Click += new System.EventHandler(this._findButton_Click);
            // 
            // _passwordBox
            // 
            this._passwordBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._passwordBox.Enabled = false;
            this._passwordBox.Location = new System.Drawing.Point(11, 216);
            this._passwordBox.Name = "_passwordBox";
            this._passwordBox.Size = new System.Drawing.Size(241, 20);
            this._passwordBox.TabIndex = 5;
            this._passwordBox.UseSystemPasswordChar = true;
            // 
            // passwordLabel
            // 
            this.passwordLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Enabled = false;
            this.passwordLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.passwordLabel.Location = new System.Drawing.Point(8, 197);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(56, 13);
            this.passwordLabel.TabIndex = 6;
            this.passwordLabel.Text = "Password:";
            // 
            // _usernameBox
            // 
            this._usernameBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._usernameBox.Enabled = false;
            this._usernameBox.Location = new System.Drawing.Point(11, 171);
            this._usernameBox.Name = "_usernameBox";
            this._usernameBox.Size = new System.Drawing.Size(241, 20);
            this._usernameBox.TabIndex = 4;
            // 
            // usernameLabel
            // 
            this.usernameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.usernameLabel.AutoSize = true;
            this.usernameLabel.Enabled = false;
            this.usernameLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.usernameLabel.Location = new System.Drawing.Point(8, 154);
            this.usernameLabel.Name = "usernameLabel";
            this.usernameLabel.Size = new System.Drawing.Size(58, 13);
            this.usernameLabel.TabIndex = 4;
            this.usernameLabel.Text = "Username:";
            // 
            // _serverBox
            // 
            this._serverBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._serverBox.FormattingEnabled = true;
            this._serverBox.Location = new System.Drawing.Point(11, 88);
            this._serverBox.Name = "_serverBox";
            this._serverBox.Size = new System.Drawing.Size(241, 21);
            this._serverBox.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label2.Location = new System.Drawing.Point(8, 69);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Server:";
            // 
            // _searchBox
            // 
            this._searchBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._searchBox.Location = new System.Drawing.Point(11, 43);
            this._searchBox.Name = "_searchBox";
            this._searchBox.Size = new System.Drawing.Size(241, 20);
            this._searchBox.TabIndex = 0;
            // 
            // _lblSearchBox
            // 
            this._lblSearchBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._lblSearchBox.AutoSize = true;
            this._lblSearchBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._lblSearchBox.Location = new System.Drawing.Point(8, 24);
            this._lblSearchBox.Name = "_lblSearchBox";
            this._lblSearchBox.Size = new System.Drawing.Size(157, 13);
            this._lblSearchBox.TabIndex = 0;
            this._lblSearchBox.Text = "All or part of the resource name:";
            // 
            // _resourceList
            // 
            this._resourceList.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this._resourceList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this._resourceList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._resourceList.FullRowSelect = true;
            this._resourceList.HideSelection = false;
            this._resourceList.Location = new System.Drawing.Point(0, 0);
            this._resourceList.Name = "_resourceList";
            this._resourceList.ShowItemToolTips = true;
            this._resourceList.Size = new System.Drawing.Size(554, 397);
            this._resourceList.SmallImageList = this.arrowList;
            this._resourceList.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this._resourceList.TabIndex = 0;
            this._resourceList.UseCompatibleStateImageBehavior = false;
            this._resourceList.View = System.Windows.Forms.View.Details;
            this._resourceList.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this._resourceList_ColumnClick);
            this._resourceList.Enter += new System.EventHandler(this._resourceList_Enter);
            this._resourceList.Leave += new System.EventHandler(this._resourceList_Leave);
            this._resourceList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._resourceList_MouseDoubleClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "ID";
            this.columnHeader1.Width = 270;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Text";
            this.columnHeader2.Width = 145;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Description";
            this.columnHeader3.Width = 127;
            // 
            // arrowList
            // 
            this.arrowList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("arrowList.ImageStream")));
            this.arrowList.TransparentColor = System.Drawing.Color.Transparent;
            this.arrowList.Images.SetKeyName(0, "ArrowNone.png");
            this.arrowList.Images.SetKeyName(1, "arrowUp.png");
            this.arrowList.Images.SetKeyName(2, "ArrowDown.png");
            // 
            // divider
            // 
            this.divider.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.divider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.divider.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.divider.Location = new System.Drawing.Point(4, 406);
            this.divider.Name = "divider";
            this.divider.Size = new System.Drawing.Size(829, 3);
            this.divider.TabIndex = 1;
            // 
            // _selectButton
            // 
            this._selectButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._selectButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._selectButton.Location = new System.Drawing.Point(399, 416);
            this._selectButton.Name = "_selectButton";
            this._selectButton.Size = new System.Drawing.Size(212, 23);
            this._selectButton.TabIndex = 2;
            this._selectButton.Text = "Select";
            this._selectButton.UseVisualStyleBackColor = true;
            this._selectButton.Click += new System.EventHandler(this._selectButton_Click);
            // 
            // _btnOpenFromFile
            // 
            this._btnOpenFromFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnOpenFromFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._btnOpenFromFile.Location = new System.Drawing.Point(181, 416);
            this._btnOpenFromFile.Name = "_btnOpenFromFile";
            this._btnOpenFromFile.Size = new System.Drawing.Size(212, 23);
            this._btnOpenFromFile.TabIndex = 1;
            this._btnOpenFromFile.TabStop = false;
            this._btnOpenFromFile.Text = "Open from file...";
            this._btnOpenFromFile.UseVisualStyleBackColor = true;
            this._btnOpenFromFile.Click += new System.EventHandler(this._btnOpenFromFile_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._cancelButton.Location = new System.Drawing.Point(617, 416);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(216, 23);
            this._cancelButton.TabIndex = 3;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
            // 
            // ResourceSelector
            // 
            this.AcceptButton = this._searchButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(837, 451);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._btnOpenFromFile);
            this.Controls.Add(this._selectButton);
            this.Controls.Add(this.divider);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(398, 346);
            this.Name = "ResourceSelector";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "ResourceSelector";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this._grpResourceInformation.ResumeLayout(false);
            this._grpResourceInformation.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

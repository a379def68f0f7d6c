namespace Zenleza.OC.Design.Common.Controls
{
    partial class NotesEditorControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.textDisplaywebBrowser = new System.Windows.Forms.WebBrowser();
            this.editIconBox = new System.Windows.Forms.PictureBox();
            this.toolTips = new System.Windows.Forms.ToolTip(this.components);
            this.viewIconBox = new System.Windows.Forms.PictureBox();
            this.notesTextBox = new System.Windows.Forms.TextBox();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.instructionsBox = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.editIconBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewIconBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // textDisplaywebBrowser
            // 
            this.textDisplaywebBrowser.AllowNavigation = false;
            this.textDisplaywebBrowser.AllowWebBrowserDrop = false;
            this.textDisplaywebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textDisplaywebBrowser.IsWebBrowserContextMenuEnabled = false;
            this.textDisplaywebBrowser.Location = new System.Drawing.Point(0, 0);
            this.textDisplaywebBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.textDisplaywebBrowser.Name = "textDisplaywebBrowser";
            this.textDisplaywebBrowser.Size = new System.Drawing.Size(1150, 737);
            this.textDisplaywebBrowser.TabIndex = 0;
            this.textDisplaywebBrowser.WebBrowserShortcutsEnabled = false;
            // 
            // editIconBox
            // 
            this.editIconBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.editIconBox.BackColor = System.Drawing.Color.Transparent;
            this.editIconBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.editIconBox.Image = global::Zenleza.OC.Design.Common.Properties.Resources.EditNoteTrans;
            this.editIconBox.Location = new System.Drawing.Point(1026, 632);
            this.editIconBox.Name = "editIconBox";
            this.editIconBox.Size = new System.Drawing.Size(62, 62);
            this.editIconBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.editIconBox.TabIndex = 1;
            this.editIconBox.TabStop = false;
            this.toolTips.SetToolTip(this.editIconBox, "Edit Designer Notes");
            this.editIconBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.editIconBox_MouseClick);
            this.editIconBox.MouseEnter += new System.EventHandler(this.editIconBox_MouseEnter);
            this.editIconBox.MouseLeave += new System.EventHandler(this.editIconBox_MouseLeave);
            // 
            // viewIconBox
            // 
            this.viewIconBox.Dock = System.Windows.Forms.DockStyle.Right;
            this.viewIconBox.Image = global::Zenleza.OC.Design.Common.Properties.Resources.EditNoteTrans;
            this.viewIconBox.Location = new System.Drawing.Point(1014, 0);
            this.viewIconBox.Name = "viewIconBox";
            this.viewIconBox.Size = new System.Drawing.Size(136, 179);
            this.viewIconBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.viewIconBox.TabIndex = 0;
            this.viewIconBox.TabStop = false;
            this.toolTips.SetToolTip(this.viewIconBox, "View Design Notes");
            this.viewIconBox.Click += new System.EventHandler(this.viewNotesIconBox_Click);
            this.viewIconBox.MouseEnter += new System.EventHandler(this.viewNotesIconBox_MouseEnter);
            this.viewIconBox.MouseLeave += new System.EventHandler(this.viewNotesIconBox_MouseLeave);
            // 
            // notesTextBox
            // 
            this.notesTextBox.AcceptsReturn = true;
            this.notesTextBox.AcceptsTab = true;
            this.notesTextBox.AllowDrop = true;
            this.notesTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.notesTextBox.HideSelection = false;
            this.notesTextBox.Location = new System.Drawing.Point(0, 0);
            this.notesTextBox.Multiline = true;
            this.notesTextBox.Name = "notesTextBox";
            this.notesTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.notesTextBox.Size = new System.Drawing.Size(1150, 554);
            this.notesTextBox.TabIndex = 2;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.notesTextBox);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.instructionsBox);
            this.splitContainer.Panel2.Controls.Add(this.viewIconBox);
            this.splitContainer.Size = new System.Drawing.Size(1150, 737);
            this.splitContainer.SplitterDistance = 554;
            this.splitContainer.TabIndex = 3;
            // 
            // instructionsBox
            // 
            this.instructionsBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.instructionsBox.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.instructionsBox.Location = new System.Drawing.Point(0, 0);
            this.instructionsBox.Multiline = true;
            this.instructionsBox.Name = "instructionsBox";
            this.instructionsBox.ReadOnly = true;
            this.instructionsBox.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.instructionsBox.Size = new System.Drawing.Size(1014, 179);
            this.instructionsBox.TabIndex = 1;
            // 
            // NotesEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.editIconBox);
            this.Controls.Add(this.textDisplaywebBrowser);
            this.Name = "NotesEditorControl";
            this.Size = new System.Drawing.Size(1150, 737);
            ((System.ComponentModel.ISupportInitialize)(this.editIconBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewIconBox)).EndInit();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.WebBrowser textDisplaywebBrowser;
        private System.Windows.Forms.PictureBox editIconBox;
        private System.Windows.Forms.ToolTip toolTips;
        private System.Windows.Forms.TextBox notesTextBox;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.TextBox instructionsBox;
        private System.Windows.Forms.PictureBox viewIconBox;
    }
}

namespace Zenleza.OC.OCMS.ProjectBuilder.Controls
{
    partial class ExportReadyDialogFrm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelExplaination = new System.Windows.Forms.Label();
            this.linkLabelLocation = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(167, 74);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(2);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(64, 24);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // labelExplaination
            // 
            this.labelExplaination.AutoSize = true;
            this.labelExplaination.Location = new System.Drawing.Point(11, 18);
            this.labelExplaination.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelExplaination.Name = "labelExplaination";
            this.labelExplaination.Size = new System.Drawing.Size(355, 13);
            this.labelExplaination.TabIndex = 4;
            this.labelExplaination.Text = "The export to Microsoft Excel is done. Click the link below to open the file:";
            // 
            // linkLabelLocation
            // 
            this.linkLabelLocation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.linkLabelLocation.AutoSize = true;
            this.linkLabelLocation.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.linkLabelLocation.Location = new System.Drawing.Point(11, 42);
            this.linkLabelLocation.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.linkLabelLocation.Name = "linkLabelLocation";
            this.linkLabelLocation.Size = new System.Drawing.Size(55, 13);
            this.linkLabelLocation.TabIndex = 5;
            this.linkLabelLocation.TabStop = true;
            this.linkLabelLocation.Text = "linkLabel1";
            this.linkLabelLocation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.linkLabelLocation.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelLocation_LinkClicked);
            // 
            // ExportReadyDialogFrm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(398, 109);
            this.Controls.Add(this.linkLabelLocation);
            this.Controls.Add(this.labelExplaination);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportReadyDialogFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export is completed.";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label labelExplaination;
        private System.Windows.Forms.LinkLabel linkLabelLocation;
    }
}

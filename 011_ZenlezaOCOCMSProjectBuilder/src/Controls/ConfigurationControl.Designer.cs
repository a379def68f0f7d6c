namespace Zenleza.OC.OCMS.ProjectBuilder.Controls
{
    using System.ComponentModel;

    /// <summary>
    /// The summary of ConfigurationControl form.
    /// </summary>
    partial class ConfigurationControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Releases the unmanaged resources used by the control and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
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
            this._defaultsGroup = new System.Windows.Forms.GroupBox();
            this._txtTemplateLocation = new System.Windows.Forms.TextBox();
            this._btnTemplateLocation = new System.Windows.Forms.Button();
            this._openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this._defaultsGroup.SuspendLayout();
            this.SuspendLayout();
            //
            // _defaultsGroup
            //
            this._defaultsGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._defaultsGroup.Controls.Add(this._txtTemplateLocation);
            this._defaultsGroup.Controls.Add(this._btnTemplateLocation);
            this._defaultsGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._defaultsGroup.ForeColor = System.Drawing.SystemColors.ControlText;
            this._defaultsGroup.Location = new System.Drawing.Point(9, 13);
            this._defaultsGroup.Name = "_defaultsGroup";
            this._defaultsGroup.Size = new System.Drawing.Size(456, 64);
            this._defaultsGroup.TabIndex = 3;
            this._defaultsGroup.TabStop = false;
            this._defaultsGroup.Text = "Defaults";
            //
            // _txtTemplateLocation
            //
            this._txtTemplateLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._txtTemplateLocation.Location = new System.Drawing.Point(156, 26);
            this._txtTemplateLocation.Name = "_txtTemplateLocation";
            this._txtTemplateLocation.Size = new System.Drawing.Size(288, 20);
            this._txtTemplateLocation.TabIndex = 6;
            //
            // _btnTemplateLocation
            //
            this._btnTemplateLocation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._btnTemplateLocation.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._btnTemplateLocation.Location = new System.Drawing.Point(8, 24);
            this._btnTemplateLocation.Name = "_btnTemplateLocation";
            this._btnTemplateLocation.Size = new System.Drawing.Size(136, 23);
            this._btnTemplateLocation.TabIndex = 5;
            this._btnTemplateLocation.Text = "Xslt File location:";
            this._btnTemplateLocation.Click += new System.EventHandler(this._btnTemplateLocation_Click);
            //
            // _openFileDialog1
            //
            this._openFileDialog1.FileName = "_openFileDialog1";
            //
            // ConfigurationControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._defaultsGroup);
            this.Name = "ConfigurationControl";
            this.Size = new System.Drawing.Size(472, 368);
            this._defaultsGroup.ResumeLayout(false);
            this._defaultsGroup.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox _defaultsGroup;
        private System.Windows.Forms.TextBox _txtTemplateLocation;
        private System.Windows.Forms.Button _btnTemplateLocation;
        private System.Windows.Forms.OpenFileDialog _openFileDialog1;
    }
}

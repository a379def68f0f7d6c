/*
 * Shows an XmlEditorControl in a dialog window with OK and Cancel buttons. The properties and
 * schema-loading methods pass straight through to the embedded control, so the form keeps no XML
 * state of its own. OK is enabled only while the control's xmlIsValid returns true. That check
 * runs once on Load and again each time the control raises XmlValidityChanged. Either button sets
 * DialogResult before closing, so the caller can read the outcome.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Resources;
using System.ComponentModel;
using System.Drawing;

namespace Zenleza.OC.Design.Common.Controls
{	
	public class XmlEditorForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button _btnCancel;
		private System.Windows.Forms.Button _btnOk;

		private System.ComponentModel.Container components;
		private XmlEditorControl xmlEditorControl;
		/// <summary>
		/// Its configured level decides whether the validity handler writes its verbose trace line.
		/// </summary>
		private static TraceSwitch _switch = new TraceSwitch("XmlEditorForm", "");

		public XmlEditorForm()
		{
			InitializeComponent();
		}

		
		/// <summary>
		/// Reads and writes go directly to the editor control, which starts with "" from
		/// InitializeComponent.
		/// </summary>
		public string XML
		{
			get { return xmlEditorControl.XML; }
			set { xmlEditorControl.XML = value; }
		}

		public XmlSchemaValidator Validator
		{
			get { return xmlEditorControl.Validator; }
			set { xmlEditorControl.Validator = value; }
		}
		    
		public string EditorGroupControlText
		{
			get { return xmlEditorControl.EditorGroupControlText; }
			set { xmlEditorControl.EditorGroupControlText = value; }
		}


		public string ValidateButtonText
		{
			get { return xmlEditorControl.ValidateButtonText; }
			set { xmlEditorControl.ValidateButtonText = value; }
		}

		public string ErrorsGroupControlText
		{
			get { return xmlEditorControl.ErrorsGroupControlText; }
			set { xmlEditorControl.ErrorsGroupControlText = value; }
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void _btnCancel_Click(object sender, System.EventArgs e)
		{
			// Escape also ends up here because the form's CancelButton is this button, which has
			// CausesValidation off.
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void _btnOk_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();		
		}

		/// <summary>
		/// Nothing here updates the OK button. A change in validity reaches the button only if the
		/// control raises XmlValidityChanged.
		/// </summary>
		public void LoadSchemasFromLocation(string schemaLocation, string targetNamespace)
		{
			xmlEditorControl.LoadSchemasFromLocation(schemaLocation, targetNamespace);	
		}

		public void LoadSchemasFromString(string schemaXml, string targetNamespace)
		{
			xmlEditorControl.LoadSchemasFromString(schemaXml, targetNamespace);
		}

		private void XmlEditorControl_XmlValidityChanged(object sender, System.EventArgs e)
		{
			bool isValid = xmlEditorControl.xmlIsValid();
			// The message is written only when the switch is at Verbose level.
			Trace.WriteLine(_switch.TraceVerbose,
				string.Format("setting _btnOk.Enabled to {0}", isValid));	
			
			_btnOk.Enabled =  isValid;
		}

		private void XmlEditorForm_Load(object sender, System.EventArgs e)
		{			
			// Sets the starting state from the XML and schemas assigned before showing, replacing
			// the Enabled value loaded from resources.
			_btnOk.Enabled = xmlEditorControl.xmlIsValid();		
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(XmlEditorForm));
			this._btnOk = new System.Windows.Forms.Button();
			this._btnCancel = new System.Windows.Forms.Button();
			this.xmlEditorControl = new Zenleza.OC.Design.Common.Controls.XmlEditorControl();
			this.SuspendLayout();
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
			this._btnOk.Click += new System.EventHandler(this._btnOk_Click);
			// 
			// _btnCancel
			// 
			this._btnCancel.AccessibleDescription = resources.GetString("_btnCancel.AccessibleDescription");
			this._btnCancel.AccessibleName = resources.GetString("_btnCancel.AccessibleName");
			this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_btnCancel.Anchor")));
			this._btnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_btnCancel.BackgroundImage")));
			this._btnCancel.CausesValidation = false;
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
			this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
			// 
			// xmlEditorControl
			// 
			this.xmlEditorControl.AccessibleDescription = resources.GetString("xmlEditorControl.AccessibleDescription");
			this.xmlEditorControl.AccessibleName = resources.GetString("xmlEditorControl.AccessibleName");
			this.xmlEditorControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("xmlEditorControl.Anchor")));
			this.xmlEditorControl.AutoScroll = ((bool)(resources.GetObject("xmlEditorControl.AutoScroll")));
			this.xmlEditorControl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("xmlEditorControl.AutoScrollMargin")));
			this.xmlEditorControl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("xmlEditorControl.AutoScrollMinSize")));
			this.xmlEditorControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("xmlEditorControl.BackgroundImage")));
			this.xmlEditorControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("xmlEditorControl.Dock")));
			this.xmlEditorControl.EditorGroupControlText = "Xml source";
			this.xmlEditorControl.Enabled = ((bool)(resources.GetObject("xmlEditorControl.Enabled")));
			this.xmlEditorControl.ErrorsGroupControlText = "Errors";
			this.xmlEditorControl.Font = ((System.Drawing.Font)(resources.GetObject("xmlEditorControl.Font")));
			this.xmlEditorControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("xmlEditorControl.ImeMode")));
			this.xmlEditorControl.Location = ((System.Drawing.Point)(resources.GetObject("xmlEditorControl.Location")));
			this.xmlEditorControl.Name = "xmlEditorControl";
			this.xmlEditorControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("xmlEditorControl.RightToLeft")));
			this.xmlEditorControl.Size = ((System.Drawing.Size)(resources.GetObject("xmlEditorControl.Size")));
			this.xmlEditorControl.TabIndex = ((int)(resources.GetObject("xmlEditorControl.TabIndex")));
			this.xmlEditorControl.ValidateButtonText = "Validate";
			this.xmlEditorControl.Validator = null;
			this.xmlEditorControl.Visible = ((bool)(resources.GetObject("xmlEditorControl.Visible")));
			this.xmlEditorControl.XML = "";
			this.xmlEditorControl.XmlValidityChanged += new System.EventHandler(this.XmlEditorControl_XmlValidityChanged);
			// 
			// XmlEditorForm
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
			this.Controls.Add(this.xmlEditorControl);
			this.Controls.Add(this._btnCancel);
			this.Controls.Add(this._btnOk);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "XmlEditorForm";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Load += new System.EventHandler(this.XmlEditorForm_Load);
			this.ResumeLayout(false);

		}
		#endregion
	}
}

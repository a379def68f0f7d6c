/*
 * A Windows Forms control that pairs a multiline XML text box with a validate button and a
 * read-only red error box, checking the text against an XmlSchemaValidator when one is set.
 * Validation runs when XML is assigned, after schemas load, on the button click and on the
 * control's Validating event. Each run stores its result in _isValid and shows the error text, and
 * a run that reaches the validator also raises XmlValidityChanged. xmlIsValid only reads the
 * stored result.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace Zenleza.OC.Design.Common.Controls
{
    public class XmlEditorControl : UserControl
    {
        private TextBox _xmlHolder;
        private Button _btnValidate;
        private TextBox _txtErrors;
        private GroupBox _grpErrors;
        private GroupBox group1;
        private System.ComponentModel.Container components;
        private XmlSchemaValidator _validator;
        /// <summary>
        /// Starts false, but any call to _Validate first sets it true, so with no validator it
        /// becomes true.
        /// </summary>
        private bool _isValid = false;

        public XmlEditorControl()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which sets MaxLength from resources and would
            // otherwise override this value.
            _xmlHolder.MaxLength = Int32.MaxValue;
        }

        public XmlEditorControl(XmlSchemaValidator validator)
        {
            InitializeComponent();
            // Without a validator here or through Validator, both schema-loading methods throw
            // NullReferenceException.
            _validator = validator;
            _xmlHolder.MaxLength = Int32.MaxValue;
        }

        public string XML
        {
            get
            {
                return _xmlHolder.Text;
            }
            set
            {
                _xmlHolder.Text = value;
                // Assigning XML validates at once, so the event can fire during the assignment.
                _Validate();
            }
        }

        public string EditorGroupControlText
        {
            get
            {
                return this.group1.Text;
            }
            set
            {
                this.group1.Text = value;
            }
        }

        public string ValidateButtonText
        {
            get
            {
                return _btnValidate.Text;
            }
            set
            {
                _btnValidate.Text = value;
            }
        }

        public string ErrorsGroupControlText
        {
            get
            {
                return _grpErrors.Text;
            }
            set
            {
                _grpErrors.Text = value;
            }
        }

        public XmlSchemaValidator Validator
        {
            get
            {
                return _validator;
            }
            set
            {
                _validator = value;
            }
        }

        public void LoadSchemasFromString(string schemaXml, string targetNamespace)
        {
            _validator.LoadSchemasFromString(schemaXml, targetNamespace);
            // Revalidates the current text so that the shown errors reflect the newly loaded
            // schemas.
            _Validate();
        }

        public void LoadSchemasFromLocation(string schemaLocation, string targetNamespace)
        {
            _validator.LoadSchemasFromLocation(schemaLocation, targetNamespace);
            _Validate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void _btnValidate_Click(object sender, EventArgs e)
        {
            _Validate();
        }

        /// <summary>
        /// With no validator this returns true without raising the event or clearing old error
        /// text.
        /// </summary>
        private bool _Validate()
        {
            _isValid = true;
            if (this._xmlHolder.Text != null && _validator != null)
            {
                try
                {
                    // ValidateXML returning false shows the validator's ErrorMessage, while true
                    // clears the error box.
                    _isValid = _validator.ValidateXML(_xmlHolder.Text);
                    if (_isValid == false)
                    {
                        _txtErrors.Text = _validator.ErrorMessage;
                    }
                    else
                    {
                        _txtErrors.Text = String.Empty;
                    }
                    if (XmlValidityChanged != null)
                    {
                        XmlValidityChanged(this, EventArgs.Empty);
                    }
                    return _isValid;
                }
                catch (System.Xml.XmlException xmle)
                {
                    // Malformed XML surfaces as XmlException; its message is shown and the event
                    // is still raised.
                    this._txtErrors.Text = xmle.Message;
                    _isValid = false;
                    if (XmlValidityChanged != null)
                    {
                        XmlValidityChanged(this, EventArgs.Empty);
                    }
                    return _isValid;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Returns the last stored result without revalidating, so edits typed since then are not
        /// reflected.
        /// </summary>
        public bool xmlIsValid()
        {
            return this._isValid;
        }

        /// <summary>
        /// Raised each time the xml has been validated
        /// </summary>
        public event EventHandler XmlValidityChanged;

        protected override void OnValidating(CancelEventArgs e)
        {
            // Cancelling while the XML is invalid keeps focus inside the control until it
            // validates.
            e.Cancel = !_Validate();
            base.OnValidating(e);
        }

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(XmlEditorControl));
            this._xmlHolder = new System.Windows.Forms.TextBox();
            this._txtErrors = new System.Windows.Forms.TextBox();
            this._btnValidate = new System.Windows.Forms.Button();
            this.group1 = new System.Windows.Forms.GroupBox();
            this._grpErrors = new System.Windows.Forms.GroupBox();
            this.group1.SuspendLayout();
            this._grpErrors.SuspendLayout();
            this.SuspendLayout();
            // 
            // _xmlHolder
            // 
            this._xmlHolder.AcceptsReturn = true;
            this._xmlHolder.AcceptsTab = true;
            this._xmlHolder.AccessibleDescription = resources.GetString("_xmlHolder.AccessibleDescription");
            this._xmlHolder.AccessibleName = resources.GetString("_xmlHolder.AccessibleName");
            this._xmlHolder.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_xmlHolder.Anchor")));
            this._xmlHolder.AutoSize = ((bool)(resources.GetObject("_xmlHolder.AutoSize")));
            this._xmlHolder.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_xmlHolder.BackgroundImage")));
            this._xmlHolder.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_xmlHolder.Dock")));
            this._xmlHolder.Enabled = ((bool)(resources.GetObject("_xmlHolder.Enabled")));
            this._xmlHolder.Font = ((System.Drawing.Font)(resources.GetObject("_xmlHolder.Font")));
            this._xmlHolder.HideSelection = false;
            this._xmlHolder.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_xmlHolder.ImeMode")));
            this._xmlHolder.Location = ((System.Drawing.Point)(resources.GetObject("_xmlHolder.Location")));
            this._xmlHolder.MaxLength = ((int)(resources.GetObject("_xmlHolder.MaxLength")));
            this._xmlHolder.Multiline = ((bool)(resources.GetObject("_xmlHolder.Multiline")));
            this._xmlHolder.Name = "_xmlHolder";
            this._xmlHolder.PasswordChar = ((char)(resources.GetObject("_xmlHolder.PasswordChar")));
            this._xmlHolder.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_xmlHolder.RightToLeft")));
            this._xmlHolder.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("_xmlHolder.ScrollBars")));
            this._xmlHolder.Size = ((System.Drawing.Size)(resources.GetObject("_xmlHolder.Size")));
            this._xmlHolder.TabIndex = ((int)(resources.GetObject("_xmlHolder.TabIndex")));
            this._xmlHolder.Text = resources.GetString("_xmlHolder.Text");
            this._xmlHolder.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("_xmlHolder.TextAlign")));
            this._xmlHolder.Visible = ((bool)(resources.GetObject("_xmlHolder.Visible")));
            this._xmlHolder.WordWrap = ((bool)(resources.GetObject("_xmlHolder.WordWrap")));
            // 
            // _txtErrors
            // 
            this._txtErrors.AccessibleDescription = resources.GetString("_txtErrors.AccessibleDescription");
            this._txtErrors.AccessibleName = resources.GetString("_txtErrors.AccessibleName");
            this._txtErrors.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_txtErrors.Anchor")));
            this._txtErrors.AutoSize = ((bool)(resources.GetObject("_txtErrors.AutoSize")));
            this._txtErrors.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_txtErrors.BackgroundImage")));
            this._txtErrors.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_txtErrors.Dock")));
            this._txtErrors.Enabled = ((bool)(resources.GetObject("_txtErrors.Enabled")));
            this._txtErrors.Font = ((System.Drawing.Font)(resources.GetObject("_txtErrors.Font")));
            this._txtErrors.ForeColor = System.Drawing.Color.Red;
            this._txtErrors.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_txtErrors.ImeMode")));
            this._txtErrors.Location = ((System.Drawing.Point)(resources.GetObject("_txtErrors.Location")));
            this._txtErrors.MaxLength = ((int)(resources.GetObject("_txtErrors.MaxLength")));
            this._txtErrors.Multiline = ((bool)(resources.GetObject("_txtErrors.Multiline")));
            this._txtErrors.Name = "_txtErrors";
            this._txtErrors.PasswordChar = ((char)(resources.GetObject("_txtErrors.PasswordChar")));
            this._txtErrors.ReadOnly = true;
            this._txtErrors.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_txtErrors.RightToLeft")));
            this._txtErrors.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("_txtErrors.ScrollBars")));
            this._txtErrors.Size = ((System.Drawing.Size)(resources.GetObject("_txtErrors.Size")));
            this._txtErrors.TabIndex = ((int)(resources.GetObject("_txtErrors.TabIndex")));
            this._txtErrors.Text = resources.GetString("_txtErrors.Text");
            this._txtErrors.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("_txtErrors.TextAlign")));
            this._txtErrors.Visible = ((bool)(resources.GetObject("_txtErrors.Visible")));
            this._txtErrors.WordWrap = ((bool)(resources.GetObject("_txtErrors.WordWrap")));
            // 
            // _btnValidate
            // 
            this._btnValidate.AccessibleDescription = resources.GetString("_btnValidate.AccessibleDescription");
            this._btnValidate.AccessibleName = resources.GetString("_btnValidate.AccessibleName");
            this._btnValidate.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_btnValidate.Anchor")));
            this._btnValidate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_btnValidate.BackgroundImage")));
            this._btnValidate.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_btnValidate.Dock")));
            this._btnValidate.Enabled = ((bool)(resources.GetObject("_btnValidate.Enabled")));
            this._btnValidate.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("_btnValidate.FlatStyle")));
            this._btnValidate.Font = ((System.Drawing.Font)(resources.GetObject("_btnValidate.Font")));
            this._btnValidate.Image = ((System.Drawing.Image)(resources.GetObject("_btnValidate.Image")));
            this._btnValidate.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_btnValidate.ImageAlign")));
            this._btnValidate.ImageIndex = ((int)(resources.GetObject("_btnValidate.ImageIndex")));
            this._btnValidate.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_btnValidate.ImeMode")));
            this._btnValidate.Location = ((System.Drawing.Point)(resources.GetObject("_btnValidate.Location")));
            this._btnValidate.Name = "_btnValidate";
            this._btnValidate.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_btnValidate.RightToLeft")));
            this._btnValidate.Size = ((System.Drawing.Size)(resources.GetObject("_btnValidate.Size")));
            this._btnValidate.TabIndex = ((int)(resources.GetObject("_btnValidate.TabIndex")));
            this._btnValidate.Text = resources.GetString("_btnValidate.Text");
            this._btnValidate.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_btnValidate.TextAlign")));
            this._btnValidate.Visible = ((bool)(resources.GetObject("_btnValidate.Visible")));
            this._btnValidate.Click += new System.EventHandler(this._btnValidate_Click);
            // 
            // group1
            // 
            this.group1.AccessibleDescription = resources.GetString("group1.AccessibleDescription");
            this.group1.AccessibleName = resources.GetString("group1.AccessibleName");
            this.group1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("group1.Anchor")));
            this.group1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("group1.BackgroundImage")));
            this.group1.Controls.Add(this._xmlHolder);
            this.group1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("group1.Dock")));
            this.group1.Enabled = ((bool)(resources.GetObject("group1.Enabled")));
            this.group1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.group1.Font = ((System.Drawing.Font)(resources.GetObject("group1.Font")));
            this.group1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("group1.ImeMode")));
            this.group1.Location = ((System.Drawing.Point)(resources.GetObject("group1.Location")));
            this.group1.Name = "group1";
            this.group1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("group1.RightToLeft")));
            this.group1.Size = ((System.Drawing.Size)(resources.GetObject("group1.Size")));
            this.group1.TabIndex = ((int)(resources.GetObject("group1.TabIndex")));
            this.group1.TabStop = false;
            this.group1.Text = resources.GetString("group1.Text");
            this.group1.Visible = ((bool)(resources.GetObject("group1.Visible")));
            // 
            // _grpErrors
            // 
            this._grpErrors.AccessibleDescription = resources.GetString("_grpErrors.AccessibleDescription");
            this._grpErrors.AccessibleName = resources.GetString("_grpErrors.AccessibleName");
            this._grpErrors.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_grpErrors.Anchor")));
            this._grpErrors.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_grpErrors.BackgroundImage")));
            this._grpErrors.Controls.Add(this._txtErrors);
            this._grpErrors.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_grpErrors.Dock")));
            this._grpErrors.Enabled = ((bool)(resources.GetObject("_grpErrors.Enabled")));
            this._grpErrors.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._grpErrors.Font = ((System.Drawing.Font)(resources.GetObject("_grpErrors.Font")));
            this._grpErrors.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_grpErrors.ImeMode")));
            this._grpErrors.Location = ((System.Drawing.Point)(resources.GetObject("_grpErrors.Location")));
            this._grpErrors.Name = "_grpErrors";
            this._grpErrors.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_grpErrors.RightToLeft")));
            this._grpErrors.Size = ((System.Drawing.Size)(resources.GetObject("_grpErrors.Size")));
            this._grpErrors.TabIndex = ((int)(resources.GetObject("_grpErrors.TabIndex")));
            this._grpErrors.TabStop = false;
            this._grpErrors.Text = resources.GetString("_grpErrors.Text");
            this._grpErrors.Visible = ((bool)(resources.GetObject("_grpErrors.Visible")));
            // 
            // XmlEditorControl
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this._grpErrors);
            this.Controls.Add(this.group1);
            this.Controls.Add(this._btnValidate);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "XmlEditorControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.group1.ResumeLayout(false);
            this._grpErrors.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

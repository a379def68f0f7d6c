/*
 * A modal dialog for editing formdata XML by hand against a selectable builder/validator pair. The
 * combo box holds the pairs, and the selected pair drives both "Auto fill", which replaces the
 * text with the builder's output, and validation. OK calls ValidateChildren, which raises the
 * editor's Validating event. That handler runs OnValidate, which parses the text and then applies
 * the pair's validator. Any errors are shown through the error provider and keep the dialog open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using Zenleza.DataExport;
using Zenleza.OC.Design.Interview.Business.Formdata.Builders;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using static Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities.ReceiptExportDataInformation;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Editors {
    internal class FormDataEditor : Form {

        private IContainer components;
        private Button btnRevert;
        private Button btnOk;
        private Button btnCancel;
        private ErrorProvider errorProvider1;
        private Label lblType;
        private ComboBox cmbTypes;
        private XmlEditor xmlEditor;

        /// <summary>
        /// The default pair is always added first and selected. When it is the only pair, the type
        /// selector and its label are hidden.
        /// </summary>
        public FormDataEditor(BuilderValidatorPair defaultType, params BuilderValidatorPair[] types) {
            InitializeComponent();
            cmbTypes.Items.Add(defaultType);
            foreach (var pair in types) {
                cmbTypes.Items.Add(pair);
            }
            cmbTypes.SelectedItem = defaultType;
            if (cmbTypes.Items.Count == 1) {
                cmbTypes.Visible = false;
                lblType.Visible = false;
            }
        }

        private void BtnOkClick(object sender, EventArgs e) {
            OnOkClicked();
        }

        private void BtnCancelClick(object sender, EventArgs e) {
            OnCancelClicked();
        }

        private void BtnRevertClick(object sender, EventArgs e) {
            OnAutoFillClicked();
        }

        protected virtual void OnOkClicked() {
            // If XmlEditorValidating cancels, ValidateChildren returns false and the dialog stays
            // open with the errors shown.
            if (ValidateChildren()) {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// The dialog still closes on Cancel because btnCancel's DialogResult is set to Cancel;
        /// this hook does nothing by default.
        /// </summary>
        protected virtual void OnCancelClicked() {
        }

        /// <summary>
        /// If the pair has no builder, the text is left unchanged. If the builder returns null, the
        /// text is cleared.
        /// </summary>
        protected virtual void OnAutoFillClicked() {
            var builder = GetBuilderValidator().CreateBuilder();
            if (builder != null) {
                var definition = builder.Build();
                Formdata = definition == null ? string.Empty : definition.Data;
            }
        }

        public BuilderValidatorPair GetBuilderValidator() {
            return (BuilderValidatorPair)cmbTypes.SelectedItem;
        }

        public void SetBuilderValidatorOnType(ReceiptExportType type) {
            // Single throws if no pair, or more than one pair, has this type. Pairs made with the
            // two-argument constructor keep the default enum value.
            cmbTypes.SelectedItem = cmbTypes.Items.Cast<BuilderValidatorPair>().Where(bv => bv.Type == type).Single();
        }

        private void XmlEditorValidating(object sender, CancelEventArgs e) {
            string[] errors;
            if (!OnValidate(out errors)) {
                var sb = new StringBuilder();
                foreach (var err in errors) {
                    sb.AppendLine(err);
                }
                // The messages are joined one per line into a single error-provider tooltip.
                // Setting e.Cancel keeps focus in the editor.
                errorProvider1.SetError(xmlEditor, sb.ToString());
                e.Cancel = true;
            } else {
                e.Cancel = false;
            }
        }

        protected virtual bool OnValidate(out string[] errors) {
            var formData = Formdata;
            XmlDocument xmldoc;
            try {
                xmldoc = new XmlDocument();
                // With a null resolver, external entities and DTDs referenced by the text are not
                // fetched during parsing.
                xmldoc.XmlResolver = null;
                xmldoc.LoadXml(formData);
            } catch (Exception ex) {
                errors = new[] { ex.Message };
                return false;
            }

            var validator = GetBuilderValidator().CreateValidator();

            var errorMessages = new List<string>();
            var isvalid = true;
            if (!ReferenceEquals(validator, null)) {
                // Every message is collected, but only Error severity makes the result invalid. A
                // warnings-only result therefore passes, and its messages are not shown.
                validator.Validate(xmldoc.DocumentElement, (msg, severity) => {
                    errorMessages.Add(msg);
                    if (severity == FormDataValidationSeverity.Error) {
                        isvalid = false;
                    }
                });
            }

            errors = errorMessages.ToArray();
            return isvalid;
        }

        public string Formdata {
            get { return xmlEditor.Text; }
            set { xmlEditor.Text = value; }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// CausesValidation is false on Auto fill, Cancel and the type combo box, so using them
        /// does not run the editor's validation.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
            btnRevert = new Button();
            btnOk = new Button();
            btnCancel = new Button();
            errorProvider1 = new ErrorProvider(components);
            xmlEditor = new XmlEditor();
            cmbTypes = new ComboBox();
            lblType = new Label();
            ((ISupportInitialize)(errorProvider1)).BeginInit();
            SuspendLayout();
            
            btnRevert.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            btnRevert.CausesValidation = false;
            btnRevert.Location = new Point(926, 13);
            btnRevert.Name = "btnRevert";
            btnRevert.Size = new Size(75, 23);
            btnRevert.TabIndex = 1;
            btnRevert.Text = "&Auto fill";
            btnRevert.UseVisualStyleBackColor = true;
            btnRevert.Click += new EventHandler(BtnRevertClick);
            
            btnOk.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            btnOk.Location = new Point(927, 667);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(75, 23);
            btnOk.TabIndex = 2;
            btnOk.Text = "&Ok";
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += new EventHandler(BtnOkClick);
            
            btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            btnCancel.CausesValidation = false;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(846, 667);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(BtnCancelClick);
            
            errorProvider1.ContainerControl = this;
            
            xmlEditor.AllowXmlFormatting = true;
            xmlEditor.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            errorProvider1.SetIconAlignment(xmlEditor, ErrorIconAlignment.TopLeft);
            xmlEditor.Location = new Point(12, 42);
            xmlEditor.Name = "xmlEditor";
            xmlEditor.ReadOnly = false;
            xmlEditor.Size = new Size(990, 619);
            xmlEditor.TabIndex = 6;
            xmlEditor.Validating += new CancelEventHandler(XmlEditorValidating);
            
            cmbTypes.CausesValidation = false;
            cmbTypes.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbTypes.FormattingEnabled = true;
            cmbTypes.Location = new Point(54, 10);
            cmbTypes.Name = "cmbTypes";
            cmbTypes.Size = new Size(205, 21);
            cmbTypes.TabIndex = 4;
            
            lblType.AutoSize = true;
            lblType.Location = new Point(13, 13);
            lblType.Name = "lblType";
            lblType.Size = new Size(34, 13);
            lblType.TabIndex = 5;
            lblType.Text = "Type:";
            
            AcceptButton = btnOk;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(1014, 702);
            Controls.Add(xmlEditor);
            Controls.Add(lblType);
            Controls.Add(cmbTypes);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Controls.Add(btnRevert);
            Name = "FormDataEditor";
            Text = "FormDataEditor";
            ((ISupportInitialize)(errorProvider1)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Because this is a struct, the copy returned by GetBuilderValidator does not write a
        /// lazily created Builder or Validator back into the combo item. Each call through a fresh
        /// copy runs the provider again.
        /// </summary>
        internal struct BuilderValidatorPair {

            /// <summary>
            /// Type keeps its default value and ValidatorProvider stays null unless they are
            /// assigned afterward.
            /// </summary>
            public BuilderValidatorPair(Func<FormdataBuilder> builderProvider, FormDataValidator validator) : this() {
                BuilderProvider = builderProvider;
                Validator = validator;
            }

            private ReceiptExportType _type;

            public BuilderValidatorPair(FormdataBuilder builder, FormDataValidator validator, ReceiptExportType type) : this() {
                Builder = builder;
                Validator = validator;
                _type = type;
            }

            public Func<FormDataValidator> ValidatorProvider { get; set; }

            public Func<FormdataBuilder> BuilderProvider { get; set; }

            public FormdataBuilder Builder { get; set; }

            public FormDataValidator Validator { get; set; }

            public ReceiptExportType Type {
                get { return _type; }
                set { _type = value; }
            }

            /// <summary>
            /// A builder given directly takes precedence over the provider. The provider is only
            /// called while Builder is still null.
            /// </summary>
            public FormdataBuilder CreateBuilder() {
                if (Builder == null && BuilderProvider != null) {
                    Builder = BuilderProvider();
                }
                return Builder;
            }

            public FormDataValidator CreateValidator() {
                if (Validator == null && ValidatorProvider != null) {
                    Validator = ValidatorProvider();
                }
                return Validator;
            }

            public override string ToString() {
                // The "G" format gives the enum member name, which is what the combo box displays
                // for each pair.
                return Type.ToString("G");
            }
        }
    }
}

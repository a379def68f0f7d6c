using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Interview.Business.Conversion;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
    /// <summary>
    /// Activity that represents the OCMS Invitation Activity.
    /// </summary>
    [Serializable]
    internal class CommitInvitationActivity : ActivityBase, IEmailInvitationCommitActivity
    {
        /// <summary>
        /// New instances start with the defaults that the DefaultValue attributes below declare, so
        /// the property grid shows them as not modified.
        /// </summary>
        private string _emailSubject = DefaultEmailSubject;
        private string _exportType = DefaultInvitationExportType;
        /// <summary>
        /// Empty means the default return project list; the type converter shows it as "(default)".
        /// </summary>
        private string _returnProjectList = string.Empty;

        /// <summary>
        /// The default invitation export type id.
        /// </summary>
        private const string DefaultInvitationExportType = "WorkflowDesigner_3_2_DefaultEmailInvitation";

        /// <summary>
        /// Default email subject.
        /// </summary>
        private const string DefaultEmailSubject = "Invitation";

        #region Serializer constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CommitInvitationActivity"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected CommitInvitationActivity(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // The key "_prepareActivity" differs from the field name but must match GetObjectData.
            _emailInvitationActivity = (IEmailInvitationActivity)info.GetValue("_prepareActivity", typeof(IEmailInvitationActivity));
            _exportType = info.GetString("_exportType");
            _emailSubject = info.GetString("_emailSubject");
            try
            {
                _returnProjectList = info.GetString("_returnProjectList");
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
                // Data written before this value was stored keeps the default list.
                _returnProjectList = string.Empty;
            }
        }
        /// <summary>
        /// Get all object data
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);

            // Same key as the deserialization constructor reads; changing either side alone breaks
            // round trips of saved workflows.
            info.AddValue("_prepareActivity", _emailInvitationActivity);
            info.AddValue("_exportType", _exportType);
            info.AddValue("_emailSubject", _emailSubject);
            info.AddValue("_returnProjectList", _returnProjectList);
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CommitInvitationActivity"/> class.
        /// </summary>
        /// <param name="emailInvitationActivity">The email invitation activity.</param>
        /// <exception cref="ArgumentNullException">emailInvitationActivity</exception>
        public CommitInvitationActivity(IEmailInvitationActivity emailInvitationActivity)
        {
            if (emailInvitationActivity == null)
            {
                throw new ArgumentNullException("emailInvitationActivity");
            }

            // Goes through the property setter, which also raises Changed.
            this.EmailInvitationActivity = emailInvitationActivity;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="copyFrom"></param>
        public CommitInvitationActivity(IEmailInvitationCommitActivity copyFrom)
            : base(copyFrom)
        {
            // No null check on copyFrom here; the base copy constructor is relied on to reject
            // null, and a null EmailInvitationActivity on the source makes the setter throw. The
            // export type, subject and return project list are copied from a source of this class.
            this.EmailInvitationActivity = copyFrom.EmailInvitationActivity;
            CommitInvitationActivity source = copyFrom as CommitInvitationActivity;
            if (source != null)
            {
                _exportType = source._exportType;
                _emailSubject = source._emailSubject;
                _returnProjectList = source._returnProjectList;
            }
        }

        /// <summary>
        /// Parameterless constructor
        /// </summary>
        internal CommitInvitationActivity()
        {
        }
        #endregion

        /// <summary>
        /// Accepts the specified node visitor.
        /// </summary>
        /// <param name="nodeVisitor">The node visitor.</param>
        public override void Accept(IWorkflowNodeVisitor nodeVisitor)
        {
            nodeVisitor.VisitInvitationCommitActivity(this);
        }

        private IEmailInvitationActivity _emailInvitationActivity;
        /// <summary>
        /// Gets the email invitation activity.
        /// </summary>
        /// <value>The email invitation activity.</value>
        [Browsable(false)]
        public IEmailInvitationActivity EmailInvitationActivity
        {
            get { return _emailInvitationActivity; }
            set
            {
                // The link to the preparing invitation activity is mandatory once set; only the
                // parameterless and deserialization paths can leave it null.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                this._emailInvitationActivity = value;
                this.OnChanged(EventArgs.Empty);
            }
        }


        /// <summary>
        /// Gets or sets the type of the export.
        /// </summary>
        /// <value>The type of the export.</value>
        [LocalizedDescription("ExportType_desc", typeof(IEmailInvitationCommitActivity))]
        [Editor(typeof(ExportTypeUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedName("ExportType_txt", typeof(IEmailInvitationCommitActivity))]
        [DefaultValue(DefaultInvitationExportType)]
        public string ExportType
        {
            get
            {
                return _exportType;
            }
            set
            {
                _exportType = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the email subject.
        /// </summary>
        /// <value>The email subject.</value>
        [LocalizedDescription("EmailSubject_desc", typeof(IEmailInvitationCommitActivity))]
        [LocalizedName("EmailSubject_txt", typeof(IEmailInvitationCommitActivity))]
        [DefaultValue(DefaultEmailSubject)]
        public string EmailSubject
        {
            get
            {
                return _emailSubject;
            }
            set
            {
                _emailSubject = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the return project list.
        /// </summary>
        /// <value>
        /// The return project list.
        /// </value>
        [LocalizedName("ReturnProjectList_txt", typeof(IEmailInvitationCommitActivity))]
        [LocalizedDescription("ReturnProjectList_desc", typeof(IEmailInvitationCommitActivity))]
        [TypeConverter(typeof(ReturnProjectListTypeConverter))]
        [DefaultValue("")]
        public string ReturnProjectList
        {
            get
            {
                return this._returnProjectList;
            }
            set
            {
                // Changed is raised only on a real change, unlike the other setters, which raise
                // it on every assignment.
                if (this._returnProjectList != value)
                {
                    this._returnProjectList = value;
                    this.OnChanged(EventArgs.Empty);
                }               
            }
        }

        /// <summary>
        /// A enumeration over all script variable replacements.
        /// </summary>
        /// <returns>
        /// A collection of key/value pairs.
        /// </returns>
        public override IEnumerable<KeyValuePair<string, string>> GetScriptArguments()
        {
            // The invitee argument is left out entirely when no invitation activity or role is
            // set; ExportType and EmailSubject are always passed, even when null.
            if (this.EmailInvitationActivity != null && this.EmailInvitationActivity.InviteeRole != null)
            {
                yield return new KeyValuePair<string, string>("invitee", this.EmailInvitationActivity.InviteeRole.Id);
            }
            yield return new KeyValuePair<string, string>("Invitation.ExportType", ExportType);
            yield return new KeyValuePair<string, string>("Invitation.EmailSubject", EmailSubject);
        }

        /// <summary>
        /// Gets the node type id.
        /// </summary>
        /// <returns>The type id of the objects.</returns>
        public override string GetNodeTypeId()
        {
            // Type id used to identify this node kind; changing it affects anything that matches
            // on the string.
            return "invitation_commit";
        }

        /// <summary>
        /// Gets the attempt to automatically close the activity.
        /// </summary>
        /// <returns><c>True</c> indien OCMS geprobeert moet worden het huidige activiteit te gaan afsluiten; anders <c>false</c>.</returns>
        public override bool GetAttemptAutoClose()
        {
            // Unlike the base, which returns false, this activity asks for an automatic close.
            return true;
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        [Browsable(false)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// Applies the template.
        /// </summary>
        /// <param name="templateFactory">The template factory.</param>
        /// <param name="forceOverwrite">If set to <c>true</c> [force overwrite].</param>
        public override void ApplyTemplate(TemplateFactory templateFactory, bool forceOverwrite)
        {
            // Unlike the base, this does not call base.ApplyTemplate, so the interview id is not
            // set to the default questionnaire template here.
            foreach (var item in this.Scripts.Where(item => item.IsTemplateId).ToArray())
            {
                this.Scripts.Remove(item);
            }

            // Under Override behaviour the template script is added only when no user scripts
            // remain; otherwise it is always added. The earlier removal keeps repeated
            // applications from stacking duplicates.
            if (this.ScriptBehaviour != ScriptBehaviour.Override || this.Scripts.Count == 0)
            {
                this.Scripts.Add(templateFactory.GetTemplateItemReference("WorkflowDesigner_Invitation_Commit.occsx"));
            }
        }

        /// <summary>
        /// Removes the templates.
        /// </summary>
        public override void RemoveTemplates()
        {
            foreach (var item in this.Scripts.Where(item => item.IsTemplateId).ToArray())
            {
                this.Scripts.Remove(item);
            }
            // Base removal repeats the script sweep harmlessly and then clears a template
            // interview id.
            base.RemoveTemplates();
        }
        #region ReturnProjectListTypeConverter

        /// <summary>
        /// Converts the return project list.
        /// </summary>
        private class ReturnProjectListTypeConverter : StringConverter
        {
            /// <summary>
            /// Converts the specified value to the specified type.
            /// </summary>
            /// <param name="context">A formatter context.</param>
            /// <param name="culture">The <see cref="T:System.Globalization.CultureInfo"/> to use as the current culture.</param>
            /// <param name="value">The <see cref="T:System.Object"/> to convert.</param>
            /// <param name="destinationType">The <see cref="T:System.Type"/> to convert the value parameter to.</param>
            /// <returns>
            /// An <see cref="T:System.Object"/> that represents the converted value.
            /// </returns>
            /// <exception cref="T:System.NotSupportedException">
            /// The conversion cannot be performed
            /// </exception>
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                string stringValue = value as string;
                if (string.IsNullOrEmpty(stringValue))
                {
                    // Null or empty values are displayed as "(default)" so an empty list is
                    // visible in the property grid.
                    return "(default)";
                }

                return base.ConvertTo(context, culture, value, destinationType);
            }

            /// <summary>
            /// Converts the from.
            /// </summary>
            /// <param name="context">The context.</param>
            /// <param name="culture">The culture info.</param>
            /// <param name="value">The value to convert.</param>
            /// <returns>The result.</returns>
            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                string stringValue = value as string;
                // Typing "(default)" in any letter case maps back to an empty string, which is the
                // inverse of ConvertTo.
                if (string.Equals(stringValue, "(default)", StringComparison.OrdinalIgnoreCase))
                {
                    return string.Empty;
                }

                return base.ConvertFrom(context, culture, value);
            }
        }

        #endregion

        /// <summary>
        /// Returning true for InterviewId here runs before the base handling, so the base logic is
        /// skipped for that property; all other properties fall through to the base.
        /// </summary>
        protected override bool OnPropertyConstructing(PropertyInfo property, ref bool readOnly, System.Collections.Generic.List<Attribute> properties)
        {
            switch (property.Name)
            {
                case "InterviewId":
                    return true;
                default:
                    return base.OnPropertyConstructing(property, ref readOnly, properties);
            }
        }
    }
}

/*
 * Defines the serializable workflow step, with node type "invitation", that begins an emailed
 * invitation and is paired with a commit activity created alongside it. It passes the invitee role
 * to its script as an argument. Unless overridden, it points at the template interview and the
 * template begin script. After import, it rebinds the invitee role to the owning project or clears
 * it. Saved state uses three named keys, and auto-close is optional so older saves still load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using System.Xml;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
    [Serializable]
    public class InvitationActivity : DataCollectionActivityBase, IEmailInvitationActivity
    {
         private bool _attemptAutoClose = false;
         /// <summary>
         /// Partner step that completes the invitation. The default constructor builds it around
         /// this instance, and the copy constructor builds it from the source's partner.
         /// </summary>
         private IEmailInvitationCommitActivity _commitActivity;
         private readonly NodeReference<IRole> _inviteeRole
             = new NodeReference<IRole>();

         #region ISerializable Members

         protected InvitationActivity(SerializationInfo info, StreamingContext context)
             : base(info, context)
         {
             _commitActivity = (IEmailInvitationCommitActivity)info.GetValue("_commitActivity", typeof(IEmailInvitationCommitActivity));
             _inviteeRole = (NodeReference<IRole>)info.GetValue("_inviteeRole", typeof(NodeReference<IRole>));
             try
             {
                 _attemptAutoClose = info.GetBoolean("_attemptAutoClose");
             }
             catch (SerializationException)
             {
                 // Workflows saved before this value was stored keep the default.
                 _attemptAutoClose = false;
             }
         }

         public override void GetObjectData(SerializationInfo info, StreamingContext context)
         {
             base.GetObjectData(info, context);

             info.AddValue("_commitActivity", _commitActivity);
             info.AddValue("_inviteeRole", _inviteeRole);
             info.AddValue("_attemptAutoClose", _attemptAutoClose);
         }
         #endregion

         /// <summary>
         /// Each new instance gets its own commit partner, so InviteeRole is the only thing the
         /// role constructor adds.
         /// </summary>
         public InvitationActivity()
             : base()
         {
             _commitActivity = new CommitInvitationActivity(this);
         }

         public InvitationActivity(IRole inviteeRole)
             : this()
         {
             InviteeRole = inviteeRole;
         }

         /// <summary>
         /// A copy gets a newly built commit activity made from the source's one, and points at the
         /// same role object.
         /// </summary>
         public InvitationActivity(IEmailInvitationActivity copyFrom)
             : base(copyFrom)
         {
             if (copyFrom == null)
                 throw new ArgumentNullException("copyFrom");

             _commitActivity = new CommitInvitationActivity(copyFrom.CommitActivity);
             this._inviteeRole.Value = copyFrom.InviteeRole;
         }

        #region ICustomInterviewActivity Members

        /// <summary>
        /// Auto-close is a user setting here and is false by default.
        /// </summary>
        public override bool GetAttemptAutoClose()
        {
            return this.AttemptAutoClose;
        }

        [OCMS.Localization.LocalizedName("AttemptAutoClose_txt", typeof(ICustomInterviewActivity))]
        [System.ComponentModel.DefaultValue(false)]
        [OCMS.Localization.LocalizedDescription("AttemptAutoClose_desc", typeof(ICustomInterviewActivity))]
        public bool AttemptAutoClose
        {
            get
            {
                return _attemptAutoClose;
            }
            set
            {
                _attemptAutoClose = value;
                OnChanged(EventArgs.Empty);
            }
        }
        #endregion
        #region IWorkflowNode Members

        public override void ApplyTemplate(Conversion.TemplateFactory templateFactory, bool forceOverwrite)
        {
            // The interview is replaced only when forced, unset, or still a template reference, so
            // a user-chosen interview survives a template refresh.
            if (forceOverwrite || InterviewId == null || InterviewId.IsTemplateId)
            {
                InterviewId = templateFactory.GetTemplateItemReference("WorkflowDesigner_Invitation.ocqx");
            }

            foreach (ContentId scriptId in Scripts.Where(item => item.IsTemplateId).ToArray())
            {
                Scripts.Remove(scriptId);
            }

            // As in the resume-link step, the begin script template comes back unless Override is
            // set and the user's own scripts remain.
            if (this.ScriptBehaviour != Nodes.Workflow.ScriptBehaviour.Override || Scripts.Count == 0)
            {
                Scripts.Add(templateFactory.GetTemplateItemReference("WorkflowDesigner_Invitation_Begin.occsx"));
            }
        }

        public override void RemoveTemplates()
        {
            foreach (ContentId scriptId in Scripts.Where(item => item.IsTemplateId).ToArray())
            {
                Scripts.Remove(scriptId);
            }

            base.RemoveTemplates();
        }

        public override void Accept(Conversion.IWorkflowNodeVisitor nodeVisitor)
        {
            // Visitors see this node through the invitation-begin callback.
            nodeVisitor.VisitInvitationBeginActivity(this);
        }
        #endregion
        #region IEmailInvitationActivity Members

        [System.ComponentModel.Browsable(false)]
        public IEmailInvitationCommitActivity CommitActivity
        {
            get
            {
                return _commitActivity;
            }
            set
            {
                // Null is rejected, so callers of CommitActivity can rely on a partner once one
                // has been set.
                if (value == null)
                    throw new ArgumentNullException("value");

                _commitActivity = value;
                OnChanged(EventArgs.Empty);
            }
        }

        [OCMS.Localization.LocalizedName("InviteeRole_txt", typeof(IEmailInvitationActivity))]
        [OCMS.Localization.LocalizedDescription("InviteeRole_desc", typeof(IEmailInvitationActivity))]
        public IRole InviteeRole
        {
            get
            {
                return _inviteeRole.Value;
            }
            set
            {
                _inviteeRole.Value = value;
                OnChanged(EventArgs.Empty);
            }
        }

        #endregion

        public override IEnumerable<KeyValuePair<string, string>> GetScriptArguments()
        {
            // Yields nothing when no invitee is chosen; otherwise it yields one "invitee" pair
            // carrying the role Id.
            if (InviteeRole != null)
            {
                yield return
                    new KeyValuePair<string, string>("invitee", InviteeRole.Id);
            }
        }

        public override string  GetNodeTypeId()
        {
            return "invitation";
        }

        public override void PostImportProcessing()
        {
            base.PostImportProcessing();

            IProject project = FindProject();
            if (project == null)
                throw new NotSupportedException();

            // Writes the backing reference directly, so this rebinding or clearing raises no
            // change notification, unlike the InviteeRole setter. A role without a Parent is
            // looked up by Id in the project.
            if (project.InstanceId == this.RootInstanceId)
            {
                if (InviteeRole != null && InviteeRole.Parent == null)
                {
                    _inviteeRole.Value = project.FindRole(InviteeRole.Id);
                }
            }
            else
            {
                _inviteeRole.Value = null;
            }
        }

        public override XmlQualifiedName GetXmlSchemaForAttachedForm(
            IContentEnvironment<IContentItem> targetEnvironment,
            System.Xml.Schema.XmlSchemaSet schemaSet)
        {
            // No schema is supplied for an attached form, so callers get null.
            return null;
        }
    }
}

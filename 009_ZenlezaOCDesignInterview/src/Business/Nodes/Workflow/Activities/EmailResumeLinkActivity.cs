/*
 * Defines a serializable workflow step, with node type "resume", that emails a role a link to
 * resume an interview. Its role, export type and email subject reach the generated script as named
 * arguments. The serialization constructor and GetObjectData must use the same three keys. After
 * import, the role reference is rebound to the owning project or dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Business.ImportExport;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
    [Serializable]
    class EmailResumeLinkActivity : ActivityBase, IEmailResumeLinkActivity
    {
        private const string _DEFAULT_INVITATION_EXPORT_TYPE = "WorkflowDesigner_3_3_DefaultResumeLinkEmail";
        private const string _DEFAULT_EMAIL_SUBJECT = "Resume";

        /// <summary>
        /// These initialisers match the DefaultValue attributes on ExportType and EmailSubject, so
        /// a fresh node reports both properties as unchanged from their default.
        /// </summary>
        private string _emailSubject = _DEFAULT_EMAIL_SUBJECT;
        private string _exportType = _DEFAULT_INVITATION_EXPORT_TYPE;

        private readonly NodeReference<IRole> _roleToInvite = new NodeReference<IRole>();

        #region ISerializable Members
        
        /// <summary>
        /// Reads back the keys written by GetObjectData. Renaming a key on either side breaks
        /// loading of saved workflows.
        /// </summary>
        public EmailResumeLinkActivity(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _emailSubject = info.GetString("_emailSubject");
            _exportType = info.GetString("_exportType");
            _roleToInvite = (NodeReference<IRole>)info.GetValue("_roleToInvite", typeof(NodeReference<IRole>));
        }
        #endregion

        public EmailResumeLinkActivity()
        {
        }

        #region ISerializable Members

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("_emailSubject", this._emailSubject);
            info.AddValue("_exportType", this._exportType);
            info.AddValue("_roleToInvite", this._roleToInvite);
        }

        #endregion

        public override string GetNodeTypeId()
        {
            return "resume";
        }

        public override void Accept(Conversion.IWorkflowNodeVisitor nodeVisitor)
        {
            nodeVisitor.VisitEmailResumeLinkActivity(this);
        }

        public override IEnumerable<KeyValuePair<string, string>> GetScriptArguments()
        {
            // The role argument is optional; the other two are always emitted. With no role, the
            // script receives just ResumeExportType and ResumeEmailSubject, in that order.
            if (this.RoleToInvite != null)
            {
                yield return
                    new KeyValuePair<string, string>("RoleToInvite", this.RoleToInvite.Id);
            }

            yield return
                new KeyValuePair<string, string>("ResumeExportType", this.ExportType);

            yield return
                new KeyValuePair<string, string>("ResumeEmailSubject", this.EmailSubject);

        }

        public override bool GetAttemptAutoClose()
        {
            return true;
        }


        public override void ApplyTemplate(Conversion.TemplateFactory templateFactory, bool forceOverwrite)
        {
            // ToArray copies the template entries first, so Scripts is not modified while a query
            // over it is still enumerating.
            foreach (ContentId scriptId in Scripts.Where(item => item.IsTemplateId).ToArray())
            {
                Scripts.Remove(scriptId);
            }

            // The resume-link template is re-added unless the behaviour is Override and
            // non-template scripts remain.
            if (this.ScriptBehaviour != Nodes.Workflow.ScriptBehaviour.Override || Scripts.Count == 0)
            {
                Scripts.Add(templateFactory.GetTemplateItemReference("WorkflowDesigner_ResumeLink.occsx"));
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

        public IRole RoleToInvite
        {
            get
            {
                return _roleToInvite.Value;
            }
            set
            {
                _roleToInvite.Value = value;
            }
        }

        public override void PostImportProcessing()
        {
            base.PostImportProcessing();

            // An activity outside any project cannot be resolved, so import stops with
            // NotSupportedException.
            IProject project = FindProject();
            if (project == null)
                throw new NotSupportedException();

            // Inside its own root project, a role with no Parent is a detached copy and is
            // replaced by the project's role with the same Id. Under any other root, the role is
            // cleared.
            if (project.InstanceId == this.RootInstanceId)
            {
                if (RoleToInvite != null && RoleToInvite.Parent == null)
                {
                    RoleToInvite = project.FindRole(RoleToInvite.Id);
                }
            }
            else
            {
                RoleToInvite = null;
            }
        }

        /// <summary>
        /// Hidden from property browsing while keeping the base behaviour.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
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

        [System.ComponentModel.DefaultValue(_DEFAULT_INVITATION_EXPORT_TYPE)]
        public string ExportType
        {
            get { return _exportType; }
            set { _exportType = value;  OnChanged(EventArgs.Empty);  }
        }

        [System.ComponentModel.DefaultValue(_DEFAULT_EMAIL_SUBJECT)]
        public string EmailSubject
        {
            get { return _emailSubject; }
            set { _emailSubject = value;  OnChanged(EventArgs.Empty);  }
        }
    }
}

/*
 * Defines the workflow node for a data submission step. On top of its base class, it adds the
 * receipt export name to the script arguments and tracks a signing script reference that
 * ApplyTemplate sets and GetExternalResources reports. It also swaps in template interview and
 * script references, appends generated form data to the embedded content, and shows CreateReceipt
 * as read-only in the property grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.Design.Interview.Business.Conversion;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using System.ComponentModel;
using Zenleza.OC.Design.Interview.Business.Formdata;
using Zenleza.OC.Design.Interview.Business.Formdata.Builders;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
    [Serializable]
    internal class DataSubmitActivity : DataSubmittionActivityBase, IDataSubmitActivity
    {
        /// <summary>
        /// Stays null until ApplyTemplate runs, and while null it is left out of
        /// GetExternalResources.
        /// </summary>
        private ContentId _signingScriptId;

        public DataSubmitActivity()
        {
            CreateSignData = false;
            CreateReceipt = true;
        }

        public DataSubmitActivity(string id) : base(id)
        {
            CreateSignData = false;
            CreateReceipt = true;
        }

        /// <summary>
        /// Unlike the other constructors, this one does not set CreateSignData or CreateReceipt, so
        /// their values come from the base deserialization.
        /// </summary>
        public DataSubmitActivity(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override IEnumerable<KeyValuePair<string, string>> GetScriptArguments()
        {
            foreach (var item in base.GetScriptArguments())
            {
                yield return item;
            }

            yield return new KeyValuePair<string, string>("ReceiptExportName", ReceiptExportName);

        }

        public override void Accept(IWorkflowNodeVisitor nodeVisitor)
        {
            nodeVisitor.VisitDataSubmitActivity(this);
        }

        public override IEnumerable<ContentId> GetExternalResources()
        {
            // When set, the signing script is listed before the base resources, which are reached
            // through a helper rather than through base inside this iterator.
            if (_signingScriptId != null)
                yield return _signingScriptId;

            foreach (var item in BaseGetExternalResources())
            {
                yield return item;
            }
        }

        public override string GetNodeTypeId()
        {
            return "datasubmit";
        }

        public override void ApplyTemplate(Conversion.TemplateFactory templateFactory, bool forceOverwrite)
        {
            _signingScriptId = templateFactory.GetTemplateItemReference("WorkflowDesigner_Signing.occsx");

            // The interview is replaced when forced, when none is set, or when the current one is
            // itself a template, so a user-chosen interview survives a non-forced call.
            if (forceOverwrite || InterviewId == null || InterviewId.IsTemplateId)
                InterviewId = templateFactory.GetTemplateItemReference("WorkflowDesigner_DataSubmit.ocqx");

            // ToArray takes a snapshot so that removing entries does not change the collection
            // being enumerated.
            foreach (var templateScript in Scripts.Where(item => item.IsTemplateId).ToArray())
                Scripts.Remove(templateScript);

            // The template script is added back unless behaviour is Override and user scripts
            // remain. For example, Override with two user scripts adds nothing, but Override with
            // only template scripts has a count of zero after removal and gets the template back.
            if (ScriptBehaviour != ScriptBehaviour.Override || Scripts.Count == 0)
                Scripts.Add(templateFactory.GetTemplateItemReference("WorkflowDesigner_DataSubmit.occsx"));
            
        }

        public override void RemoveTemplates()
        {
            foreach (var templateScript in Scripts.Where(item => item.IsTemplateId).ToArray())
                Scripts.Remove(templateScript);

            // Template scripts are stripped here before the base class removes its own templates.
            base.RemoveTemplates();
        }

        #region Document Creation

        /// <summary>
        /// Overridden only to attach grid attributes; the DefaultValue matches the false set in the
        /// constructors.
        /// </summary>
        [LocalizedName("CreateSignData_txt", typeof(IDataSubmitActivity))]
        [System.ComponentModel.Category("Document Creation")]
        [LocalizedDescription("CreateSignData_desc", typeof(IDataSubmitActivity))]
        [PropertyOrder(1210)]
        [System.ComponentModel.DefaultValue(false)]
        public override bool CreateSignData
        {
            get
            {
                return base.CreateSignData;
            }

            set
            {
                base.CreateSignData = value;
            }
        }

        [System.ComponentModel.Category("Document Creation")]
        [System.ComponentModel.DefaultValue(true)]
        [LocalizedName("CreateReceipt_txt", typeof(IDataSubmitActivity))]
        [LocalizedDescription("CreateReceipt_desc", typeof(IDataSubmitActivity))]
        [PropertyOrder(1230)]
        public override bool CreateReceipt
        {
            get
            {
                return base.CreateReceipt;
            }

            set
            {
                base.CreateReceipt = value;
            }
        }

        private IEnumerable<ContentId> BaseGetExternalResources()
        {
            return base.GetExternalResources();
        }

        #endregion Document Creation

        protected internal override List<IContentItem> GetEmbeddedContentItems(IContentEnvironment<IContentItem> contentEnvironment, IContentVersionProvider versionProvider)
        {
            var internalContent = base.GetEmbeddedContentItems(contentEnvironment, versionProvider);

            // Form data definitions generated for this activity are appended after the base items;
            // Cast throws if any definition is not an IContentItem.
            IEnumerable<Formdata.FormdataDefinition> formdata = FormdataFacade.Instance.CreateFormdata((IDataSubmitActivity)this, contentEnvironment, versionProvider);

            internalContent.AddRange(formdata.Cast<IContentItem>());

            return internalContent;
        }

        protected override bool OnPropertyConstructing(System.Reflection.PropertyInfo property, ref bool readOnly, List<System.Attribute> properties)
        {
            switch (property.Name)
            {
                // CreateReceipt is forced read-only and handled here without calling the base
                // method, while every other property goes to the base handler.
                case "CreateReceipt":
                    {
                        readOnly = true;
                        return false;
                    }
            }

            return base.OnPropertyConstructing( property, ref readOnly, properties );
        }
    }
}

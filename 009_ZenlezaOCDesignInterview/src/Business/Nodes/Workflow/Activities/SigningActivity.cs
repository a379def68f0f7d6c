/*
 * Defines the workflow designer's signing activity on top of the data-submission base. Both public
 * constructors turn sign-data creation on and receipts off, and CreateSignData is marked read-only
 * when properties are constructed. ApplyTemplate attaches the signing interview template and
 * replaces template-flagged scripts, while RemoveTemplates strips those scripts before the base
 * cleanup. Visitors dispatch to VisitSigningActivity, and embedded content adds formdata
 * definitions built from this activity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Zenleza.OC.Design.Interview.Business.Conversion;
using Zenleza.OC.Design.Interview.Business.Formdata;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
	[Serializable]
	internal class SigningActivity : DataSubmittionActivityBase, ISigningActivity
	{
		public SigningActivity()
		{
			CreateSignData = true;
			CreateReceipt = false;
		}

		public SigningActivity(string id)
			: base(id)
		{
			CreateSignData = true;
			CreateReceipt = false;
		}

		/// <summary>
		/// Sets no defaults here, so both flags keep whatever the base restores from serialized
		/// state.
		/// </summary>
		protected SigningActivity(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		[DefaultValue(true)]
		[LocalizedName("CreateSignData_txt", typeof(IDataSubmitActivity))]
		[LocalizedDescription("CreateSignData_desc", typeof(IDataSubmitActivity))]
		[PropertyOrder(1210)]
		[Category("Document Creation")]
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

		[DefaultValue(false)]
		[LocalizedName("CreateReceipt_txt", typeof(IDataSubmitActivity))]
		[LocalizedDescription("CreateReceipt_desc", typeof(IDataSubmitActivity))]
		[PropertyOrder(1230)]
		[Category("Document Creation")]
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

		public override void ApplyTemplate(TemplateFactory templateFactory, bool forceOverwrite)
		{
			// A user-chosen, non-template interview is kept unless the overwrite is forced.
			if (forceOverwrite || InterviewId == null || InterviewId.IsTemplateId)
			{
				InterviewId = templateFactory.GetTemplateItemReference("WorkflowDesigner_Signing.ocqx");
			}

			// ToArray snapshots the matches first, because removing from Scripts while the Where
			// query still enumerates it would alter the collection mid-enumeration.
			foreach (var item in Scripts.Where(item => item.IsTemplateId).ToArray())
			{
				Scripts.Remove(item);
			}

			// The template script is skipped only when behaviour is Override and non-template
			// scripts remain.
			if (ScriptBehaviour != ScriptBehaviour.Override || Scripts.Count == 0)
			{
				Scripts.Add(templateFactory.GetTemplateItemReference("WorkflowDesigner_Signing.occsx"));
			}
		}

		public override void RemoveTemplates()
		{
			foreach (var item in Scripts.Where(item => item.IsTemplateId).ToArray())
			{
				Scripts.Remove(item);
			}

			base.RemoveTemplates();
		}

		public override void Accept(IWorkflowNodeVisitor nodeVisitor)
		{
			nodeVisitor.VisitSigningActivity(this);
		}

		public override string GetNodeTypeId()
		{
			return "signing";
		}

		protected internal override List<IContentItem> GetEmbeddedContentItems(IContentEnvironment<IContentItem> contentEnvironment, IContentVersionProvider versionProvider)
		{
			List<IContentItem> items = base.GetEmbeddedContentItems(contentEnvironment, versionProvider);

			// Formdata definitions are appended after the base items.
			var formdataDefinitions = FormdataFacade.Instance.CreateFormdata(this, contentEnvironment, versionProvider);
			items.AddRange(formdataDefinitions.Cast<IContentItem>());

			return items;
		}

		protected override bool OnPropertyConstructing(PropertyInfo property, ref bool readOnly, List<Attribute> properties)
		{
			switch (property.Name)
			{
				// set CreateSignData always to true because it is a signing activity
				case "CreateSignData":
					readOnly = true;
					return false;
			}

			return base.OnPropertyConstructing(property, ref readOnly, properties);
		}
	}
}

/*
 * Workflow activity for an interview that adds an auto-close flag to the base data collection
 * activity and carries it through custom serialization. It dispatches to the visitor, reports
 * "interview" as its node type, and falls back to its id when it has no text to show. Its embedded
 * content items are the base items plus generated formdata definitions. Icons are shared static
 * images, chosen by whether an InterviewId is attached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Zenleza.IconSweatshop;
using Zenleza.OC.Design.Interview.Business.Conversion;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes;
using Zenleza.OC.Design.Interview.Business.Formdata;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;
using Zenleza.OC.OCMS.Localization;


namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
    [Serializable]
    public sealed class InterviewActivity : DataCollectionActivityBase, ICustomInterviewActivity
    {
        /// <summary>
        /// Backing field for AttemptAutoClose; serialized under its own field name.
        /// </summary>
        private bool _attemptAutoClose;

		private InterviewActivity(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// The key must match the one written in GetObjectData.
			_attemptAutoClose = info.GetBoolean("_attemptAutoClose");
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			info.AddValue("_attemptAutoClose", _attemptAutoClose);
		}

    	public InterviewActivity()
        {
        }

        public InterviewActivity(string id)
            : base(id)
        {
        }

        public InterviewActivity(IDataCollectionActivity copyFrom)
            : base(copyFrom)
        {
        }

        public override void Accept(IWorkflowNodeVisitor nodeVisitor)
        {
			nodeVisitor.VisitInterviewActivity(this);
        }

		public override string GetNodeTypeId()
		{
			return "interview";
		}

		public override string GetDisplayText(DisplayTypeEnum displayType)
		{
			// Example: Default display with empty Text and Id "a1" yields "(a1)"; with Id empty
			// too it yields an empty string. Other display types or non-empty Text go to the base
			// class.
			if (displayType == DisplayTypeEnum.Default && String.IsNullOrEmpty(Text))
			{
				if (!String.IsNullOrEmpty(Id))
				{
					return "(" + Id + ")";
				}
				return String.Empty;
			}
			return base.GetDisplayText(displayType);
		}

		public override IEnumerable<KeyValuePair<String, String>> GetScriptArguments()
		{
			yield break;
		}

		/// <summary>
		/// Reads through the property, which returns the field as is.
		/// </summary>
		public override bool GetAttemptAutoClose()
		{
			return AttemptAutoClose;
		}

		[PropertyOrder(420)]
		[LocalizedName("AttemptAutoClose_txt", typeof(ICustomInterviewActivity))]
		[LocalizedDescription("AttemptAutoClose_desc", typeof(ICustomInterviewActivity))]
		[Category("Interview")]
		[DefaultValue(false)]
		public bool AttemptAutoClose 
        {
			get { return _attemptAutoClose; }
            set
            {
                _attemptAutoClose = value;
                // Change notification fires on every assignment, even when the value is unchanged.
                OnChanged(EventArgs.Empty);
            }
        }

		protected override bool OnPropertyConstructing(PropertyInfo property, ref bool readOnly, List<Attribute> properties)
		{
			switch(property.Name)
			{
				// ScriptBehaviour returns true without consulting the base class; other properties
				// fall through to it.
				case "ScriptBehaviour":
					return true;
			}

			return base.OnPropertyConstructing(property, ref readOnly, properties);
		}

		protected internal override List<IContentItem> GetEmbeddedContentItems(IContentEnvironment<IContentItem> contentEnvironment, IContentVersionProvider versionProvider)
    	{
			var result = base.GetEmbeddedContentItems(contentEnvironment, versionProvider);

			// Unlike the InfoPath activity, formdata is requested whatever the InterviewId.
			IEnumerable<FormdataDefinition> formdatas = FormdataFacade.Instance.CreateFormdata(this, contentEnvironment, versionProvider);
			
			result.AddRange(formdatas.Cast<IContentItem>());

			return result;
		}

    	[Browsable(false)]
		public override Image Icon { get { return (InterviewId != null) ? _attachedShaddowIcon : _unattachedShaddowIcon; } }

		[Browsable(false)]
		public override Image MouseOverIcon { get { return (InterviewId != null) ? _attachedFlatIcon : _unattachedFlatIcon; } }

		/// <summary>
		/// Loaded once when the class is initialized and shared by all instances.
		/// </summary>
		private static readonly Image _attachedShaddowIcon = ImageFacade.GetIcon("Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Icons.AttachedShaddow.png");
		private static readonly Image _attachedFlatIcon = ImageFacade.GetIcon("Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Icons.AttachedFlat.png");

		private static readonly Image _unattachedFlatIcon = ImageFacade.GetIcon("Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Icons.UnattachedFlat.png");
		private static readonly Image _unattachedShaddowIcon = ImageFacade.GetIcon("Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Icons.UnattachedShaddow.png");
    }
}

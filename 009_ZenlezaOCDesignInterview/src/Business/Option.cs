using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using EventArgs = System.EventArgs;
using Attribute = Zenleza.OC.Design.Interview.Business.Services.Attribute;
using AttributeCollection = Zenleza.OC.Design.Interview.Business.Services.AttributeCollection;
using IOption = Zenleza.OC.Design.Interview.Interface.IOption;
using IPurpose = Zenleza.OC.Design.Interview.Business.Services.IPurpose;
using Purpose = Zenleza.OC.Design.Interview.Business.Services.Purpose;
using PurposeCollection = Zenleza.OC.Design.Interview.Business.Services.PurposeCollection;
using QuestionnaireAnswer = Zenleza.OC.Interview.Questionnaire.QuestionnaireAnswer;

namespace Zenleza.OC.Design.Interview.Business
{
	/// <summary>
	/// Defines an option for a multiple choice or combo box element
	/// </summary>
	[Serializable]
	[Zenleza.OC.Design.Common.HelpId("/Questionnaire_editor/Element_Options.htm")]
	public class Option : Nodes.NodeBase, IOption
	{
		#region Fields (9) 

		/// <summary>
		/// Purpose lists start empty rather than null, so the copy, import and GetUsedPurposes
		/// loops can enumerate them without null checks.
		/// </summary>
		private PurposeCollection _addPurposes = new PurposeCollection();
		private AttributeCollection _attributes = new AttributeCollection();
		private string _descriptionStyles = "";
		private string _labelStyles = "";
		private PurposeCollection _removePurposes = new PurposeCollection();
		private PurposeCollection _resetPurposes = new PurposeCollection();
		/// <summary>
		/// Left null until first use; the RecognisedAttributes getter creates it on demand.
		/// </summary>
		private AttributeCollection _recognisedAttributes;
		private string _styles = "";
		private string _stylesImplementations = "";

		#endregion Fields 

		#region Constructors (3) 

		/// <summary>
		/// Default constructor
		/// </summary>
		public Option()
		{
			// Subscribes to Attributes.Changed so edits inside the attribute list raise this
			// option's Changed event.
			_Init();
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="copyFrom">Object to make copy of</param>
		public Option(IOption copyFrom) : base((Nodes.INode)copyFrom)
		{
			// _Init runs before the copy loops so the Attributes handler is attached to the list
			// that the copy then fills.
			_Init();
			// Each purpose is wrapped in a new Purpose so the copy does not share purpose objects
			// with the source.
			foreach (IPurpose purpose in copyFrom.PurposesToAdd)
			{
				PurposesToAdd.Add( new Purpose(purpose) );
			}
			foreach (IPurpose purpose in copyFrom.PurposesToRemove)
			{
				PurposesToRemove.Add( new Purpose(purpose) );
			}
			foreach (IPurpose purpose in copyFrom.PurposesToReset)
			{
				PurposesToReset.Add( new Purpose(purpose) );
			}
			// Each attribute of copyFrom is wrapped in a new Attribute so the copy does not share
			// attribute objects with the source.
			foreach (Attribute attribute in copyFrom.Attributes)
			{
				Attributes.Add(new Attribute(attribute));
			}

			Styles = copyFrom.Styles;
			StylesImplementation = copyFrom.StylesImplementation;
			LabelStyles = copyFrom.LabelStyles;
			DescriptionStyles = copyFrom.DescriptionStyles;
		}

		/// <summary>
		/// Constructs a new option with the given id and name
		/// </summary>
		/// <param name="ID">Id of this element</param>
		/// <param name="name">Name of this element</param>
		public Option(string ID, string name) : base(ID, name)
		{
			_Init();
		}
		/// <summary>
		/// Construct an option from a questionnaire answer
		/// </summary>
		/// <param name="answer"></param>
		public Option(QuestionnaireAnswer answer) : base(answer.Name, answer.Text, answer.Description)
		{
			// Validation stays off while stored data is loaded and is switched back on only at the
			// end of this constructor, after ExternalId.
			DisableValidation = true;
			_Init();

			// Null or whitespace-only entries in the stored arrays are skipped, so an input of
			// "a", "" and " " yields one purpose.
			foreach (string purpose in answer.PurposesToAddArray)
			{
				if (purpose != null && purpose.Trim() != string.Empty)
				{
					PurposesToAdd.Add( new Purpose(purpose) );
				}
			}

			foreach (string purpose in answer.PurposesToRemoveArray)
			{
				if (purpose != null && purpose.Trim() != string.Empty)
				{
					PurposesToRemove.Add( new Purpose(purpose) );
				}
			}

			foreach (string purpose in answer.PurposesToResetArray)
			{
				if (purpose != null && purpose.Trim() != string.Empty)
				{
					PurposesToReset.Add( new Purpose(purpose) );
				}
			}
			
			// Styles and extra attributes come from the answer's custom properties rather than
			// from separate answer fields.
			Zenleza.OC.Design.Common.CustomProperties.AnswerCustomProperties customProperties = new Zenleza.OC.Design.Common.CustomProperties.AnswerCustomProperties(answer.CustomProperties);
			Styles = customProperties.Styles;
			StylesImplementation = customProperties.StylesImplementation;
			LabelStyles = customProperties.LabelStyles;
			DescriptionStyles = customProperties.DescriptionStyles;

			// The private _ConvertAttribute is called, not the virtual ConvertAttribute, so an
			// override is not reached from this constructor.
			foreach (XmlAttribute attribute in customProperties.Attributes.Attributes)
			{
				// Attributes that are not converted are kept unchanged in Attributes and reported
				// with a warning message.
				if (! _ConvertAttribute(attribute.Name, attribute.Value))
				{
					Attributes.Add(new Attribute(attribute.Name, attribute.Value));
					AddMessage("WARNING: The following option attribute was not recognised: \"" + attribute.Name + "=" + attribute.Value + "\". It will be removed in the next OCMS version.");
				}
			}
			UniqueID = answer.Name;

			// A value under ExternalId that is not a valid unsigned integer makes uint.Parse
			// throw, and validation stays disabled.
			if (answer.Data.ContainsKey("ExternalId"))
			{
				ExternalId = uint.Parse(answer.Data["ExternalId"]);
			}

			DisableValidation = false;
		}

		#endregion Constructors 

		#region Serializable Constructors and Methods (2) 

		/// <summary>
		/// Protected constructor for deserialization
		/// </summary>
		/// <param name="info">The info to deserialize</param>
		/// <param name="context">The context to deserialize</param>
		protected Option(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			_addPurposes = (PurposeCollection) info.GetValue("_addPurposes",typeof(PurposeCollection));		
			_removePurposes = (PurposeCollection) info.GetValue("_removePurposes",typeof(PurposeCollection));	
			_resetPurposes = (PurposeCollection) info.GetValue("_resetPurposes",typeof(PurposeCollection));				
			_attributes = (AttributeCollection) info.GetValue("_attributes",typeof(AttributeCollection));					
			_recognisedAttributes = (AttributeCollection) info.GetValue("_recognisedAttributes",typeof(AttributeCollection));
			_styles = info.GetString("_styles");									
			_stylesImplementations = info.GetString("_stylesImplementations");						
			_labelStyles = info.GetString("_labelStyles");							
			_descriptionStyles = info.GetString("_descriptionStyles");		
		}
		/// <summary>
		/// Serializer function to serialize this object
		/// </summary>
		/// <param name="info">The info to serialize</param>
		/// <param name="context">The context to serialize</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info,context);

			info.AddValue("_addPurposes",_addPurposes);
			info.AddValue("_removePurposes",_removePurposes);
			info.AddValue("_resetPurposes",_resetPurposes);
			info.AddValue("_attributes",_attributes);
			info.AddValue("_recognisedAttributes",_recognisedAttributes);
			info.AddValue("_styles",_styles);
			info.AddValue("_stylesImplementations",_stylesImplementations);
			info.AddValue("_labelStyles",_labelStyles);
			info.AddValue("_descriptionStyles",_descriptionStyles);
		}

		#endregion Serializable Constructors and Methods 

		#region Properties (13) 

		/// <summary>
		/// Holds the onclick attributes that _ConvertAttribute takes out of the general Attributes
		/// list.
		/// </summary>
		internal AttributeCollection RecognisedAttributes
		{
			get
			{
				if (_recognisedAttributes==null)
				{
					_recognisedAttributes = new AttributeCollection();
				}
				return _recognisedAttributes;
			}
		}

		/// <summary>
		/// Checks if this implementation can contain a given child node
		/// </summary>
		/// <param name="o">Type to check</param>
		/// <returns>True if this node can contain child node of Type o, false otherwise</returns>
		public override bool CanAdd(Type o) {
			return false;
		}

		/// <summary>
		/// Checks if this implementation can remove a given child node
		/// </summary>
		/// <param name="childnode">node to check if can be removed</param>
		/// <returns>True if this node can remove a particular child, false otherwise</returns>
		public override bool CanRemove(Nodes.INode childnode)
		{
			return false;
		}

		/// <summary>
		/// When overridden in a derived class, gets or sets the identifying text of this node
		/// </summary>
		public override string Id
		{
			get
			{
				return base.Id;
			}
			set
			{
				// A failed ID check is reported through ValidationFailed, and the code after that
				// call then stores the value.
				if (! Services.Validation.ValidateOptionID(value))
				{
					ValidationFailed(Services.ErrorCode.IllegalCharacterInIdentifier);
				}

				// Uniqueness is checked only among siblings under the same parent, and an option
				// with no parent skips the check.
				if (Parent!=null)
				{
					// The option itself is excluded, so setting the current ID again does not
					// count as a duplicate.
					foreach (Nodes.INode node in Parent.Children)
					{
						if ( (node.Id==value) && (node!=this) ) {
							ValidationFailed(Services.ErrorCode.IdentifierMustBeUnique);
						}
					}
				}
				_id = value;
				OnIDChanged(EventArgs.Empty);
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Purposes to add
		/// </summary>
		public PurposeCollection PurposesToAdd
		{
			get
			{
				return _addPurposes;
			}
			// Replacing the collection does not move the Attributes change handler from _Init;
			// only the attributes setter has that concern.
			set
			{
				_addPurposes = value;
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Purposes to remove
		/// </summary>
		public PurposeCollection PurposesToRemove
		{
			get
			{
				return _removePurposes;
			}
			set
			{
				_removePurposes = value;
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Purposes to reset
		/// </summary>
		public PurposeCollection PurposesToReset
		{
			get
			{
				return _resetPurposes;
			}
			set
			{
				_resetPurposes = value;
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Attributes to apply when displaying this option
		/// </summary>
		public AttributeCollection Attributes
		{
			get
			{
				return _attributes;
			}
			// The Changed handler stays on the collection that was in place when _Init ran, so
			// edits inside a replacement list do not raise OnChanged.
			set
			{
				_attributes = value;
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the AnswerStyles
		/// </summary>
		public string Styles
		{
			get { return _styles; }
			set 
			{
				_styles = value;
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the StylesImplementation
		/// </summary>
		public string StylesImplementation
		{
			get { return _stylesImplementations; }
			set 
			{ 
				_stylesImplementations = value;
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the labelStyles, which are the answer styles applied to the answer's label.
		/// </summary>
		public string LabelStyles
		{
			get { return _labelStyles; }
			set 
			{ 
				_labelStyles = value;
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the descriptionStyles, which are the answer styles applied to the answer's description.
		/// </summary>
		public string DescriptionStyles
		{
			get { return _descriptionStyles; }
			set 
			{ 
				_descriptionStyles = value;
				OnChanged(EventArgs.Empty);
			}
		}

		#endregion Properties 

		#region Methods (10) 

		/// <summary>
		/// The Id of this element, suitable for use in script
		/// </summary>
		/// <returns>Script-enabled ID</returns>
		public virtual string GetScriptId()
		{
			// Requires a parent that implements IElementOptionParent; with no parent or another
			// parent type, the cast throws.
			return ((Interface.IElementOptionParent)Parent).GetScriptId();
		}

		/// <summary>
		/// Causes a visitor to visit this object
		/// </summary>
		/// <param name="visitor">Visitor to accept</param>
		/// <param name="parameters">Parameters</param>
		/// <returns>Variable</returns>
		public override object Accept(Services.NodeVisitor visitor, object[] parameters)
		{
			return visitor.Visit( (IOption)this, parameters );
		}

		/// <summary>
		/// Finds out if a specific set of child nodes can be removed
		/// </summary>
		/// <param name="childNodes">Child nodes</param>
		/// <returns>True if these child nodes can be removed</returns>
		public override bool CanRemove(Services.NodeCollection childNodes)
		{
			return false;
		}

		/// <summary>
		/// Generates a copy of this object suitable for consumption by the backend
		/// </summary>
		/// <returns>Backend object</returns>
		public override object ConvertToBackendObject()
		{
			// Cached state is flushed first so the values below are current.
			OnFlushCache();
			QuestionnaireAnswer a = new QuestionnaireAnswer();
			a.Name = Id;
			a.Text = Text;
			a.Description = Description;
			// SortOrder is this option's position among its parent's children, so a parent is
			// required here.
			a.SortOrder = Parent.Children.IndexOf(this);
			a.PurposesToAdd = PurposesToAdd.ToString();
			a.PurposesToRemove = PurposesToRemove.ToString();
			a.PurposesToReset = PurposesToReset.ToString();

			Zenleza.OC.Design.Common.CustomProperties.AnswerCustomProperties cp = new Zenleza.OC.Design.Common.CustomProperties.AnswerCustomProperties();
			cp.Styles = Styles;
			cp.StylesImplementation = StylesImplementation;
			cp.LabelStyles = LabelStyles;
			cp.DescriptionStyles = DescriptionStyles;

			// The XML document that owns the root node is used, so new attributes can be appended
			// to it without a wrong-document error.
			XmlDocument doc = cp.Rootnode.OwnerDocument ?? (XmlDocument)cp.Rootnode;

			foreach(Zenleza.OC.Design.Interview.Business.Services.Attribute attr in Attributes)
			{
                var attribute = doc.CreateAttribute(attr.Name);
				attribute.Value = attr.Value;
				cp.Attributes.Xml.Attributes.Append(attribute);
			}

			a.CustomProperties = cp.ToString();
			// ExternalId is always written, which allows the import constructor to read it back
			// with uint.Parse.
			a.Data["ExternalId"] = ExternalId.ToString();

			return a;
		}

		/// <summary>
		/// Retrieves the type of this node
		/// </summary>
		/// <returns>The type of this node</returns>
		public override string GetNodeTypeId()
		{
			return "option";
		}

		private void _Init()
		{
			// Event handlers are not serialized, so OnDeserialization has to attach this handler
			// again.
			Attributes.Changed += new EventHandler(Attributes_Changed);
		}

		/// <summary>
		/// Special conversion methods for questionnaire attributes added in the 6.0 Project. In the 6.0 project,
		/// all non-recognised attributes are added back as they were imported. However, some attributes are not recognised,
		/// and functional changes must be performed on them. Over-ride this method to recognise these attributes.
		/// </summary>
		/// <param name="name">Name of the attribute to convert</param>
		/// <param name="value">Value of the attribute to convert</param>
		/// <returns>True if this method recognised and did something with this attribute</returns>
		protected virtual bool ConvertAttribute(string name, string value)
		{
			return _ConvertAttribute(name, value);
		}
		private bool _ConvertAttribute(string name, string value)
		{
			// A style attribute becomes StylesImplementation only while that value is empty;
			// otherwise it is kept as an unrecognised attribute. Name comparison ignores case.
			if (string.Compare(name, "style", true) == 0 && StylesImplementation == "")
			{
				StylesImplementation = value;
				return true;
			}
			else if (string.Compare(name, "onclick", true) == 0)
			{
				RecognisedAttributes.Add( new Attribute(name, value) );
				return true;
			}
			
			return false;
		}
		private void Attributes_Changed(object sender, EventArgs e)
		{
			OnChanged(e);
		}

		/// <summary>
		/// Will get called on deserialization to restore the changed event structure
		/// </summary>
		/// <param name="sender">Sender of this event</param>
		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization (sender);
			// Restores the Changed subscription that _Init sets up for newly built objects,
			// because deserialization skips the constructors.
			Attributes.Changed += new EventHandler(Attributes_Changed);
		}

		/// <summary>
		/// Returns the names from the add, remove and reset purpose lists in that order, without
		/// removing duplicates.
		/// </summary>
		public override IEnumerable<string> GetUsedPurposes()
		{
			foreach (Purpose p in _addPurposes)
				yield return p.Name;
			foreach (Purpose p in _removePurposes)
				yield return p.Name;
			foreach (Purpose p in _resetPurposes)
				yield return p.Name;
		}
		#endregion Methods 
	}
}

using System;
using System.Xml;
using XmlElement=System.Xml.XmlElement;
using System.Runtime.Serialization;
using Attribute = Zenleza.OC.Design.Interview.Business.Services.Attribute;
using AttributeCollection = Zenleza.OC.Design.Interview.Business.Services.AttributeCollection;
using IOption = Zenleza.OC.Design.Interview.Interface.IOption;
using IPurpose = Zenleza.OC.Design.Interview.Business.Services.IPurpose;
using Purpose = Zenleza.OC.Design.Interview.Business.Services.Purpose;
using PurposeCollection = Zenleza.OC.Design.Interview.Business.Services.PurposeCollection;
using SerializedLayoutElement = Zenleza.OC.Design.Interview.Business.Layout.SerializedLayoutElement;
using IRadioButtonOption = Zenleza.OC.Design.Interview.Interface.IRadioButtonOption;
using IUsesDescriptionExtender = Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces.IUsesDescriptionExtender;
using IUsesLabelExtender = Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces.IUsesLabelExtender;
using ILayoutable = Zenleza.OC.Design.Interview.Interface.Layout.ILayoutable;
using ILayoutElement = Zenleza.OC.Design.Interview.Interface.Layout.ILayoutElement;
using ILayoutElementCore = Zenleza.OC.Design.Interview.Interface.Layout.ILayoutElementCore;
using ILayoutExtenderElement = Zenleza.OC.Design.Interview.Interface.Layout.ILayoutExtenderElement;
using ILayoutPositioner = Zenleza.OC.Design.Interview.Interface.Layout.ILayoutPositioner;
using DefaultLayoutStore = Zenleza.OC.Design.Interview.Interface.Layout.Config.DefaultLayoutStore;
using LayoutElementCollection = Zenleza.OC.Design.Interview.Interface.Layout.LayoutElementCollection;
using LayoutElementFacade = Zenleza.OC.Design.Interview.Interface.Layout.LayoutElementFacade;
using LayoutElementSerializer = Zenleza.OC.Design.Interview.Interface.Layout.LayoutElementSerializer;
using QuestionnaireAnswer = Zenleza.OC.Interview.Questionnaire.QuestionnaireAnswer;

namespace Zenleza.OC.Design.Interview.Business
{
	/// <summary>
	/// Implements a radio button option
	/// </summary>
	[Serializable]
	[Zenleza.OC.Design.Common.HelpId("/Questionnaire_editor/Element_Options.htm")]
	[Services.ElementMetadata(20, System.Windows.Forms.Shortcut.CtrlShiftR)]
	public sealed class RadioButtonOption : Option, ISerializable, IRadioButtonOption, IUsesLabelExtender, IUsesDescriptionExtender
	{
		/// <summary>
		/// Stays null unless it is set by ResetLayout with a positioner, by copying, or by
		/// deserialization.
		/// </summary>
		private ILayoutElementCore _coreLayoutElement;
		private ILayoutExtenderElement _labelExtenderElement;
		private ILayoutExtenderElement _descriptionExtenderElement;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="copyFrom">Copy from the radiobutton option</param>
		public RadioButtonOption(IRadioButtonOption copyFrom) : base(copyFrom)
		{
			// The core layout is cloned with this option as its new owner, so the copy does not
			// share layout with the source.
			if (copyFrom.CoreLayoutElement != null)
				CoreLayoutElement = (ILayoutElementCore) copyFrom.CoreLayoutElement.Clone(this);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="copyFrom">Copy from the option</param>
		public RadioButtonOption(IOption copyFrom) : base(copyFrom)
		{
		}

		/// <summary>
		/// Creates a radio button option
		/// </summary>
		/// <param name="ID">ID for this option</param>
		/// <param name="name">Name to be given to this option</param>
		/// <param name="container">Container that will hold this option (if any) so that we can correctly position it</param>
		/// <param name="defaultLayout">Default layout to apply to this option</param>
		public RadioButtonOption(string ID, string name, ILayoutPositioner container, DefaultLayoutStore defaultLayout) : base(ID, name)
		{
			// When the container is null, ResetLayout leaves the option with no core layout.
			ResetLayout(container, defaultLayout);
		}

		/// <summary>
		/// Creates a radio button option from data supplied by an instance of questionnaire
		/// </summary>
		/// <param name="answer">Questionnaire data</param>
		/// <param name="container">Container that will hold the layout</param>
		/// <param name="defaultLayout">Default layout to apply to this option</param>
		public RadioButtonOption(QuestionnaireAnswer answer, ILayoutPositioner container, DefaultLayoutStore defaultLayout) : base(answer)
		{
			ResetLayout(container, defaultLayout);
		}

		/// <summary>
		/// Constructor for deserialization
		/// </summary>
		/// <param name="info">The info to deserialize</param>
		/// <param name="context">The context to deserialize</param>
		public RadioButtonOption(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Each layout element is serialized through LayoutElementSerializer and rebuilt here
			// bound to this option, matching GetObjectData.
			_coreLayoutElement = (ILayoutElementCore) LayoutElementSerializer.DeSerialize( (SerializedLayoutElement)info.GetValue("_coreLayoutElement", typeof(SerializedLayoutElement)), this );
			_labelExtenderElement = (ILayoutExtenderElement) LayoutElementSerializer.DeSerialize( (SerializedLayoutElement)info.GetValue("_labelExtenderElement", typeof(SerializedLayoutElement)), this );
			_descriptionExtenderElement = (ILayoutExtenderElement) LayoutElementSerializer.DeSerialize( (SerializedLayoutElement)info.GetValue("_descriptionExtenderElement", typeof(SerializedLayoutElement)), this );
		}
		/// <summary>
		/// To implement ILayoutElement
		/// </summary>
		public ILayoutExtenderElement LabelExtenderLayoutElement
		{
			get
			{
				return _labelExtenderElement;
			}
			set
			{
				_labelExtenderElement = value;
			}
		}
		
		/// <summary>
		/// To implement ILayoutElement
		/// </summary>
		public ILayoutExtenderElement DescriptionExtenderElement
		{
			get
			{
				return _descriptionExtenderElement;
			}
			set
			{
				_descriptionExtenderElement = value;
			}
		}
		
		/// <summary>
		/// Resets the layout of this option and returns the layout of this option
		/// </summary>
		/// <param name="positioner">Positioner that represents the block this should go into. Can be null.</param>
		/// <param name="defaultLayoutStore">Layout to apply to this option</param>
		public void ResetLayout(ILayoutPositioner positioner, DefaultLayoutStore defaultLayoutStore)
		{
			if (positioner != null)
			{
				// Only the first element of the generated default layout is kept as the core
				// layout; any other elements in the collection are not stored here.
				LayoutElementCollection defaultLayout = LayoutElementFacade.CreateDefaultLayout(this, positioner, defaultLayoutStore);
				CoreLayoutElement = (ILayoutElementCore) defaultLayout[0];
			}
		}
		
		/// <summary>
		/// Gets the Core Layout Element that holds the layout of this option.
		/// </summary>
		public ILayoutElementCore CoreLayoutElement
		{
			get { return _coreLayoutElement; }
			set 
			{
				_coreLayoutElement = value; 
			}
		}
		
		/// <summary>
		/// To implement ILayoutElement
		/// </summary>
		/// <returns>All layout elements in this node as a single array. IF there are no custom positioned layout elements, will return an array of length 0</returns>
		public ILayoutElement[] GetLayoutElements()
		{
			// The cast from LayoutElementCollection to an array relies on a conversion that
			// LayoutElementCollection has to provide.
			return (ILayoutElement[]) InternalGetLayoutElements();
		}
		
		/// <summary>
		/// The Id of this element, suitable for use in script
		/// </summary>
		/// <returns>Script-enabled ID</returns>
		public override string GetScriptId()
		{
			// ":-" in the parent's UniqueID becomes "/"; a parent UniqueID of "q1:-g2" with Id "a"
			// gives getanswer('q1/g2','a').
			return "getanswer('" + this.Parent.UniqueID.Replace(":-", "/") + "','" + this.Id +"')" ;
		}
		
		/// <summary>
		/// Serializer function to serialize this object
		/// </summary>
		/// <param name="info">The info to serialize</param>
		/// <param name="context">The context to serialize</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info,context);

			info.AddValue("_coreLayoutElement", LayoutElementSerializer.Serialize(_coreLayoutElement));
			info.AddValue("_labelExtenderElement", LayoutElementSerializer.Serialize(_labelExtenderElement));
			info.AddValue("_descriptionExtenderElement", LayoutElementSerializer.Serialize(_descriptionExtenderElement));
		}
		
		/// <summary>
		/// Explicit implementations let the label and description extenders share the
		/// ExtenderLayoutElement name while each maps to its own field.
		/// </summary>
		ILayoutExtenderElement IUsesLabelExtender.ExtenderLayoutElement
		{
			get
			{
				return LabelExtenderLayoutElement;
			}
			set
			{
				LabelExtenderLayoutElement = value;
			}
		}
		
		ILayoutExtenderElement IUsesDescriptionExtender.ExtenderLayoutElement
		{
			get
			{
				return DescriptionExtenderElement;
			}
			set
			{
				DescriptionExtenderElement = value;
			}
		}

		private LayoutElementCollection InternalGetLayoutElements()
		{
			LayoutElementCollection layoutElements = new LayoutElementCollection();
			// The core element is always added, even when it is null; the extenders are added only
			// when they are set.
			layoutElements.Add( CoreLayoutElement );
			if (LabelExtenderLayoutElement != null)
				layoutElements.Add(LabelExtenderLayoutElement);
			if (DescriptionExtenderElement != null)
				layoutElements.Add(DescriptionExtenderElement);
			return layoutElements;
		}
	}
}

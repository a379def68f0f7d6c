/*
 * Base for text-style input elements of an interview design. It holds a default value, a three-way
 * required choice and optional label and description extender layout elements. Constructors fill
 * these from a backend QuestionnaireQuestion, from another text input element (cloning its
 * extenders onto this element), or from serialized data. ConvertToBackendObject writes the default
 * value and required choice back onto the question. The extenders are also reached through the
 * IUsesLabelExtender and IUsesDescriptionExtender interfaces and are appended to the element's
 * layout elements.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Zenleza.OC.Design.Common.CustomProperties;
using Zenleza.OC.Design.Interview.Business.Layout;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Interview.Questionnaire;

namespace Zenleza.OC.Design.Interview.Business
{
	[Serializable]
	public abstract class TextInputElementBase : InputElementBase, ITextInputElement, IUsesLabelExtender, IUsesDescriptionExtender
	{
		protected TextInputElementBase()
		{ }

		protected TextInputElementBase(string id, string name, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
			: base(id, name, container, defaultLayout)
		{ }
	
		protected TextInputElementBase(QuestionnaireQuestion backendQuestion, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
			: base(backendQuestion, container, defaultLayout)
		{
			// Validation is off while the backend values are assigned; each setter still raises
			// OnChanged.
			DisableValidation = true;
			// The default is read from DefaultAnswer, which ConvertToBackendObject fills along
			// with the custom OriginalDefault.
			DefaultValue = backendQuestion.DefaultAnswer;
			var customProperties = new QuestionCustomProperties(backendQuestion.CustomProperties);
			// The backend Required flag wins over the custom one, matching how
			// ConvertToBackendObject splits the choice.
			if (backendQuestion.Required)
			{
				Required = RequiredChoices.Required;
			}
			else if (customProperties.Required)
			{
				Required = RequiredChoices.ConditionalRequired;
			}
			else
			{
				Required = RequiredChoices.NotRequired;
			}            
			DisableValidation = false;
		}

		protected TextInputElementBase(ITextInputElement copyFrom)
			: base((IInputElement)copyFrom)
		{
			DisableValidation = true;
			DefaultValue = copyFrom.DefaultValue;
			Required = copyFrom.Required;
			// The same object is viewed through each extender interface to reach its two
			// explicitly implemented ExtenderLayoutElement properties.
			IUsesLabelExtender f = copyFrom;
			if (f.ExtenderLayoutElement != null)
			{
				// The extender is cloned with this element passed in rather than shared, so the
				// copy gets its own layout element.
				LabelExtenderLayoutElement = (ILayoutExtenderElement)((ILayoutElement)f.ExtenderLayoutElement).Clone(this);
			}

			IUsesDescriptionExtender e = copyFrom;
			if (e.ExtenderLayoutElement != null)
			{
				DescriptionExtenderElement = (ILayoutExtenderElement)((ILayoutElement)e.ExtenderLayoutElement).Clone(this);
			}
			DisableValidation = false;
		}

		protected TextInputElementBase(IInputElement copyFrom)
			: base(copyFrom)
		{ }
		
		protected TextInputElementBase(IVariableElement copyFrom)
			: base(copyFrom)
		{
			// Assigns the field directly, so no change notification is raised, unlike the
			// DefaultValue setter.
			_defaultValue = copyFrom.DefaultValue;
		}
		
		protected TextInputElementBase(IElement copyFrom)
			: base(copyFrom)
		{ }

		#region Serialization

		[SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
		[SuppressMessage("Microsoft.Usage", "CA2236:CallBaseClassMethodsOnISerializableTypes")]
		protected TextInputElementBase(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			_defaultValue = info.GetString("_defaultValue");
			_required = (RequiredChoices)info.GetValue("_required", typeof(RequiredChoices));
			// Extenders are stored as SerializedLayoutElement values and rebuilt with this element
			// passed to the deserializer; the key names must match GetObjectData.
			_labelExtenderElement = (ILayoutExtenderElement)LayoutElementSerializer.DeSerialize((SerializedLayoutElement)info.GetValue("_labelExtenderElement", typeof(SerializedLayoutElement)), this);
			_descriptionExtenderElement = (ILayoutExtenderElement)LayoutElementSerializer.DeSerialize((SerializedLayoutElement)info.GetValue("_descriptionExtenderElement", typeof(SerializedLayoutElement)), this);
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{

			base.GetObjectData(info, context);
			info.AddValue("_defaultValue", _defaultValue);
			info.AddValue("_required", _required);
			info.AddValue("_labelExtenderElement", LayoutElementSerializer.Serialize(_labelExtenderElement));
			info.AddValue("_descriptionExtenderElement", LayoutElementSerializer.Serialize(_descriptionExtenderElement));
		}
		#endregion
		#region IUsesLabelExtender Members
		
		private ILayoutExtenderElement _labelExtenderElement;

		public ILayoutExtenderElement LabelExtenderLayoutElement
		{
			get { return _labelExtenderElement; }
			set { _labelExtenderElement = value; }
		}
		

		#endregion

		#region IUsesDescriptionExtender Members
		private ILayoutExtenderElement _descriptionExtenderElement;

		public ILayoutExtenderElement DescriptionExtenderElement
		{
			get { return _descriptionExtenderElement; }
			set { _descriptionExtenderElement = value; }
		}
		#endregion

		#region Other Methods
		public override XsltReceiptDisplayType GetXsltReceiptDisplayType()
		{
			return XsltReceiptDisplayType.Question;
		}
		#endregion

		#region ITextInputElement Members

		private string _defaultValue = "";

		private RequiredChoices _required;

		/// <summary>
		/// Virtual so that subclasses can change how the default is stored; the base setter raises
		/// OnChanged.
		/// </summary>
		public virtual string DefaultValue
		{
			get { return _defaultValue; }
			set
			{
				_defaultValue = value;
				OnChanged(EventArgs.Empty);
			}
		}

		public RequiredChoices Required
		{
			get { return _required; }
			set
			{
				_required = value;
				OnChanged(EventArgs.Empty);
			}
		}

		#endregion

		#region Backend Object Conversion

		public override object ConvertToBackendObject()
		{
			QuestionnaireQuestion retval = (QuestionnaireQuestion)base.ConvertToBackendObject();
			// Only Required sets the backend flag; ConditionalRequired goes into the custom
			// properties, and NotRequired leaves both false.
			retval.Required = Required == RequiredChoices.Required;

			// The question's existing custom properties are parsed, updated with the required flag
			// and the default, and written back as a string.
			var customProperties = new QuestionCustomProperties(retval.CustomProperties)
			{
				Required = (Required == RequiredChoices.ConditionalRequired),
				OriginalDefault = DefaultValue,
			};

			retval.CustomProperties = customProperties.ToString();
			retval.DefaultAnswer = DefaultValue;

			return retval;
		}
		#endregion

		#region IUsesLabelExtender Members

		ILayoutExtenderElement IUsesLabelExtender.ExtenderLayoutElement
		{
			get
			{
				return this.LabelExtenderLayoutElement;
			}
			set
			{
				this.LabelExtenderLayoutElement = value;
			}
		}

		ILayoutExtenderElement IUsesDescriptionExtender.ExtenderLayoutElement
		{
			get
			{
				return this.DescriptionExtenderElement;
			}
			set
			{
				this.DescriptionExtenderElement = value;
			}
		}
		#endregion


		protected override LayoutElementCollection InternalGetLayoutElements()
		{
			// Extenders are appended after the base layout elements, label before description, and
			// only when they are set.
			var collection = base.InternalGetLayoutElements();

			if (this.LabelExtenderLayoutElement != null)
			{
				collection.Add(this.LabelExtenderLayoutElement);
			}
			if (this.DescriptionExtenderElement != null)
			{
				collection.Add(this.DescriptionExtenderElement);
			}

			return collection;
		}
	}
}

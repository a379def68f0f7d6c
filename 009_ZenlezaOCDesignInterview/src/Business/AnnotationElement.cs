/*
 * Models an annotation element of an interview design and converts it to and from the backend
 * QuestionnaireQuestion. It can be built new, from a backend question, by copying another element,
 * or through binary serialization. Each path fills the same two fields: the default value and the
 * three-way required choice. ConvertToBackendObject writes those fields back, splitting the
 * required choice over the question's Required flag and a flag in its custom properties, and the
 * backend constructor reads them the same way, so the choice survives a round trip. As a node it
 * accepts visitors but takes no children.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.CustomProperties;
using Zenleza.OC.Design.Common.Icons;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Interview.Questionnaire;

namespace Zenleza.OC.Design.Interview.Business
{
	[Serializable]
	[ElementMetadata(30, Shortcut.None)]
	public class AnnotationElement : InputElementBase, IAnnotationElement, ISerializable
	{
		#region Required

		/// <summary>
		/// Three-way choice. Only Required maps to the backend Required flag, while
		/// ConditionalRequired is kept in the question's custom properties.
		/// </summary>
		private RequiredChoices _required;

		public RequiredChoices Required
		{
			get { return _required; }
			set
			{
				_required = value;
				// This setter raises a change notification; the DefaultValue setter below does
				// not.
				OnChanged(EventArgs.Empty);
			}
		}
		#endregion

		#region Initial
		private string _defaultValue = "";
		#region Default

		public string DefaultValue
		{
			get { return _defaultValue; }
			set { _defaultValue = value; }
		}
		
		#endregion
		#endregion
	
		#region Constructors
		
		public AnnotationElement()
		{
		}

		public AnnotationElement(string id, string name, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
			: base(id, name, container, defaultLayout)
		{
			DisableValidation = false;
		}

		public AnnotationElement(QuestionnaireQuestion backendQuestion, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
			: base(backendQuestion, container, defaultLayout)
		{
			// Validation is switched off while properties are filled from the backend question and
			// switched back on at the end.
			DisableValidation = true;
			QuestionCustomProperties customProperties = new QuestionCustomProperties(backendQuestion.CustomProperties);

			DefaultValue = customProperties.OriginalDefault;
			// The backend Required flag wins over the custom-property flag: a question with both
			// set becomes Required, and only the custom flag alone gives ConditionalRequired.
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

			// The parsed custom properties are kept in Tag.
			Tag = customProperties;
			DisableValidation = false;
		}        

		public AnnotationElement(IAnnotationElement copyFrom):base((IInputElement)copyFrom)
		{
			DefaultValue = copyFrom.DefaultValue;
			Required = copyFrom.Required;
			DisableValidation = true;
			DisableValidation = false;
		}

		public AnnotationElement(IVariableElement copyFrom)
			: base(copyFrom)
		{
			DefaultValue = copyFrom.DefaultValue;
		}
		public AnnotationElement(IInputElement copyFrom)
			: base(copyFrom)
		{ }

		public AnnotationElement(IElement copyFrom)
			: base(copyFrom)
		{ }

		#endregion

		#region Serialization

		[SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
		[SuppressMessage("Microsoft.Usage", "CA2236:CallBaseClassMethodsOnISerializableTypes")]
		protected AnnotationElement(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// The key names read here must match the ones written by GetObjectData.
			_defaultValue = info.GetString("_defaultValue");
			_required = (RequiredChoices)info.GetValue("_required", typeof(RequiredChoices));
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{

			base.GetObjectData(info, context);
			info.AddValue("_defaultValue", _defaultValue);
			info.AddValue("_required", _required);
		}
		#endregion

		#region INode Members

		public override object Accept(NodeVisitor visitor, params object[] parameters)
		{
			return visitor.Visit(this, parameters);
		}

		#endregion

		#region Node Overrides

		public override bool CanAdd(Type o)
		{
			// Annotations hold no children, so every add or remove is refused.
			return false;
		}

		public override bool CanRemove(INode childnode)
		{
			return false;
		}

		public override bool CanRemove(NodeCollection childNodes)
		{
			return false;
		}

		public override string GetNodeTypeId()
		{
			return "annotation";
		}

		public override string GetInputElementDataTypeName()
		{
			return null;
		}
		#endregion

		#region Backend Object Conversion
		public override object ConvertToBackendObject()
		{
			// The base builds the question; this override adds the annotation type, the required
			// split, the default value and the variable name.
			QuestionnaireQuestion retval = (QuestionnaireQuestion)base.ConvertToBackendObject();
			retval.Type = "Annotation";
			retval.Required = Required == RequiredChoices.Required;
			retval.SetProjectVariable = true;

			QuestionCustomProperties customProperties = new QuestionCustomProperties(retval.CustomProperties);

			customProperties.OriginalDefault = DefaultValue;
			customProperties.AnnotationVariableName = VariableName;


			customProperties.Required = (Required == RequiredChoices.ConditionalRequired);
			// Height is stored as the control's height divided by the container's GridSizeY, e.g.
			// a height of 120 with GridSizeY 20 gives 6. It is left unchanged when the layout
			// element is not a Control.
			var ctl = this.CoreLayoutElement as Control;
			if (ctl != null)
			{
				var parent = this.FindContainer();
				customProperties.Height = ctl.Height / parent.GridSizeY;
			}
			retval.CustomProperties = customProperties.ToString();

			// The default is written both to DefaultAnswer and to the custom OriginalDefault,
			// which the backend constructor reads back.
			retval.DefaultAnswer = DefaultValue;

			return retval;
		}
		#endregion
	}
}

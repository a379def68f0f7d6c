/*
 * A variable input element carries a value type, a default value and a private flag, and its
 * children are options. Loading from a backend question maps the backend type string onto
 * VariableTypeChoices, reads the default answer and the private flag, and turns each answer into
 * an Option child. ConvertToBackendObject runs the base conversion, then appends the options as
 * answers, maps the type back to its string, and rewrites the custom properties to mark the
 * variable hidden. Binary serialization adds the three fields to what the base stores.
 */
namespace Zenleza.OC.Design.Interview.Business
{
	#region

	using System;
	using System.Runtime.Serialization;
	using Zenleza.OC.Design.Common;
	using Zenleza.OC.Design.Common.CustomProperties;
	using Zenleza.OC.Design.Common.Icons;
	using Zenleza.OC.Design.Interview.Business.Services;
	using Zenleza.OC.Design.Interview.Interface;
	using Zenleza.OC.Design.Interview.Interface.Layout;
	using Zenleza.OC.Design.Interview.Interface.Layout.Config;
	using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
	using Zenleza.OC.Interview.Questionnaire;

	#endregion

	[Serializable]
	[HelpIdAttribute("/Questionnaire_editor/09_The_New_Variable_Element.htm")]
	[ElementMetadata(30, System.Windows.Forms.Shortcut.None)]
	public class VariableElement : InputElementBase, IVariableElement
	{
		/// <summary>
		/// This holds the default value, which is also exported as OriginalDefault in the custom
		/// properties.
		/// </summary>
		private String _defaultValue = "";
		private VariableTypeChoices _type;
		private Boolean _private;

		/// <summary>
		/// Konstruktør for XSD
		/// </summary>
		public VariableElement()
		{
			// Only these two constructors set IncludeInSchema here.
			IncludeInSchema = false;
		}

		public VariableElement(String id, String name, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
			: base(id, name, container, defaultLayout)
		{
			IncludeInSchema = false;
		}

		/// <summary>
		/// for unserialization of the classes
		/// </summary>
		/// <param name="backendQuestion"></param>
		/// <param name="container"></param>
		/// <param name="defaultLayout"></param>
		public VariableElement(QuestionnaireQuestion backendQuestion, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
			: base(backendQuestion, container, defaultLayout)
		{
			DisableValidation = true;

			// Backend type strings map to enum members. "Numeric" maps to DeprecatedNumeric. Any
			// unlisted string, null included, falls to Text, so an unknown type "Foo" is later
			// exported as "Text".
			switch (backendQuestion.Type)
			{
				case "Integer":
					Type = VariableTypeChoices.Integer;
					break;
				case "Numeric":
					Type = VariableTypeChoices.DeprecatedNumeric;
					break;
				case "Decimal":
					Type = VariableTypeChoices.Decimal;
					break;
				case "Date":
					Type = VariableTypeChoices.Date;
					break;
				case "Email":
					Type = VariableTypeChoices.Email;
					break;
				case "Percentage":
					Type = VariableTypeChoices.Percentage;
					break;
				case "Currency":
					Type = VariableTypeChoices.Currency;
					break;
				case "PerMille":
					Type = VariableTypeChoices.PerMille;
					break;
				default:
					Type = VariableTypeChoices.Text;
					break;
			}

			DefaultValue = backendQuestion.DefaultAnswer;

			var customProps = new QuestionCustomProperties(backendQuestion.CustomProperties);
			Private = customProps.Private;

			// Each backend answer becomes an Option child, in the backend's order.
			foreach (QuestionnaireAnswer item in backendQuestion.Answers)
			{
				Children.Add(new Option(item));
			}

			DisableValidation = false;
		}

		/// <summary>
		/// Only DefaultValue is taken over. _type keeps the enum's default value and _private stays
		/// false.
		/// </summary>
		public VariableElement(ITextInputElement copyFrom)
			: base(copyFrom)
		{
			DisableValidation = true;
			DefaultValue = copyFrom.DefaultValue;
			DisableValidation = false;
		}

		public VariableElement(IVariableElement copyFrom)
			: base(copyFrom)
		{
			DisableValidation = true;
			// The copy taken from another variable brings over Type, DefaultValue and Private.
			Type = copyFrom.Type;
			DefaultValue = copyFrom.DefaultValue;
			Private = copyFrom.Private;
			DisableValidation = false;
		}

		/// <summary>
		/// Only what the base copy constructor copies is taken over. The variable fields keep their
		/// initial values.
		/// </summary>
		public VariableElement(IInputElement copyFrom)
			: base(copyFrom)
		{
		}

		public VariableElement(IElement copyFrom)
			: base(copyFrom)
		{
		}

		#region ISerializable Members

		/// <summary>
		/// Deserialization constructor
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected VariableElement(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// These key names must match those written in GetObjectData.
			_type = (VariableTypeChoices) info.GetValue("_type", typeof (VariableTypeChoices));
			_defaultValue = info.GetString("_defaultValue");
			_private = info.GetBoolean("_private");
		}

		/// <summary>
		/// Required for Serialization to work with the .NET Framework
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			info.AddValue("_type", _type);
			info.AddValue("_defaultValue", _defaultValue);
			info.AddValue("_private", _private);
		}

		#endregion

		#region Properties

		public VariableTypeChoices Type
		{
			get { return _type; }
			// Like DefaultValue and Private, setting Type raises a change notification.
			set
			{
				_type = value;
				OnChanged(EventArgs.Empty);
			}
		}

		public String DefaultValue
		{
			get { return _defaultValue; }
			set
			{
				_defaultValue = value;
				OnChanged(EventArgs.Empty);
			}
		}

		public Boolean Private
		{
			get { return _private; }
			set
			{
				_private = value;
				OnChanged(EventArgs.Empty);
			}
		}

		#endregion


		#region Methods

		public override string GetInputElementDataTypeName()
		{
			// This returns the enum member's name, which can differ from the backend string:
			// DeprecatedNumeric here, but "Numeric" in ConvertToBackendObject.
			return Type.ToString();
		}

		/// <summary>
		/// Convert an instance of this NetTE class to an instance of a JavaCollection (struct-class)
		/// </summary>
		/// <returns></returns>
		public override object ConvertToBackendObject()
		{
			// The base conversion runs first, and the option answers are appended after anything
			// it added.
			QuestionnaireQuestion qq = (QuestionnaireQuestion) base.ConvertToBackendObject();
			foreach (IOption item in Children)
			{
				qq.Answers.Add((QuestionnaireAnswer) ((Nodes.INode) item).ConvertToBackendObject());
			}

			// This is the inverse of the constructor's mapping. An enum value outside these cases
			// throws a NotImplementedException.
			switch (Type)
			{
				case VariableTypeChoices.Date:
					qq.Type = "Date";
					break;
				case VariableTypeChoices.Email:
					qq.Type = "Email";
					break;
				case VariableTypeChoices.Integer:
					qq.Type = "Integer";
					break;
				case VariableTypeChoices.Decimal:
					qq.Type = "Decimal";
					break;
				case VariableTypeChoices.DeprecatedNumeric:
					qq.Type = "Numeric";
					break;
				case VariableTypeChoices.Text:
					qq.Type = "Text";
					break;
				case VariableTypeChoices.Percentage:
					qq.Type = "Percentage";
					break;
				case VariableTypeChoices.Currency:
					qq.Type = "Currency";
					break;
				case VariableTypeChoices.PerMille:
					qq.Type = "PerMille";
					break;
				default:
					throw new NotImplementedException(String.Format("Unknown variable type: '{0}'", Type));
			}

			qq.DefaultAnswer = DefaultValue;

			// This starts from the custom-properties string produced by the base conversion and
			// writes the modified properties back over it.
			var qp = new QuestionCustomProperties(qq.CustomProperties);

			// An exported variable is always marked Hidden.
			qp.Hidden = true;
			qp.OriginalDefault = DefaultValue;
			qp.Private = Private;

			qq.CustomProperties = qp.ToString();

			return (qq);
		}

		public override bool CanAdd(Type o)
		{
			// Only options, or types implementing an interface named IOption, can be added.
			return (o == typeof (IOption) || (o.GetInterface("IOption") != null));
		}

		public override object Accept(NodeVisitor visitor, object[] parameters)
		{
			return visitor.Visit(this, parameters);
		}

		/// <summary>
		/// Removal of an option child is never vetoed.
		/// </summary>
		public override bool CanRemove(Nodes.INode childnode)
		{
			return true;
		}

		public override bool CanRemove(NodeCollection childNodes)
		{
			return true;
		}

		public override string GetNodeTypeId()
		{
			// The type id is "variable", not the data type name returned by
			// GetInputElementDataTypeName.
			return "variable";
		}

		#endregion
	}
}

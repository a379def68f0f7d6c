/*
 * Represents a drop-down question in the interview designer: a symbolic input whose option
 * children become the question's answers, plus an optional default text and label and description
 * layout extenders. Constructors pad the options to at least two by adding "id1"/"text1" and
 * "id2"/"text2", unless one is built with addOptions false, and CanRemove keeps that minimum.
 * ConvertToBackendObject emits a "Symbolic" question with display mode "DropDown" and enables the
 * default in the custom properties only for non-blank text; the backend-question constructor reads
 * the options and the default back. The two extenders are saved through LayoutElementSerializer,
 * added after the base layout elements, and exposed through explicit interface properties.
 */
namespace Zenleza.OC.Design.Interview.Business
{
  using System;

  using System.Runtime.Serialization;


  using Zenleza.OC.Design.Interview.Business.Layout;

  using Zenleza.OC.Design.Interview.Business.Nodes;
  using Zenleza.OC.Design.Interview.Business.Services;
  using Zenleza.OC.Design.Interview.Interface;
  using Zenleza.OC.Design.Interview.Interface.Layout;
  using Zenleza.OC.Design.Interview.Interface.Layout.Config;
  using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;
  using Zenleza.OC.Design.Interview.Interface.Nodes.Interview;
  using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
  using Zenleza.OC.Design.Common.CustomProperties;
  using Zenleza.OC.Design.Common;
  using Zenleza.OC.Interview.Questionnaire;

  [Serializable]
  [ElementMetadata(20, System.Windows.Forms.Shortcut.None)]
  [HelpId("/Questionnaire_editor/07_The_Drop_Down_Element.htm")]
  public class DropDownElement : SymbolicInputElementBase, IDropDownElement, IUsesLabelExtender, IUsesDescriptionExtender
  {
    private ILayoutExtenderElement _descriptionExtenderElement;
    /// <summary>
    /// Starts empty; an empty or blank value means no default is written to the backend.
    /// </summary>
    private string _defaultText = String.Empty;
    private ILayoutExtenderElement _labelExtenderElement;

    #region Construction

    public DropDownElement()
    {
      DisableValidation = true;
      _Init(true);
      DisableValidation = false;
    }

    public DropDownElement(String id, String name, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
      : base(id, name, container, defaultLayout)
    {
      DisableValidation = true;
      _Init(true);
      DisableValidation = false;
    }

    /// <summary>
    /// With addOptions false, the element gets no placeholder options.
    /// </summary>
    public DropDownElement(string ID, string name, ILayoutPositioner layoutContainer, Interface.Layout.Config.DefaultLayoutStore defaultLayout, bool addOptions)
      : base(ID, name, layoutContainer, defaultLayout)
    {
      DisableValidation = true;
      _Init(addOptions);
      DisableValidation = false;
    }

    public DropDownElement(QuestionnaireQuestion backendQuestion, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
      : base(backendQuestion, container, defaultLayout)
    {
      DisableValidation = true;
      // Add Backend nodes as option childs
      foreach (QuestionnaireAnswer answer in backendQuestion.Answers)
      {
        // Each backend answer becomes an Option child in answer order, before _Init pads the list.
        Children.Add(new Option(answer));
      }
      QuestionCustomProperties savedQcProperties = new QuestionCustomProperties(backendQuestion.CustomProperties);
      // The stored default text is loaded only when the default is enabled; a disabled default
      // loads as no default text, so saving does not enable it.
      if (savedQcProperties.Default.Enabled == true)
      {
        DefaultText = savedQcProperties.Default.Text;
      }
      else
      {
        DefaultText = String.Empty;
      }

      // Adds placeholders only when the question had fewer than two answers.
      _Init(true);
      DisableValidation = false;
    }

    /// <summary>
    /// Options are copied as from any symbolic input element; the default text is kept.
    /// </summary>
    public DropDownElement(IDropDownElement copyFrom)
      : this((ISymbolicInputElement)copyFrom)
    {
      DisableValidation = true;
      // Add values
      DefaultText = copyFrom.DefaultText;
      DisableValidation = false;
    }

    /// <summary>
    /// DefaultText starts empty, and options are copied and padded here directly rather than
    /// through _Init.
    /// </summary>
    public DropDownElement(ISymbolicInputElement copyFrom)
      : base(copyFrom)
    {
      DisableValidation = true;
      DefaultText = "";
      // Copy options
      foreach (IOption opt in ((INode)copyFrom).Children)
      {
        Children.Add(new Option(opt));
      }
      // Dropdown allways have atleast 2 items
      if (Children.Count == 0)
      {
        Children.Add(new Option("id1", "text1"));
      }
      if (Children.Count == 1)
      {
        Children.Add(new Option("id2", "text2"));
      }
      DisableValidation = false;
    }

    /// <summary>
    /// Only base properties are carried over, then _Init adds the two placeholder options.
    /// </summary>
    public DropDownElement(IInputElement copyFrom)
      : base(copyFrom)
    {
      DisableValidation = true;
      _Init(true);
      DisableValidation = false;
    }

    public DropDownElement(IElement copyFrom)
      : base(copyFrom)
    {
      DisableValidation = true;
      _Init(true);
      DisableValidation = false;
    }

    #region Serialization

    protected DropDownElement(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      _defaultText = info.GetString("_defaultText");
      // Both extenders are restored through LayoutElementSerializer with this element as owner,
      // mirroring GetObjectData.
      _labelExtenderElement = (ILayoutExtenderElement)LayoutElementSerializer.DeSerialize((SerializedLayoutElement)info.GetValue("_labelExtenderElement", typeof(SerializedLayoutElement)), this);
      _descriptionExtenderElement = (ILayoutExtenderElement)LayoutElementSerializer.DeSerialize((SerializedLayoutElement)info.GetValue("_descriptionExtenderElement", typeof(SerializedLayoutElement)), this);
    }

    #endregion

    #endregion

    #region IUsesLabelExtender Members

    public ILayoutExtenderElement LabelExtenderLayoutElement
    {
      get { return _labelExtenderElement; }
      set { _labelExtenderElement = value; }
    }

    #endregion

    #region IUsesDescriptionExtender Members

    public ILayoutExtenderElement DescriptionExtenderElement
    {
      get { return _descriptionExtenderElement; }
      set { _descriptionExtenderElement = value; }
    }

    #endregion

    #region ICollectionOption Members

    public override bool CanAdd(Type o)
    {
      // Accepts IOption itself or any type that implements an interface named IOption, looked up
      // by name through GetInterface.
      return (o == typeof(IOption) || o.GetInterface("IOption") != null);
    }

    public override bool CanRemove(INode childnode)
    {
      // Removing one child is allowed only if at least two remain, so 3 children allow it and 2 do
      // not.
      return (Children.Count > 2);
    }

    public override bool CanRemove(NodeCollection childNodes)
    {
      // The same minimum applies to batches: with 5 children, removing 3 leaves 2 and is allowed,
      // while removing 4 leaves 1 and is refused.
      return ((Children.Count - childNodes.Count) > 1);
    }

    #endregion

    #region Accept()

    public override object Accept(NodeVisitor visitor, object[] parameters)
    {
      return visitor.Visit(this, parameters);
    }

    #endregion

    #region IDropDownElement Members

    public string DefaultText
    {
      get { return _defaultText; }
      set
      {
        _defaultText = value;
        OnChanged(EventArgs.Empty);
      }
    }

    #endregion

    #region IInputElement Members

    public override string GetInputElementDataTypeName()
    {
      // Drop-down answers are reported with the Text data type.
      return "Text";
    }

    #endregion

    #region Backend

    public override object ConvertToBackendObject()
    {
      var question = (QuestionnaireQuestion)base.ConvertToBackendObject();
      question.Type = "Symbolic";
      question.DisplayMode = "DropDown";
      // Whitespace-only text counts as no default. Otherwise the text is stored untrimmed with
      // Default.Enabled set, and when there is no default the custom properties from the base
      // conversion are left as they are.
      if (DefaultText != null && DefaultText.Trim() != "")
      {
        QuestionCustomProperties qcProperties = new QuestionCustomProperties(question.CustomProperties);
        qcProperties.Default.Enabled = true;
        qcProperties.Default.Text = DefaultText;
        question.CustomProperties = qcProperties.ToString();
      }
      // Add option children
      foreach (IOption option in Children)
      {
        // Each option converts itself, so the answer order follows the child order.
        question.Answers.Add((QuestionnaireAnswer)((INode)option).ConvertToBackendObject());
      }
      return question;
    }

    #endregion

    #region Misc

    public override string GetNodeTypeId()
    {
      return "dropdown";
    }

    #region Serialization

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      // The extenders go through LayoutElementSerializer, and the keys must match those the
      // serialization constructor reads.
      info.AddValue("_labelExtenderElement", LayoutElementSerializer.Serialize(_labelExtenderElement));
      info.AddValue("_descriptionExtenderElement", LayoutElementSerializer.Serialize(_descriptionExtenderElement));
      info.AddValue("_defaultText", this._defaultText);
    }

    #endregion

    #region Explicit members

    /// <summary>
    /// Both extender interfaces declare ExtenderLayoutElement, so explicit implementations route
    /// each one to its own field.
    /// </summary>
    ILayoutExtenderElement IUsesLabelExtender.ExtenderLayoutElement
    {
      get { return LabelExtenderLayoutElement; }
      set { LabelExtenderLayoutElement = value; }
    }

    ILayoutExtenderElement IUsesDescriptionExtender.ExtenderLayoutElement
    {
      get { return DescriptionExtenderElement; }
      set { DescriptionExtenderElement = value; }
    }

    #endregion

    #endregion

    private void _Init(bool addOptions)
    {
      if (DefaultText == String.Empty)
      {
        DefaultText = "";
      }
      // The two checks run in sequence, so zero children get both placeholders and one child gets
      // only the second.
      if (addOptions == true)
      {
        if (Children.Count == 0)
        {
          Children.Add(new Option("id1", "text1"));
        }
        if (Children.Count == 1)
        {
          Children.Add(new Option("id2", "text2"));
        }
      }
    }

    #region ISimpleLayoutable Members

    protected override LayoutElementCollection InternalGetLayoutElements()
    {
      LayoutElementCollection elements = base.InternalGetLayoutElements();

      // Null extenders are skipped, and the label extender is added before the description
      // extender, after the base elements.
      if (LabelExtenderLayoutElement != null)
        elements.Add(LabelExtenderLayoutElement);

      if (DescriptionExtenderElement != null)
        elements.Add(DescriptionExtenderElement);

      return elements;
    }

    #endregion
  }
}

/*
 * Represents a code picker question in the interview designer. It holds an application name, a
 * custom URL, an icon, a width, a display mode, a position element and a field mapping. Every
 * property setter and every change to the mapping collection raises OnChanged, and setting Mode
 * also raises ModeChanged. ConvertToBackendObject writes these settings into the custom properties
 * of a QuestionnaireQuestion typed "CodePicker", and the backend-question constructor reads the
 * scalar settings back. Custom serialization saves each field by name, and the mapping's Changed
 * subscription is attached again in OnDeserialization because the serialization constructor
 * replaces the collection without subscribing to it.
 */
namespace Zenleza.OC.Design.Interview.Business
{
  using System;
  using System.Runtime.Serialization;
  using Zenleza.OC.Design.Interview.Business.Nodes;
  using Zenleza.OC.Design.Interview.Business.Services;
  using Zenleza.OC.Design.Interview.Interface.Nodes.Interview;
  using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
  using Zenleza.OC.Interview.Questionnaire;
  using Zenleza.OC.Design.Common.CustomProperties;
  using Zenleza.OC.Design.Common;
  using MapCollection = Zenleza.OC.Design.Interview.Business.Services.MapCollection;
  using ErrorCode = Zenleza.OC.Design.Interview.Business.Services.ErrorCode;

  [Serializable]
  [ElementMetadata(30, System.Windows.Forms.Shortcut.None)]
  [HelpId("/Questionnaire_editor/16_The_Data_Selector.htm")]
  public class CodepickerElement : ElementBase, ICodepickerElement
  {
    private string _applicationname = "";
    private string _customUrl;
    private string _icon = "";
    /// <summary>
    /// Readonly, so only constructors reassign it, and whichever instance is current must have its
    /// Changed event wired to OnMappingChanged, either by _Init or by OnDeserialization.
    /// </summary>
    private readonly MapCollection _mapping = new MapCollection();
    private ModeChoices _mode = ModeChoices.Window;
    private IElement _positionElement;
    /// <summary>
    /// -1 is the starting width, and the Width setter reports any value below -1.
    /// </summary>
    private int _width = -1;

    #region Construction

    /// <summary>
    /// Constructors set DisableValidation before their property assignments and clear it
    /// afterwards.
    /// </summary>
    public CodepickerElement()
    {
      DisableValidation = true;
      _Init();
      DisableValidation = false;
    }

    public CodepickerElement(string id, string name, Interface.Layout.ILayoutPositioner container, Interface.Layout.Config.DefaultLayoutStore defaultLayout)
      : base(id, name, container, defaultLayout)
    {
      DisableValidation = true;
      _Init();
      DisableValidation = false;
    }

    public CodepickerElement(ICodepickerElement copyFrom)
      : base(copyFrom)
    {
      DisableValidation = true;
      _Init();
      ApplicationName = copyFrom.ApplicationName;
      Icon = copyFrom.Icon;
      Mode = copyFrom.Mode;
      PositionElement = copyFrom.PositionElement;
      Width = copyFrom.Width;

      // Each map is wrapped in a new SimpleMap, so this element's mapping holds its own map
      // objects.
      foreach (IMap map in copyFrom.Mapping)
      {
        Mapping.Add(new SimpleMap(map));
      }
      DisableValidation = false;
    }

    public CodepickerElement(IElement copyFrom)
      : base(copyFrom)
    {
      DisableValidation = true;
      _Init();
      DisableValidation = false;
    }

    public CodepickerElement(QuestionnaireQuestion backendQuestion, Interface.Layout.ILayoutPositioner container, Interface.Layout.Config.DefaultLayoutStore defaultLayout)
      : base(backendQuestion, container, defaultLayout)
    {
      var cp = new QuestionCustomProperties(backendQuestion.CustomProperties);
      DisableValidation = true;
      ApplicationName = cp.ApplicationName;
      CustomUrl = cp.CustomUrl;
      Icon = cp.Icon;
      Width = cp.Width;
      // A missing mode keeps the Window default. Parsing ignores case, so the lower-case text
      // written by ConvertToBackendObject, such as "window", maps back to ModeChoices.Window,
      // while an unknown name makes Enum.Parse throw.
      if (cp.Mode != null)
      {
        Mode = (ModeChoices)Enum.Parse(typeof(ModeChoices), cp.Mode, true);
      }
      // A fresh empty mapping replaces the initialized one, and _Init forwards changes to this
      // collection to OnChanged.
      _mapping = new MapCollection();
      _Init();
      Tag = cp;

      var q2 = new QuestionCustomProperties(backendQuestion.CustomProperties);
      DisableValidation = false;
    }

    #region Serialization

    /// <summary>
    /// Does not subscribe to the restored mapping; OnDeserialization does that once the object
    /// graph is complete.
    /// </summary>
    protected CodepickerElement(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      _applicationname = info.GetString("_applicationname");
      _icon = info.GetString("_icon");
      _width = info.GetInt32("_width");
      _mode = (ModeChoices)info.GetValue("_mode", typeof(ModeChoices));
      _mapping = (MapCollection)info.GetValue("_mapping", typeof(MapCollection));
      _positionElement = (IElement)info.GetValue("_positionElement", typeof(IElement));
      // _customUrl is found by scanning the entries rather than with GetString, so data without
      // that entry loads with CustomUrl null instead of throwing.
      foreach (SerializationEntry entry in info)
      {
        if (entry.Name == "_customUrl")
        {
          _customUrl = (string)entry.Value;
        }
      }
    }

    #endregion

    #endregion

    #region Accept()

    public override object Accept(NodeVisitor visitor, object[] parameters)
    {
      return visitor.Visit(this, parameters);
    }

    #endregion

    public override object ConvertToBackendObject()
    {
      var question = (QuestionnaireQuestion)base.ConvertToBackendObject();

      question.Type = "CodePicker";
      var cp = new QuestionCustomProperties(question.CustomProperties);
      // A null application name is stored as an empty string, and other names are trimmed, so "
      // app " becomes "app".
      cp.ApplicationName = ApplicationName == null ? "" : ApplicationName.Trim();
      cp.CustomUrl = CustomUrl;
      cp.Icon = Icon;
      // Stored as the lower-cased enum name, so Window becomes "window".
      cp.Mode = Mode.ToString().ToLower();
      cp.Width = Width;
      foreach (IMap map in Mapping)
      {
        // Maps with no element are dropped, and each remaining element is referenced by its node
        // UniqueID.
        if (map.Element != null)
        {
          cp.Mapping.Add(cp.Mapping.CreateMap(((INode)map.Element).UniqueID, map.Field));
        }
      }
      if (PositionElement != null)
      {
        cp.PositionElement = ((INode)PositionElement).UniqueID;
      }
      question.CustomProperties = cp.ToString();
      return question;
    }

    #region ICollectionOption Members

    /// <summary>
    /// The picker has no child nodes that the editor may add or remove.
    /// </summary>
    public override bool CanAdd(Type o)
    {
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

    #endregion

    #region Properties

    public string ApplicationName
    {
      get { return _applicationname; }
      set
      {
        _applicationname = value;
        OnChanged(EventArgs.Empty);
      }
    }

    public string CustomUrl
    {
      get { return _customUrl; }
      set
      {
        _customUrl = value;
        OnChanged(EventArgs.Empty);
      }
    }

    public int Width
    {
      get { return _width; }
      set
      {
        // A value below -1 is reported through ValidationFailed, but it is still stored and still
        // raises OnChanged.
        if (value < -1)
        {
          ValidationFailed(ErrorCode.WidthLessThanEqualZero);
        }
        _width = value;
        OnChanged(EventArgs.Empty);
      }
    }

    public ModeChoices Mode
    {
      get { return _mode; }
      set
      {
        _mode = value;
        // ModeChanged listeners run before the general change notification.
        OnModeChanged(EventArgs.Empty);
        OnChanged(EventArgs.Empty);
      }
    }

    public IElement PositionElement
    {
      get { return _positionElement; }
      set
      {
        _positionElement = value;
        OnChanged(EventArgs.Empty);
      }
    }

    public string Icon
    {
      get { return _icon; }
      set
      {
        _icon = value;
        OnChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Read-only reference. Callers edit the collection itself, and those edits reach OnChanged
    /// through the Changed subscription.
    /// </summary>
    public MapCollection Mapping
    {
      get { return _mapping; }
    }

    #endregion

    #region ModeChanged

    public event EventHandler ModeChanged;

    #endregion

    #region Misc

    public override string GetNodeTypeId()
    {
      return "codepicker";
    }


    public override string GetDisplayText(DisplayTypeEnum displayType)
    {
      switch (displayType)
      {
        case DisplayTypeEnum.Default:
          // The default display text is the element Id; other display types fall back to the base.
          return Id;

        default:
          return base.GetDisplayText(displayType);
      }
    }

    #region Serialization

    public override void OnDeserialization(object sender)
    {
      base.OnDeserialization(sender);
      // Attaches change forwarding to the collection restored by the serialization constructor.
      _mapping.Changed += OnMappingChanged;
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      // Each key here must match the key the serialization constructor reads.
      info.AddValue("_applicationname", _applicationname);
      info.AddValue("_customUrl", _customUrl);
      info.AddValue("_icon", _icon);
      info.AddValue("_width", _width);
      info.AddValue("_mode", _mode);
      info.AddValue("_positionElement", _positionElement);
      info.AddValue("_mapping", _mapping);
    }

    #endregion

    private void _Init()
    {
      // Runs once per constructed instance, because a second call on the same collection would add
      // another handler and raise OnChanged twice per change.
      _mapping.Changed += OnMappingChanged;
    }

    private void OnMappingChanged(object sender, EventArgs e)
    {
      OnChanged(EventArgs.Empty);
    }

    protected void OnModeChanged(EventArgs e)
    {
      // The event is raised only when it has subscribers.
      if (ModeChanged != null)
      {
        ModeChanged(this, e);
      }
    }

    #endregion
  }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Xml;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.CustomProperties;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Formdata;
using Zenleza.OC.Design.Interview.Business.Properties;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Interview.Questionnaire;
using Zenleza.OC.OCMS.Localization;
using Attribute = System.Attribute;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Interview
{
  /// <summary>
  /// A questionnaire.
  /// </summary>
  [HelpId("/Questionnaire_editor/Questionnire.htm")]
  [Serializable]
  public class Questionnaire : RootnodeBase, IQuestionnaire
  {
    #region Fields (6) 

    /// <summary>
    /// Stays false unless set; when true the start page is skipped, and the flag is written out as
    /// SuppressStartPage by ConvertToBackendObject.
    /// </summary>
    private bool _suppressStartPage;
    private readonly MetaDataDictionary _metaData;
    /// <summary>
    /// Version of the running editor. A loaded questionnaire whose saved version is greater than
    /// this is rejected when the version check is requested.
    /// </summary>
    private readonly Version _currentVersion = Assembly.GetExecutingAssembly().GetName().Version;
    private readonly string _minimumBackendVersion = GetMinimumBackendVersion();
    private readonly string _minimumFrontendVersion = GetMinimumFrontendVersion();
    private bool _userCanChangePageOrder = true;
    private bool _userCanAddOrRemovePages = true;
    private string _formDataTargetNamespace = "tmp";
    /// <summary>
    /// A new questionnaire gets a random six-digit form id in the range 100000 to 999999. Loading
    /// from the backend replaces it with the stored id or the id parsed from the name.
    /// </summary>
    private uint _formId = (uint)new Random().Next(100000, 999999);
    private string _helpid = "";
    /// <summary>
    /// Starts as the running editor's version so that a new questionnaire counts as saved by this
    /// editor. It is overwritten on load and on every conversion to the backend format.
    /// </summary>
    private Version _savedVersion = Assembly.GetExecutingAssembly().GetName().Version;
    
    #endregion Fields 

    /// <summary>
    /// Default constructor
    /// </summary>
    public Questionnaire()
    {
      // Every constructor must set _metaData because the field is readonly and
      // ConvertToBackendObject enumerates it.
      _metaData = new MetaDataDictionary(MetaDataConstants.GetStaticDataMetaDataConstants());
    }

    /// <summary>
    /// Create a new questionnaire
    /// </summary>
    /// <param name="id">The id of the questionnaire.</param>
    /// <param name="text">The text of the questionnaire.</param>
    public Questionnaire(string id, string text): base(id, text, "")
    {
      _metaData = new MetaDataDictionary(MetaDataConstants.GetStaticDataMetaDataConstants());
    }

    /// <summary>
    /// Create a new questionnaire
    /// </summary>
    /// <param name="id">The id of the questionnaire.</param>
    /// <param name="text">The text of the questionnaire.</param>
    /// <param name="description">The description of the questionnaire.</param>
    public Questionnaire(string id, string text, string description) : base(id, text, description)
    {
      _metaData = new MetaDataDictionary(MetaDataConstants.GetStaticDataMetaDataConstants());
    }

    /// <summary>
    /// Creates a questionnaire from a backend document.
    /// </summary>
    /// <param name="backendQuestionnaire">The backend questionnaire.</param>
    /// <param name="contentId">The id of the questionnaire.</param>
    /// <param name="doVersionCheck">Check version or not</param>
    public Questionnaire(Zenleza.OC.Interview.Questionnaire.Questionnaire backendQuestionnaire, ContentId contentId, bool doVersionCheck)
      : base(backendQuestionnaire.Name, backendQuestionnaire.Text, backendQuestionnaire.Description)
    {
      // Validation is switched off while the properties are filled one by one, because the setters
      // raise change events on half-loaded state. It is switched back on at the end, but an
      // exception thrown before then leaves it off.
      DisableValidation = true;
      ContentId = contentId;
      var customProps = new QuestionnaireCustomProperties(backendQuestionnaire.CustomProperties);
      SuppressStartPage = backendQuestionnaire.SuppressStartPage;
      HelpID = customProps.HelpID;
      _minimumFrontendVersion = customProps.MinimumFrontendVersion;
      _minimumBackendVersion = customProps.MinimumBackendVersion;

      // Documents with no stored version are treated as 1.0. A malformed version string throws
      // here, since new Version rejects it.
      _savedVersion = string.IsNullOrEmpty(customProps.OcmsVersion) ?
          new Version(1, 0) :
          new Version(customProps.OcmsVersion);

      // A document saved by a newer editor is refused only when doVersionCheck is set. Otherwise
      // it loads and is written back with the current version.
      if (doVersionCheck && _savedVersion > _currentVersion)
        throw new InvalidQuestionnaireException(string.Format(Resources.QuestionnaireSavedByNewerVersion, backendQuestionnaire.Name));

      FormDataTargetNamespace = GetStringValueFromData("FormDataTargetNamespace", "tmp", backendQuestionnaire);

      // Names of the form OC_Q_<digits> supply the fallback form id. For example, "OC_Q_123456"
      // gives 123456. A stored "FormId" entry still takes precedence, and if neither is present
      // the random id is kept.
      var r = new Regex("^OC_Q_(?<formid>[0-9]+)$");
      Match m = r.Match(backendQuestionnaire.Name);
      string formIdStr = FormId.ToString(CultureInfo.InvariantCulture);
      if (m.Success)
      {
        formIdStr = m.Groups["formid"].Value;
      }
      // uint.Parse throws on a non-numeric value, or on a number above uint.MaxValue taken from
      // either the data or the name.
      FormId = uint.Parse(GetStringValueFromData("FormId", formIdStr, backendQuestionnaire));

      // The existence check comes first because a missing key yields null, and uint.Parse(null)
      // throws ArgumentNullException.
      if (ContainsMetaDataElement(backendQuestionnaire, "ExternalId"))
      {
            ExternalId = uint.Parse(GetObjectFromData("ExternalId", null, backendQuestionnaire));
      }
      // Both page-editing flags stay true unless the document stores them, and bool.Parse accepts
      // only "True" or "False" in any casing.
      if (ContainsMetaDataElement(backendQuestionnaire, "CanChangePageOrder"))
      {
        UserCanChangePageOrder = bool.Parse(GetStringValueFromData("CanChangePageOrder", null, backendQuestionnaire));
      }
      if (ContainsMetaDataElement(backendQuestionnaire, "UserCanAddOrRemovePages"))
      {
        UserCanAddOrRemovePages = bool.Parse(GetStringValueFromData("UserCanAddOrRemovePages", null, backendQuestionnaire));
      }

      // If the backend data cannot be read as XML, all preserved metadata is dropped and the
      // dictionary starts from the static constants only.
      try
      {
        IEnumerator<KeyValuePair<string, string>> enumerator = backendQuestionnaire.Data.GetEnumerator();
        _metaData = new MetaDataDictionary(enumerator, MetaDataConstants.GetStaticDataMetaDataConstants());
      }
      catch (XmlException)
      {
        _metaData = new MetaDataDictionary(MetaDataConstants.GetStaticDataMetaDataConstants());
      }

      DisableValidation = false;
    }

    /// <summary>
    /// Unreadable backend data (XmlException) is treated as if the key were absent.
    /// </summary>
    private static bool ContainsMetaDataElement(Zenleza.OC.Interview.Questionnaire.Questionnaire backendQuestionnaire, string key)
    {
      try
      {
        return backendQuestionnaire.Data.ContainsKey(key);
      }
      catch (XmlException)
      {
        return false;
      }
    }

	  /// <summary>
    /// Used for deserialization
    /// </summary>
	  public Questionnaire(SerializationInfo info, StreamingContext context)
    : base(info, context)
    {
      // Only these four fields are restored. The form id, the page-editing flags and the saved
      // version fall back to their initializer values. The minimum versions are recomputed from
      // the running assembly, not read from the stream.
      _suppressStartPage = info.GetBoolean("_suppressStartPage");
      _helpid = info.GetString("_helpid");
      _formDataTargetNamespace = info.GetString("_formDataTargetNamespace");
      _minimumFrontendVersion = GetMinimumFrontendVersion();
      _minimumBackendVersion = GetMinimumBackendVersion();
      _metaData = (MetaDataDictionary)info.GetValue("_metaData", typeof(MetaDataDictionary));
    }

    private static string GetStringValueFromData(string key, string defaultValue, Zenleza.OC.Interview.Questionnaire.Questionnaire questionnaire)
    {
      return GetObjectFromData(key, defaultValue, questionnaire);
    }

    /// <summary>
    /// Returns defaultValue when the key is absent or the data throws XmlException, so a null
    /// default can come back as null.
    /// </summary>
    private static string GetObjectFromData(string key, string defaultValue, Zenleza.OC.Interview.Questionnaire.Questionnaire questionnaire)
    {
      try
      {
        if (questionnaire.Data.ContainsKey(key))
          return questionnaire.Data[key];
        return defaultValue;
      }
      catch (XmlException)
      {
        return defaultValue;
      }
    }

    #region Properties (9)

    /// <summary>
    /// The minimum version of the frontend needed to execute this Questionnaire. Needn't always correspond to the version of ICFK the questionnaire was built with.
    /// </summary>
	[ReadOnly(true )]
    [LocalizedName("MinimumFrontendVersion_txt", typeof(Questionnaire))]
    [LocalizedDescription("MinimumFrontendVersion_desc", typeof(Questionnaire))]
    [LocalizedCategory("VersionData")]
    public string MinimumFrontendVersion
	{
      get { return _minimumFrontendVersion; }
    }

    /// <summary>
    /// The minimum ICFK-version of the backend needed to execute this Questionnaire. Needn't always correspond to the version of ICFK the questionnaire was built with.
    /// </summary>
    [LocalizedDescription("MinimumBackendVersion_desc", typeof(Questionnaire))]
    [ReadOnly(true)]
    [LocalizedName("MinimumBackendVersion_txt", typeof(Questionnaire))]
    [LocalizedCategory("VersionData")]
    public string MinimumBackendVersion
    {
      get { return _minimumBackendVersion; }
    }

    /// <summary>
    /// The id of the form according to hands on systems. 
    /// </summary>
    [LocalizedName("FormId_txt", typeof(Questionnaire))]
    [LocalizedDescription("FormId_desc", typeof(Questionnaire))]
    public uint FormId
    {
      get
      {
        return _formId;
      }
      set
      {
        _formId = value;
        OnChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Can pages be moved up or down.
    /// </summary>
    /// <param name="childNode">The node</param>
    ///
    /// <returns>
    ///   <see langword="true"/> if the nodes can be move; otherwise, <see langword="false"/>.
    /// </returns>
    public override bool CanMoveUpDown(INode childNode)
    {
      return UserCanChangePageOrder;
    }


    /// <summary>
    /// Can pages be moved up or down.
    /// </summary>
    /// <param name="childNodes">The nodes</param>
    ///
    /// <returns>
    ///   <see langword="true"/> if the nodes can be move; otherwise, <see langword="false"/>.
    /// </returns>
    public override bool CanMoveUpDown(NodeCollection childNodes)
    {
      return UserCanChangePageOrder;
    }

    /// <summary>
    /// Can type be added to this node
    /// </summary>
    /// <param name="o">The type to add</param>
    ///
    /// <returns>
    ///   <see langword="true"/> if types can be added; otherwise, <see langword="false"/>.
    /// </returns>
    public override bool CanAdd(Type o)
    {
      // Only pages can be added: the type must be IPage itself or implement an interface named
      // "IPage".
      return UserCanAddOrRemovePages && (o == typeof(IPage) || o.GetInterface("IPage") != null);
    }

    /// <summary>
    /// Can the node be removed
    /// </summary>
    /// <param name="childnode">The child to check</param>
    ///
    /// <returns>
    ///   <see langword="true"/> if nodes can be removed; otherwise, <see langword="false"/>.
    /// </returns>
    public override bool CanRemove(INode childnode)
    {
      //ensure that questionnaire always contains one page.
      return UserCanAddOrRemovePages && (Children.Count != 1 || Children[0] != childnode);

    }

    /// <summary>
    /// Can the node be removed
    /// </summary>
    /// <param name="childNodes">The childs to check</param>
    ///
    /// <returns>
    ///   <see langword="true"/> if nodes can be removed; otherwise, <see langword="false"/>.
    /// </returns>
    public override bool CanRemove(NodeCollection childNodes)
    {
      //ensure that the qquestionnaire always contains one page.
      return UserCanAddOrRemovePages && (Children.Count - childNodes.Count) >= 1;
    }

    /// <summary>
    /// Whether the user can change page order.
    /// This is used for setting the entire questionnaire readonly.
    /// </summary>
    [Browsable(false)]
    public bool UserCanChangePageOrder
    {
      get
      {
        return _userCanChangePageOrder;
      }
      set
      {
        _userCanChangePageOrder = value;
        OnChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Whether the user can add or remove pages.
    /// This is used for setting the entire questionnaire readonly.
    /// </summary>
    [Browsable(false)]
    public bool UserCanAddOrRemovePages
    {
      get
      {
        return _userCanAddOrRemovePages;
      }
      set
      {
        _userCanAddOrRemovePages = value;
        OnChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Whether the start page is suppressed.
    /// </summary>
    [Browsable(false)]
    public bool SuppressStartPage
    {
      get
      {
        return _suppressStartPage;
      }
      set
      {
        _suppressStartPage = value;
        OnChanged(EventArgs.Empty);
      }
    }


    /// <summary>
    /// The current id of the help information. 
    /// </summary>
    [LocalizedDescription("HelpID_desc", typeof(Questionnaire))]
    [DefaultValue("")]
    [LocalizedName("HelpID_txt", typeof(Questionnaire))]
    public string HelpID
    {
      get
      {
        return _helpid;
      }
      set
      {
        _helpid = value;
        OnChanged(EventArgs.Empty);
      }
    }


    /// <summary>
    /// The target namespace used for generating FormData
    /// </summary>
    [TypeConverter(typeof(QuestionnaireFormDataNamespaceTypeConverter))]
    [DefaultValue(null)]
    [LocalizedDescription("FormDataTargetNamespace_desc", typeof(Questionnaire))]
    [LocalizedName("FormDataTargetNamespace_txt", typeof(Questionnaire))]
    public string FormDataTargetNamespace
    {
      get { return _formDataTargetNamespace; }
      set
      {
        // Null is rejected, although a loaded document without the key gets "tmp".
        if (value == null)
          throw new ArgumentNullException("value");
        _formDataTargetNamespace = value;
        OnChanged(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Set the id for the broker rule that adopted the questionnaire.
    /// </summary>
    [Browsable(false)]
    public ContentId BrokerRuleId { get; set; }

    /// <summary>
    /// Get the version used when saving this questionnaire.
    /// </summary>
    [Browsable(false)]
    public Version SavedVersion { get { return _savedVersion;} }

    /// <summary>
    /// Get the version of the running editor.
    /// </summary>
    [Browsable(false)]
    public Version CurrentVersion { get { return _currentVersion; } }
	
	#endregion Properties 

    /// <summary>
    /// Scans the questionnaire for all purposes in the questionnaire.
    /// </summary>
    /// <returns>The purposes used in the questionnaire</returns>
    public IEnumerable<string> GetAllUsedPurposesInQuestionnaire()
    {
      var foundPurposes = new Dictionary<string, string>();
      foreach (INode current in Preorder)
      {
        IEnumerable<string> purposes = current.GetUsedPurposes();
        foreach (string purpose in purposes)
        {
          // The dictionary only removes duplicates, so the order of the result is not guaranteed
          // to follow the tree order.
          if (!foundPurposes.ContainsKey(purpose))
            foundPurposes.Add(purpose, purpose);
        }
      }
      return foundPurposes.Keys;
    }

    /// <summary>
    /// Get all layoutcontainers in questionnaire.
    /// </summary>
    /// <returns>All layoutcontainers.</returns>
    public ILayoutableContainer[] GetLayoutableContainers()
    {
      var foundElements = new ArrayList();
   
      FindLayoutElements(foundElements, this);
      
      return (ILayoutableContainer[])foundElements.ToArray(typeof(ILayoutableContainer));
    }

    /// <summary>
    /// Get all pages in this questionnaire.
    /// </summary>
    /// <returns>All pages</returns>
    public IPage[] GetPages()
    {
      // Throws if any child is not an IPage.
      return (IPage[])Children.ToArray(typeof(IPage));
    }

    /// <summary>
    /// Convert to a rest object that can be passed as parameter in one of the ECM-services.
    /// </summary>
    /// <returns>The object - may throw exception if trying to convert an invalid questionnaire.</returns>
    public override object ConvertToBackendObject()
    {
      // Pending cached edits are flushed first so that the converted object reflects them.
      OnFlushCache();
      var result = new Zenleza.OC.Interview.Questionnaire.Questionnaire {
        Name = UniqueID,
        Description = Description,
        SuppressStartPage = SuppressStartPage,
        Text = Text,
        ITPartnerName = "Virk"
      };
      // Converting counts as saving: SavedVersion becomes the current editor version even if the
      // caller never stores the result.
      _savedVersion = _currentVersion;
      result.Data.Add("InterviewEditorVersion", _savedVersion.ToString());

      var customProperties = new QuestionnaireCustomProperties();
      customProperties.HelpID = HelpID;
      customProperties.MinimumFrontendVersion=GetMinimumFrontendVersion();
      customProperties.MinimumBackendVersion = GetMinimumBackendVersion();
      customProperties.OcmsVersion = string.Format("{0}.{1}.{2}.{3}",
              _savedVersion.Major,
              _savedVersion.Minor,
              _savedVersion.Build,
              _savedVersion.Revision);
      result.CustomProperties = customProperties.ToString();

      // These keys are written before the loop below, so a metadata entry with the same key
      // overwrites them.
      if (FormDataTargetNamespace != null)
        result.Data["FormDataTargetNamespace"] = FormDataTargetNamespace;
      result.Data["FormId"] = FormId.ToString(CultureInfo.InvariantCulture);
      result.Data["ExternalId"] = ExternalId.ToString(CultureInfo.InvariantCulture);
      result.Data["CanChangePageOrder"] = UserCanChangePageOrder.ToString();
      result.Data["UserCanAddOrRemovePages"] = UserCanAddOrRemovePages.ToString();
      if (BrokerRuleId != null)
      {
        result.Data["BrokerRuleContentId"] = BrokerRuleId.Name;
      }
      //Add the rest of the metadata
      foreach (KeyValuePair<string, string> info in _metaData)
      {
        // Entries with a null key or a null value are skipped.
        if (info.Key != null && info.Value != null)
          result.Data[info.Key] = info.Value;
      }
      return result;
    }

    /// <summary>
    /// Perform user-specialized tasks on each node.
    /// </summary>
    ///
    /// <param name="visitor">The node visitor.</param>
    /// <param name="parameters">Whatever parameters needed.</param>
    /// <returns>An object</returns>
    public  override object Accept(NodeVisitor visitor, object[] parameters)
	{
      return visitor.Visit((IQuestionnaire)this, parameters);
	}

    /// <summary>
    /// Gets all external resources linked to this node.
    /// </summary>
    /// <returns>An enumerable sequence with links to all externals</returns>
    public override IEnumerable<ContentId> GetExternalResources()
    {
      //we have to return node id of broker rule
      foreach (ContentId contentId in GetBaseExternalResources())
        yield return contentId;
      if(BrokerRuleId != null)
        yield return BrokerRuleId;
    }

    public override ICommand CreateCommand(string commandName)
    {
      if (commandName == "save")
      {
        // Saving is only offered when the questionnaire belongs to a content environment;
        // otherwise there is no save command.
        return ContentId.GetContentEnvironmentName()  != null ? (ICommand) new SaveQuestionnaireCommand(this) : null;
      }
      return base.CreateCommand(commandName);
    }

    /// <summary>
    /// Gets the id of this questionnaire.
    /// </summary>
    /// <returns>The string representation of type "questionnaire"</returns>
    public override string GetNodeTypeId()
    {
      return "questionnaire";
    }

    /// <summary>
    /// Get a dictionary with preserved metadata.
    /// </summary>
    [Browsable(false)]
    public MetaDataDictionary MetaData
    {
      get { return _metaData; }
    }

    #region Implementation 

    /// <summary>
    /// Wraps the base call so that the iterator above can use it; base access cannot be written
    /// directly inside the yield-based method.
    /// </summary>
    private IEnumerable<ContentId> GetBaseExternalResources()
    {
      return base.GetExternalResources();
    }

    /// <summary>
    /// Serializes a node so that it can be deserialized at a later time.
    /// </summary>
    ///
    /// <param name="info">The serialization info.</param>
    /// <param name="context">The serialization context.</param>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // Keys written here must match the names read back in the deserialization constructor.
      base.GetObjectData(info, context);
      info.AddValue("_suppressStartPage", _suppressStartPage);
     
      info.AddValue("_helpid", _helpid);
      info.AddValue("_formDataTargetNamespace", _formDataTargetNamespace);
      info.AddValue("_metaData", _metaData);
    }

    /// <summary>
    /// The search is depth-first and pre-order, so a container comes before its descendants.
    /// </summary>
    private static void FindLayoutElements(IList foundElements, INode current)
    {
      if (current is ILayoutableContainer)
      {
        foundElements.Add(current);
      }
      foreach (INode node in current.Children)
      {
        FindLayoutElements(foundElements, node);
      }
    }
    
    /// <summary>
    /// The calling assembly is read, not this class's own assembly. The method throws
    /// IndexOutOfRangeException when the calling assembly lacks the attribute.
    /// </summary>
    public static string GetMinimumFrontendVersion()
    {
      var version = (AssemblyMinimumFrontendVersionAttribute)
        Assembly.GetCallingAssembly().GetCustomAttributes(typeof (AssemblyMinimumFrontendVersionAttribute), false)[0];

      return version.Version;
    }
    public static string GetMinimumBackendVersion()
    {
      var version = (AssemblyMinimumBackendVersionAttribute)Assembly.GetCallingAssembly().GetCustomAttributes(typeof (AssemblyMinimumBackendVersionAttribute), false)[0];
      return version.Version;
    }

    #endregion Implementation 

    #region Migration 

    protected override bool OnPropertyConstructing(PropertyInfo property, ref bool readOnly, List<Attribute> properties)
    {

      // Adds localized name, description and category attributes for the base properties Text, Id
      // and Description. Other properties pass through unchanged.
      switch (property.Name)
      {
        case "Text":
          {
            properties.Add(new LocalizedNameAttribute("Text_txt", typeof(Questionnaire)));
            properties.Add(new LocalizedDescriptionAttribute("Text_desc", typeof(Questionnaire)));
            properties.Add(new LocalizedCategoryAttribute("BasicData"));
            break;
          }
        case "Id":
          {
            properties.Add(new LocalizedNameAttribute("ID_txt", typeof(Questionnaire)));
            properties.Add(new LocalizedDescriptionAttribute("ID_desc", typeof(Questionnaire)));
            properties.Add(new LocalizedCategoryAttribute("BasicData"));
            break;
          }
        case "Description":
          {
            properties.Add(new LocalizedNameAttribute("Description_txt", typeof(Questionnaire)));
            properties.Add(new LocalizedDescriptionAttribute("Description_desc", typeof(Questionnaire)));
            properties.Add(new LocalizedCategoryAttribute("BasicData"));
            break;
          }
      }
      return base.OnPropertyConstructing(property, ref readOnly, properties);
    }

    #endregion Migration
    }
}

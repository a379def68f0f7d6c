using System;
using System.ComponentModel;
using Zenleza.OC.Design.Common;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
  /// <summary>
  /// ContentId holds information about content that is locatable.  
  /// </summary>
  [Serializable]
  public sealed class ContentId : IEquatable<ContentId>
  {
    private readonly string _typeId;
    private Credentials _credentials;
    private string _description;
    private string _friendlyName;
    private string _location;

    private string _name;
    /// <summary>
    /// A new Guid is made for every instance and no constructor copies it, so a copy shares the
    /// name but not the UniqueId.
    /// </summary>
    private readonly Guid _uniqueId = Guid.NewGuid();

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="name">The name of the content.</param>
    /// <param name="typeId">The type id that the content is of.</param>
    /// <param name="copyFrom">Instance to copy attribute from.</param>
    public ContentId(string name, ContentTypeId typeId, ContentId copyFrom)
      : this(name, copyFrom)
    {
      // The copying constructor runs first. The given name and type then replace the copied ones,
      // and here a null name is rejected.
      if (name == null)
      {
        throw new ArgumentNullException("name");
      }
      if (typeId == null)
      {
        throw new ArgumentNullException("typeId");
      }
      _name = name;
      _typeId = typeId.ContentTypeName;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="name">The name of the content.</param>
    /// <param name="typeId">The type id that the content is of.</param>
    public ContentId(string name, ContentTypeId typeId)
    {
      if (typeId == null)
      {
        throw new ArgumentNullException("typeId");
      }
      // Unlike the constructor above, this one accepts a null name.
      _name = name;
      _typeId = typeId.ContentTypeName;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="name">The name of the content.</param>
    /// <param name="copyFrom">Instance to copy attribute from.</param>
    public ContentId(string name, ContentId copyFrom)
    {
      _name = name;
      if (copyFrom != null)
      {
        _friendlyName = copyFrom._friendlyName;
        _description = copyFrom._description;
        // Version and PropagateToChildren are not copied by either copying constructor.
        _typeId = copyFrom._typeId;
        _credentials = copyFrom._credentials;
        _location = copyFrom.Location;
      }
    }

    /// <summary>
    /// Returns a copy of ContentId
    /// </summary>
    /// <param name="copyFrom">The ContentId to be copied.</param>
    public ContentId(ContentId copyFrom)
    {
      if (copyFrom == null)
      {
        throw new ArgumentNullException("copyFrom");
      }
      _name = copyFrom._name;
      _friendlyName = copyFrom._friendlyName;
      _description = copyFrom._description;
      _typeId = copyFrom._typeId;
      _credentials = copyFrom._credentials;
      _location = copyFrom.Location;
    }

    internal Guid UniqueId
    {
      get { return _uniqueId; }
    }

    /// <summary>
    /// The type id of the content.
    /// </summary>
    [Browsable(false)]
    public ContentTypeId TypeId
    {
      // Only the type name string is stored, and a ContentTypeId is rebuilt from it on every read.
      get { return ContentTypeId.CreateContentTypeId(_typeId); }
    }

    /// <summary>
    /// The version of the content.
    /// </summary>
    [Browsable(false)]
    public string Version { get; set; }

    /// <summary>
    /// The name of the content, unique within its location.
    /// </summary>
    [ReadOnly(true)]
    public string Name
    {
      get { return _name; }
      set
      {
        _name = value;
        // Changed is raised on every assignment, even when the value is the same.
        OnChanged(System.EventArgs.Empty);
      }
    }

    /// <summary>
    /// The friendly name of the content.
    /// </summary>
    [Browsable(false)]
    public string FriendlyName
    {
      get { return _friendlyName; }
      set
      {
        _friendlyName = value;
        OnChanged(System.EventArgs.Empty);
      }
    }

    /// <summary>
    /// The description of the content.
    /// </summary>
    [Browsable(false)]
    public string Description
    {
      get { return _description; }
      set
      {
        _description = value;
        OnChanged(System.EventArgs.Empty);
      }
    }

    public bool PropagateToChildren { get; set; }

    /// <summary>
    /// The name of the content environment.
    /// </summary>
    public string GetContentEnvironmentName()
    {
      // Resolution goes through the shared factory instance, so a location with an unknown prefix
      // makes this throw.
      return Location == null ? null : ContentEnvironmentFactory.Instance.GetEnvironmentName(Location);
    }

    /// <summary>
    /// Where the content is located.
    /// </summary>
    [Browsable(false)]
    public string Location
    {
      get { return _location; }
      set
      {
        _location = value;
        OnChanged(System.EventArgs.Empty);
      }
    }

    /// <summary>
    /// The credentials used to access the content.
    /// </summary>
    public Credentials Credentials
    {
      set
      {
        _credentials = value;
        OnChanged(System.EventArgs.Empty);
      }
    }

    /// <summary>
    /// Returns true if this is a project template.
    /// </summary>
    [Browsable(false)]
    public bool IsTemplateId
    {
      get
      {
        string transport = GetContentEnvironmentName();
        return (transport != null && transport.StartsWith("template://", StringComparison.InvariantCultureIgnoreCase));
      }
    }

    /// <summary>
    /// An event raised when the ContentId instance is changed.
    /// </summary>
    [field: NonSerialized]
    public event EventHandler<System.EventArgs> Changed;

    /// <summary>
    /// The event field is not serialized, so a deserialized id starts with no subscribers.
    /// </summary>
    private void OnChanged(System.EventArgs e)
    {
      if (Changed != null)
      {
        Changed(this, e);
      }
    }

    /// <summary>
    /// Determines whether this object equals another object. Two
    /// object instance are considered to be equal if their Name
    /// propery are equal.
    /// </summary>
    /// <param name="obj">The other object.</param>
    /// <returns>true if the objects are equal.</returns>
    public override bool Equals(object obj)
    {
      if (obj == null)
      {
        return false;
      }
      if (this.GetType() != obj.GetType())
      {
        return false;
      }
      ContentId contentIdentifier = (ContentId)obj;
      // Only the names are compared here, with case-sensitive matching and type ignored. The typed
      // overload below also requires equal TypeId.
      return object.Equals(this.Name, contentIdentifier.Name);
    }

    /// <summary>
    /// Returns the hash code of this instance.
    /// </summary>
    /// <returns>The hash code.</returns>
    public override int GetHashCode()
    {
      return _name == null ? 0 : _name.GetHashCode();
    }

    /// <summary>
    /// Determines whether this object equals another object. Two
    /// object instance are considered to be equal if their Name
    /// and TypeId properties are equal.
    /// </summary>
    /// <param name="contentId">The other object.</param>
    /// <returns>true if the objects are equal.</returns>
    public bool Equals(ContentId contentId)
    {
      // Two ids with the same name but different types are equal through Equals(object) but not
      // through this overload.
      if (Name != contentId.Name)
      {
        return false;
      }
      if (TypeId != contentId.TypeId)
      {

        return false;
      }
      return true;
    }

    /// <summary>
    /// Creates a string that represents the Content identifier.
    /// </summary>
    /// <returns>A string.</returns>
    public override string ToString()
    {
      return String.Format("{0} - {1}", Name, GetContentEnvironmentName());
    }
  }
}

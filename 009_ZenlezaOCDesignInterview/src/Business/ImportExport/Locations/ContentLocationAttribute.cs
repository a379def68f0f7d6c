using System;

namespace Zenleza.OC.Design.Interview.Business.ImportExport.Locations
{
  /// <summary>
  /// Custom attribute used to signify a that a class represents a content location mechanism.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public class ContentLocationAttribute : Attribute
  {
    private string _displayName;
    private string _xmlName;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="xmlName">The name of the tag in the xml that is used to identify the content location type.</param>
    /// <param name="displayName">The display name of the content location type.</param>
    public ContentLocationAttribute(string xmlName, string displayName)
    {
      // The XML name must match the tag used in configuration XML to pick this location type.
      _xmlName = xmlName;
      _displayName = displayName;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="xmlName">The name of the tag in the xml that is used to identify the content location type.</param>
    public ContentLocationAttribute(string xmlName)
    {
      _xmlName = xmlName;
      // With only the XML name given, it doubles as the display name;
      // [ContentLocation("Database")] shows "Database".
      _displayName = xmlName;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public ContentLocationAttribute()
    {
    }

    /// <summary>
    /// The name of the tag in the xml that is used to identify the content location type.
    /// </summary>
    public string XmlName
    {
      // Stays null after the parameterless constructor unless it is set as a named argument.
      get { return _xmlName; }
      set { _xmlName = value; }
    }

    /// <summary>
    /// The display name of the content location type.
    /// </summary>
    public string DisplayName
    {
      get { return _displayName; }
      set { _displayName = value; }
    }
  }
}

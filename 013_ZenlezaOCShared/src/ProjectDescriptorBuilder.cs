/*
 * Assembles a ProjectDescriptor. The builder exposes a mutable property for each project field,
 * and ToProjectDescriptor copies their current values into an immutable descriptor. Fields never
 * set keep their type defaults: null, 0, false and DateTime.MinValue. The builder can be changed
 * and used again, and descriptors already emitted are not affected because they hold their own
 * copies of the values.
 */
using System;

namespace Zenleza.OC.Shared
{
  /// <summary>
  /// Read-only snapshot of a project's fields; everything is set once in the constructor and
  /// exposed only through getters.
  /// </summary>
  public class ProjectDescriptor
  {
    private readonly string _customProperties;
    private readonly DateTime _dateCreated;
    private readonly string _description;
    private readonly bool _done;
    /// <summary>
    /// Typed as object, so any kind of identifier is carried through exactly as given.
    /// </summary>
    private readonly object _id;
    private readonly string _name;
    private readonly int _status;
    private readonly string _text;

    public ProjectDescriptor(
      object id,
      string name,
      string text,
      string description,
      int status,
      string customProperties,
      bool done,
      DateTime dateCreated)
    {
      _id = id;
      _name = name;
      _text = text;
      _description = description;
      _status = status;
      _customProperties = customProperties;
      _done = done;
      _dateCreated = dateCreated;
    }

    public object ID
    {
      get { return _id; }
    }

    public string Name
    {
      get { return _name; }
    }

    public string Text
    {
      get { return _text; }
    }

    public string Description
    {
      get { return _description; }
    }

    public int Status
    {
      get { return _status; }
    }

    public string CustomProperties
    {
      get { return _customProperties; }
    }

    public bool Done
    {
      get { return _done; }
    }

    public DateTime DateCreated
    {
      get { return _dateCreated; }
    }
  }

  /// <summary>
  /// Mutable counterpart of ProjectDescriptor; every property is a plain get/set over its field,
  /// with no validation.
  /// </summary>
  public class ProjectDescriptorBuilder
  {
    private string _customProperties;
    private DateTime _dateCreated;
    private string _description;
    private bool _done;
    private object _id;
    private string _name;
    private int _status;
    private string _text;

    public object Id
    {
      get { return _id; }
      set { _id = value; }
    }

    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    public string Text
    {
      get { return _text; }
      set { _text = value; }
    }

    public string Description
    {
      get { return _description; }
      set { _description = value; }
    }

    public int Status
    {
      get { return _status; }
      set { _status = value; }
    }

    public string CustomProperties
    {
      get { return _customProperties; }
      set { _customProperties = value; }
    }

    public bool Done
    {
      get { return _done; }
      set { _done = value; }
    }

    public DateTime DateCreated
    {
      get { return _dateCreated; }
      set { _dateCreated = value; }
    }

    private void AssertIsReadyToEmitProjectDescriptor()
    {
    }

    /// <summary>
    /// Runs the readiness hook, then passes the fields by position. The order must match the
    /// descriptor constructor, because text, description and customProperties are all strings, and
    /// swapping them would still compile.
    /// </summary>
    public ProjectDescriptor ToProjectDescriptor()
    {
      AssertIsReadyToEmitProjectDescriptor();

      return new ProjectDescriptor(
        _id,
        _name,
        _text,
        _description,
        _status,
        _customProperties,
        _done,
        _dateCreated);
    }
  }
}

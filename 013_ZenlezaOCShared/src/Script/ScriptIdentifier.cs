/*
 * Serializable holder for a script's name; the parameterless constructor leaves Name null so a
 * serializer can create the object before filling it in.
 */
namespace Zenleza.OC.Shared.Script {
  using System;
  using System.Xml.Serialization;

  [Serializable]
  public sealed class ScriptIdentifier {
    private string _name;
    public ScriptIdentifier() : this(null) { }
    public ScriptIdentifier(string name) {
      this._name = name;
    }
    public string Name {
      get { return _name; }
      set { _name = value; }
    }
  }
}

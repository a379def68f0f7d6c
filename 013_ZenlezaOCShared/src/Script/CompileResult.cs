/*
 * Carries the outcome of compiling one script: whether it succeeded, the script's name, a message,
 * and whether a restart is needed. The class is marked serializable so it can be stored or passed
 * as a serialized object.
 */
namespace Zenleza.OC.Shared.Script {
  using System;

  [Serializable]
  public class CompileResult {
    private const string NullValueString = "(null)";
    private string scriptName;
    private bool success;
    private string message;
    private bool requiresRestart;


    /// <summary>
    /// The default result is a success with no name or message, which the main constructor turns
    /// into placeholders.
    /// </summary>
    public CompileResult() : this(true, null) { }
    public CompileResult(bool success, string scriptName)
      : this(success, scriptName, null) { }
    public CompileResult(bool success, string scriptName, string message)
      : this(success, scriptName, message, false) { }
    public CompileResult(bool success, string scriptName, string message, bool requiresRestart) {
      this.success = success;
      // The constructors replace a null name or message with "(null)", but the property setters
      // below store whatever they are given, including null.
      this.scriptName = scriptName ?? NullValueString;
      this.message = message ?? NullValueString;
      this.requiresRestart = requiresRestart;
    }

    public bool Success {
      get { return success; }
      set { success = value; }
    }
    public string ScriptName {
      get { return scriptName; }
      set { scriptName = value; }
    }
    public string Message {
      get { return message; }
      set { message = value; }
    }

    public bool RequiresRestart {
      get { return requiresRestart; }
      set { requiresRestart = value; }
    }
  }
}

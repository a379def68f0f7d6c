/*
 * Base exception for rule-parsing errors, with internal constructors so only code in the same
 * assembly can raise it; the protected constructor restores it on deserialization.
 */
namespace Zenleza.OC.Shared.Util {
  using System;
  using System.Runtime.Serialization;
  using System.Security.Permissions;

  public class RuleParserException : Exception {
    internal RuleParserException() { }
    internal RuleParserException(string msg) : base(msg) { }
    internal RuleParserException(string msg, int pos)
      : base(msg + " at position: " + pos) { }

    internal RuleParserException(string msg, Exception inner) : base(msg, inner) { }

    protected RuleParserException(SerializationInfo info, StreamingContext context) : base(info, context) { }

  }
}

/*
 * Rule-parser error subtype whose constructors pass straight to the base class's matching
 * constructors.
 */
namespace Zenleza.OC.Shared.Util {
  using System;
  using System.Runtime.Serialization;
  using System.Security.Permissions;

  public class MissingPurposeRulePurposeException : RuleParserException {
    public MissingPurposeRulePurposeException() { }
    public MissingPurposeRulePurposeException(string msg) : base(msg) { }
    /// <summary>
    /// Appends the position to the message, so ("bad", 7) gives "bad at position: 7".
    /// </summary>
    public MissingPurposeRulePurposeException(string msg, int pos) : base(msg + " at position: " + pos) { }


    public MissingPurposeRulePurposeException(string msg, Exception inner) : base(msg, inner) { }

    protected MissingPurposeRulePurposeException(SerializationInfo info, StreamingContext context) : base(info, context) { }

  }
}

/*
 * XML-serializable description of one comparison. FactorComparerWrapper holds a comparer type and
 * two FactorWrappers, each of which is a type tag plus text. GetStatement turns this into the
 * internal statement tree, and that tree renders the SQL. This conversion checks only the type
 * tags; the values are validated later, when the SQL is emitted.
 */
using System.Xml.Serialization;

namespace Zenleza.OC.Shared.ProjectSearcher
{
  /// <summary>
  /// A public wrapper class around sql queries.
  /// </summary>
  public class FactorComparerWrapper
  {
    private FactorComparerTypes _factorComparerType;
    private FactorWrapper _firstFactor;
    private FactorWrapper _secondFactor;

    /// <summary>
    /// The serialized element names (ComparerType, Factor1, Factor2) differ from the property
    /// names.
    /// </summary>
    [XmlElement("ComparerType")]
    public FactorComparerTypes FactorComparerType
    {
      get { return _factorComparerType; }
      set { _factorComparerType = value; }
    }

    [XmlElement("Factor1")]
    public FactorWrapper FirstFactor
    {
      get { return _firstFactor; }
      set { _firstFactor = value; }
    }

    [XmlElement("Factor2")]
    public FactorWrapper SecondFactor
    {
      get { return _secondFactor; }
      set { _secondFactor = value; }
    }

    /// <summary>
    /// EQUALS maps to an "=" comparison and LIKE to a "LIKE" comparison; any other value throws
    /// ProjectQueryException naming it. Both factors are converted again on every call.
    /// </summary>
    internal FactorComparerStatement GetStatement()
    {
      switch (_factorComparerType)
      {
        case FactorComparerTypes.EQUALS:
          return new EqualsFactorComparerStatement(
              _firstFactor.GetFactor(),
              _secondFactor.GetFactor());

        case FactorComparerTypes.LIKE:
          return new LikeFactorComparerStatement(
              _firstFactor.GetFactor(),
              _secondFactor.GetFactor());

        default:
          throw new ProjectQueryException(
              string.Format("Cannot emit FactorComparerStatement. FactorComparerType '{0}' does not have corresponding FactorComparer defined.",
              _factorComparerType));
      }
    }
  }

  public class FactorWrapper
  {
    private FactorTypes _factorType;
    private string _value;

    public FactorTypes FactorType
    {
      get { return _factorType; }
      set { _factorType = value; }
    }

    public string Value
    {
      get { return _value; }
      set { _value = value; }
    }

    /// <summary>
    /// Maps the tag to a leaf: QuotedConstant gives a string literal, UnquotedConstant a numeric
    /// literal, FastVariable a project-variable subquery and Column an aliased column; any other
    /// tag throws.
    /// </summary>
    internal Factor GetFactor()
    {
      switch (_factorType)
      {
        case FactorTypes.QuotedConstant:
          return new QuotedConstantFactor(_value);

        case FactorTypes.UnquotedConstant:
          return new UnquotedConstantFactor(_value);

        case FactorTypes.FastVariable:
          return new FastVariableFactor(_value);

        case FactorTypes.Column:
          return new ColumnFactor(_value);

        default:
          throw new ProjectQueryException(
              string.Format("Cannot emit Factor. FactorType '{0}' does not have corresponding Factor defined.",
              _factorType));
      }
    }
  }
}

/*
 * Object tree that renders a condition as SQL text. Statements (And, Or, Not, Equals, Like) wrap
 * themselves in parentheses and call ToSql on their operands, so grouping follows the tree shape
 * and does not depend on SQL precedence. Factors are the leaves. Comparers reach their factors
 * through the chain GetSqlForFactor, GetSqlForComparer, FormatSqlForFactor, which in the base
 * classes ends in factor.ToSql and gives subclasses override points. Each element validates its
 * parts only when ToSql runs and throws InvalidOperationException.
 */
namespace Zenleza.OC.Shared.ProjectSearcher
{
  /// <summary>
  /// A query element used to build Orisons Conference queries.
  /// </summary>
  public abstract class QueryElement
  {
    /// <summary>
    /// Produces a SQL string for the QueryElement.
    /// </summary>
    /// <returns></returns>
    public abstract string ToSql();
  }

  /// <summary>
  /// Base for complete conditions, which are what the And, Or and Not operations combine, as
  /// opposed to factors.
  /// </summary>
  public abstract class QueryStatement : QueryElement
  {
  }

  #region Private Classes

  /// <summary>
  /// Shared operand storage, set by the constructors and checked for null only when rendering.
  /// </summary>
  internal abstract class BinaryOperationStatement : QueryStatement
  {
    protected QueryStatement _firstStatement;
    protected QueryStatement _secondStatement;
  }

  internal abstract class UnaryOperationStatement : QueryStatement
  {
    protected QueryStatement _statement;
  }

  internal class AndBinaryOperationStatement : BinaryOperationStatement
  {
    private const string COMPARER_STR = "AND";

    public AndBinaryOperationStatement(
        QueryStatement firstStatement,
        QueryStatement secondStatement)
    {
      _firstStatement = firstStatement;
      _secondStatement = secondStatement;
    }

    /// <summary>
    /// Renders both operands inside one pair of parentheses, for example "((p.Status = 3) AND
    /// (p.Name LIKE 'A%'))".
    /// </summary>
    public override string ToSql()
    {
      if (_firstStatement == null)
      {
        throw new System.InvalidOperationException(
            "Cannot emit Sql string. First statement is null.");
      }

      if (_secondStatement == null)
      {
        throw new System.InvalidOperationException(
            "Cannot emit Sql string. Second statement is null.");
      }

      System.Text.StringBuilder sb = new System.Text.StringBuilder();

      sb.Append('(');
      sb.Append(_firstStatement.ToSql());
      sb.Append(' ');
      sb.Append(COMPARER_STR);
      sb.Append(' ');
      sb.Append(_secondStatement.ToSql());
      sb.Append(')');

      return sb.ToString();
    }
  }

  internal abstract class Factor : QueryElement
  {
    /// <summary>
    /// Second step of the rendering chain; it hands control back to the comparer so the comparer
    /// decides how this factor is formatted.
    /// </summary>
    public virtual string GetSqlForComparer(
        FactorComparerStatement comparer)
    {
      return comparer.FormatSqlForFactor(this);
    }
  }

  internal abstract class ConstantFactor : Factor
  {
    protected string _constantValue;

    public string ConstantValue
    {
      get { return _constantValue; }
      set { _constantValue = value; }
    }
  }

  internal abstract class FactorComparerStatement : QueryStatement
  {
    protected Factor _firstFactor;
    protected Factor _secondFactor;

    /// <summary>
    /// Entry point the comparers' ToSql uses for each side.
    /// </summary>
    public virtual string GetSqlForFactor(Factor factor)
    {
      return factor.GetSqlForComparer(this);
    }

    /// <summary>
    /// Final step of the chain; by default the factor is rendered unchanged.
    /// </summary>
    internal virtual string FormatSqlForFactor(Factor factor)
    {
      return factor.ToSql();
    }
  }

  internal class ColumnFactor : Factor
  {
    private string _columnName;
    /// <summary>
    /// Table alias placed before every column, so the enclosing query must define alias "p".
    /// </summary>
    private string _columnSqlPrefix = "p";

    public ColumnFactor(string columnName)
    {
      _columnName = columnName;
    }

    public string ColumnName
    {
      get { return _columnName; }
      set { _columnName = value; }
    }

    public override string ToSql()
    {
      if (_columnName == null)
      {
        throw new System.InvalidOperationException(
            "Cannot emit sql string. Column name is null.");
      }

      if (_columnName == string.Empty)
      {
        throw new System.InvalidOperationException(
            "Cannot emit sql string. Column name is empty.");
      }

      // Accepts either a bracketed name with no ']' inside, such as "[Date Created]", or a plain
      // identifier of letters, digits and underscores not starting with a digit, such as "Status".
      // Values like "a.b" or "Status; x" are rejected before they are concatenated into the SQL
      // text.
      if (!System.Text.RegularExpressions.Regex.IsMatch(
          _columnName, @"^(\[[^\]]+\]|[A-Za-z_][A-Za-z0-9_]*)$"))
      {
        throw new System.InvalidOperationException(
            "Cannot emit sql string. Column name is not a valid identifier.");
      }

      // "Status" becomes "p.Status".
      return string.Format(
          "{0}.{1}", _columnSqlPrefix, _columnName);
    }
  }

  internal class EqualsFactorComparerStatement : FactorComparerStatement
  {
    private const string COMPARER_STR = "=";

    public EqualsFactorComparerStatement(
        Factor firstFactor,
        Factor secondFactor)
    {
      _firstFactor = firstFactor;
      _secondFactor = secondFactor;
    }

    /// <summary>
    /// Requires both factors, then renders "(left = right)"; a Column "Status" and an Unquoted "3"
    /// give "(p.Status = 3)".
    /// </summary>
    public override string ToSql()
    {
      if (_firstFactor == null)
      {
        throw new System.InvalidOperationException(
            "Cannot emit Sql string. First factor is null.");
      }

      if (_secondFactor == null)
      {
        throw new System.InvalidOperationException(
            "Cannot emit Sql string. Second factor is null.");
      }

      System.Text.StringBuilder sb = new System.Text.StringBuilder();

      sb.Append('(');
      sb.Append(this.GetSqlForFactor(_firstFactor));
      sb.Append(' ');
      sb.Append(COMPARER_STR);
      sb.Append(' ');
      sb.Append(this.GetSqlForFactor(_secondFactor));
      sb.Append(')');

      return sb.ToString();
    }
  }

  internal class FastVariableFactor : Factor
  {
    protected string _fastVariableName;
    protected string _projectsSqlPrefix = "p";

    public FastVariableFactor(string fastVariableName)
    {
      _fastVariableName = fastVariableName;
    }

    public string FastVariableName
    {
      get { return _fastVariableName; }
      set { _fastVariableName = value; }
    }

    public override string ToSql()
    {
      if (_fastVariableName == null)
      {
        throw new System.InvalidOperationException(
            "Cannot emit sql string. Fast variable name is null.");
      }

      if (_fastVariableName == string.Empty)
      {
        throw new System.InvalidOperationException(
            "Cannot emit sql string. Fast variable name is empty.");
      }

      // Renders a correlated subquery that reads the variable's value for the outer row's project;
      // single quotes in the name are doubled, so O'Hara becomes 'O''Hara'.
      return string.Format(
          "(select VariableValue from ProjectVariables pv2 where VariableName = '{1}' and pv2.ProjectID = {0}.ProjectId)",
          _projectsSqlPrefix, _fastVariableName.Replace("'", "''"));
    }
  }

  internal class LikeFactorComparerStatement : FactorComparerStatement
  {
    private const string COMPARER_STR = "LIKE";

    public LikeFactorComparerStatement(
        Factor firstFactor,
        Factor secondFactor)
    {
      _firstFactor = firstFactor;
      _secondFactor = secondFactor;
    }

    /// <summary>
    /// Same shape as the equality comparison but with LIKE; any wildcards come from the second
    /// factor's text, such as a quoted 'A%'.
    /// </summary>
    public override string ToSql()
    {
      if (_firstFactor == null)
      {
        throw new System.InvalidOperationException(
            "Cannot emit Sql string. First factor is null.");
      }

      if (_secondFactor == null)
      {
        throw new System.InvalidOperationException(
            "Cannot emit Sql string. Second factor is null.");
      }

      System.Text.StringBuilder sb = new System.Text.StringBuilder();

      sb.Append('(');
      sb.Append(this.GetSqlForFactor(_firstFactor));
      sb.Append(' ');
      sb.Append(COMPARER_STR);
      sb.Append(' ');
      sb.Append(this.GetSqlForFactor(_secondFactor));
      sb.Append(')');

      return sb.ToString();
    }
  }

  internal class NotUnaryOperationStatement : UnaryOperationStatement
  {
    private const string COMPARER_STR = "NOT";

    public NotUnaryOperationStatement(QueryStatement statement)
    {
      _statement = statement;
    }

    /// <summary>
    /// Wrapping gives, for example, "(NOT (p.Status = 3))".
    /// </summary>
    public override string ToSql()
    {
      if (_statement == null)
      {
        throw new System.InvalidOperationException(
            "Cannot emit Sql string. Statement is null.");
      }

      System.Text.StringBuilder sb = new System.Text.StringBuilder();

      sb.Append('(');
      sb.Append(COMPARER_STR);
      sb.Append(' ');
      sb.Append(_statement.ToSql());
      sb.Append(')');

      return sb.ToString();
    }
  }

  internal class OrBinaryOperationStatement : BinaryOperationStatement
  {
    private const string COMPARER_STR = "OR";

    public OrBinaryOperationStatement(
        QueryStatement firstStatement,
        QueryStatement secondStatement)
    {
      _firstStatement = firstStatement;
      _secondStatement = secondStatement;
    }

    public override string ToSql()
    {
      if (_firstStatement == null)
      {
        throw new System.InvalidOperationException(
            "Cannot emit Sql string. First statement is null.");
      }

      if (_secondStatement == null)
      {
        throw new System.InvalidOperationException(
            "Cannot emit Sql string. Second statement is null.");
      }

      System.Text.StringBuilder sb = new System.Text.StringBuilder();

      sb.Append('(');
      sb.Append(_firstStatement.ToSql());
      sb.Append(' ');
      sb.Append(COMPARER_STR);
      sb.Append(' ');
      sb.Append(_secondStatement.ToSql());
      sb.Append(')');

      return sb.ToString();
    }
  }

  internal class QuotedConstantFactor : ConstantFactor
  {
    public QuotedConstantFactor(string constantValue)
    {
      _constantValue = constantValue;
    }

    public override string ToSql()
    {
      if (_constantValue == null)
      {
        throw new System.InvalidOperationException(
            "Cannot emit sql string. Constant value is null.");
      }

      // Wraps the value in single quotes and doubles embedded quotes, so it's becomes 'it''s'; an
      // empty value gives ''.
      return string.Format("'{0}'", _constantValue.Replace("'", "''"));
    }
  }

  internal class UnquotedConstantFactor : ConstantFactor
  {
    public UnquotedConstantFactor(string constantValue)
    {
      _constantValue = constantValue;
    }

    public override string ToSql()
    {
      if (_constantValue == null)
      {
        throw new System.InvalidOperationException(
            "Cannot emit sql string. Unquoted constant value is null.");
      }

      if (_constantValue == string.Empty)
      {
        throw new System.InvalidOperationException(
            "Cannot emit sql string. Unquoted constant value is empty.");
      }

      // Accepts an optional sign, digits with an optional decimal point and at least one digit
      // after it, and an optional exponent. "-12", "3.5", ".5" and "1e10" pass; "1.", "1,5" and
      // "abc" are rejected.
      if (!System.Text.RegularExpressions.Regex.IsMatch(
          _constantValue, @"^[-+]?[0-9]*\.?[0-9]+([eE][-+]?[0-9]+)?$"))
      {
        throw new System.InvalidOperationException(
            "Cannot emit sql string. Unquoted constant value is not numeric.");
      }

      // Emitted verbatim without quotes, since the regex has already limited it to a number.
      return _constantValue;
    }
  }

  #endregion
}

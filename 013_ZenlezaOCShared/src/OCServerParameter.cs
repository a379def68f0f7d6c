/*
 * Holds one named server parameter with an optional description and enforces length limits in its
 * setters; the public constructors assign through those setters, so an invalid name or value
 * throws OCServerParameterException during construction.
 */
namespace Zenleza.OC.Shared
{

  public class OCServerParameter
  {
    /// <summary>
    /// Stays null unless a description is supplied.
    /// </summary>
    private string parameterDescription = null;
    private string parameterName;
    private string parameterValue;

    /// <summary>
    /// Constructor is hidden.
    /// </summary>
    private OCServerParameter() { }

    public OCServerParameter(
        string name, string value)
      : this(name, value, null) { }

    public OCServerParameter(
        string name, string value, string description)
    {
      Name = name;
      Value = value;
      Description = description;
    }

    /// <summary>
    /// Name must be 1 to 250 characters; a 250-character name is accepted and a 251-character name
    /// throws.
    /// </summary>
    public string Name
    {
      get { return parameterName; }
      set
      {
        if (string.IsNullOrEmpty(value))
        {
          throw new OCServerParameterException(
              "Name cannot be null or empty");
        }

        if (value.Length > 250)
        {
          throw new OCServerParameterException(
              "Name cannot be more than 250 characters");
        }

        parameterName = value;
      }
    }

    /// <summary>
    /// Value must be 1 to 500 characters; null and empty both throw.
    /// </summary>
    public string Value
    {
      get { return parameterValue; }
      set
      {
        if (string.IsNullOrEmpty(value))
        {
          throw new OCServerParameterException(
              "Value cannot be null or empty");
        }

        if (value.Length > 500)
        {
          throw new OCServerParameterException(
              "Value cannot be more than 500 characters");
        }

        parameterValue = value;
      }
    }

    /// <summary>
    /// Description may be null or empty; otherwise it can be up to 2000 characters.
    /// </summary>
    public string Description
    {
      get { return parameterDescription; }
      set
      {
        if (!string.IsNullOrEmpty(value) &&
            value.Length > 2000)
        {
          throw new OCServerParameterException(
              "Description cannot be more than 500 characters");
        }

        parameterDescription = value;
      }
    }

  }

}

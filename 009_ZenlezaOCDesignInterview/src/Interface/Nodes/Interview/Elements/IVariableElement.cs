namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    /// <summary>
    /// Represents a variable element that holds a strong typed value.
    /// </summary>
    public interface IVariableElement : IInputElement, Layout.ILayoutable
    {
        /// <summary>
        /// Default value of the variable.
        /// </summary>
        string DefaultValue { get; set; }

        /// <summary>
        /// Specifies the type of the variable.
        /// </summary>
        VariableTypeChoices Type { get; set; }

        /// <summary>
        /// Indicates that the variable is private to the interview and hence
        /// not available as XML.
        /// </summary>
        bool Private { get; set; }
    }

    /// <summary>
    /// Defines the valid types for a variable element.
    /// </summary>
    [System.Serializable]
    public enum VariableTypeChoices
    {
        /// <summary>
        /// Defines a text element
        /// </summary>
        Text,

        /// <summary>
        /// Defines that the content of the input element should be bound
        /// only accepting numeric character without decimals.
        /// </summary>
        Integer,

        /// <summary>
        /// Defines that the content of the input element should be bound
        /// only accepting numeric characters and can contain decimals.
        /// </summary>
        Decimal,

        /// <summary>
        /// Defines that the content of the input element should be a date.
        /// </summary>
        Date,

        /// <summary>
        /// Defines that the content of the input element should be an email address.
        /// </summary>
        Email,

        /// <summary>
        /// Defines that the content of the input element should be bound
        /// only accepting numeric character and arbitritry, but fixed
        /// delimiters, e.g., 99-999-999.
        /// </summary>
        DeprecatedNumeric,

        /// <summary>
        /// Defines that the content of the input element should be bound
        /// only accepting percentage
        /// </summary>
        Percentage,

        /// <summary>
        /// Defines that the content of the input element should be bound
        /// only accepting currency values. Decimal value will be displayed
        /// based on currency rules.
        /// </summary>
        Currency,

        /// <summary>
        /// Defines that the content of the input element should be bound
        /// only accepting per mille values.
        /// </summary>
        PerMille
    }
}

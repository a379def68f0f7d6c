using System;
using Zenleza.OC.Design.Interview.Interface.Layout;

namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    /// <summary>
    /// Represents a label element.
    /// </summary>
    public interface ILabelElement : IElement, Layout.ILayoutable
    {
        /// <summary>
        /// This variable will in the export file contain the value entered in
        /// the bound text input element. If no text input element is bound, this element will be ignored.
        /// </summary>
        string VariableName { get; set; }

        /// <summary>
        /// Specifies the mode that this element will display its label.
        /// </summary>
        DisplayModeChoices DisplayMode { get; set; }

        /// <summary>
        /// Specifies the type of the label.
        /// </summary>
        LabelElementTypeChoices ElementType { get; set; }

        /// <summary>
        /// Specifies the number of decimal digits in the label.
        /// </summary>
        int DecimalDigit { get; set; }

        /// <summary>
        /// Indicates if label value contains thousand seperator char.
        /// </summary>
        bool IsThousandSeparator { get; set; }

        /// <summary>
        /// Specifies a custom format to be used with the label element if
        /// ElementType is a type with a custom format (ie. Date).
        /// </summary>
        string CustomFormat { get; set; }

        /// <summary>
        /// Raised after DisplayMode changes, so views showing the label can redraw.
        /// </summary>
        event EventHandler DisplayModeChanged;

        /// <summary>
        /// Raised after VariableName changes, so anything bound to the old name can follow the new
        /// one.
        /// </summary>
        event EventHandler VariableNameChanged;
    }

    /// <summary>
    /// Defines the valid types for a label element.
    /// </summary>
    [Serializable]
    public enum LabelElementTypeChoices
    {
        /// <summary>
        /// Defines a normal text element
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
        /// Deprecated - input type Number solely matching digits as well as "," and "."
        /// For backward compatibility only! Should be converted to INTEGER or DECIMAL.
        /// </summary>
        [Obsolete("Number is deprecated; use either integer or decimal")]
        DeprecatedNumber,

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

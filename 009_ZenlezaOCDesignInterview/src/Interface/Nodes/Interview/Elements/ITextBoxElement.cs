using System;
using System.ComponentModel;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;

namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    /// <summary>
    /// Represents a Text Input element.
    /// </summary>
    public interface ITextBoxElement : ITextInputElement, IUsesSelectorExtender, Layout.ILayoutable
    {
        /// <summary>
        /// Describes the elementType of this element.
        /// </summary>
        TextBoxElementTypeChoices ElementType { get; set; }

        /// <summary>
        /// Maximum allowed character count in the element.
        /// </summary>
        int MaxLength { get; set; }

        /// <summary>
        /// Gets or sets the validation descriptor.
        /// </summary>
        /// <value>The validation.</value>
        IValidationDescriptor Validation { get; set; }

        /// <summary>
        /// Gets or sets the picker.
        /// </summary>
        /// <value>The picker.</value>
        IPicker Picker { get; set; }

        /// <summary>
        /// Occurs when [picker changing].
        /// </summary>
        event CancelEventHandler PickerChanging;

        /// <summary>
        /// Occurs when [picker changed].
        /// </summary>
        event EventHandler PickerChanged;

        /// <summary>
        /// Number of decimal digit to be processed and displayed
        /// </summary>
        int DecimalDigit { get; set; }

        /// <summary>
        /// Enables or disables the processing and displaying of
        /// a thousand seperator character in the control.
        /// </summary>
        bool IsThousandSeparator { get; set; }

        /// <summary>
        /// Lets the developer specify a custom format
        /// to be used when processing a date element.
        /// </summary>
        string CustomFormat { get; set; }


        /// <summary>
        /// Text shown in the empty box as a hint; it is separate from DefaultValue, which is an
        /// actual value.
        /// </summary>
        string PlaceholderText { get; set; }
    }

    /// <summary>
    /// Defines the valid symbol types for a text box element.
    /// </summary>
    [Serializable]
    public enum TextBoxElementSymbolTypeChoices
    {
        /// <summary>
        /// No symbol is shown.
        /// </summary>
        None,

        /// <summary>
        /// A currency symbol is shown.
        /// </summary>
        Currency,

        /// <summary>
        /// A percentage symbol is shown.
        /// </summary>
        Percentage,

        /// <summary>
        /// A per mille symbol is shown.
        /// </summary>
        PerMille
    }

    /// <summary>
    /// Defines the valid types for a text box element.
    /// </summary>
    [Serializable]
    public enum TextBoxElementTypeChoices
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
        /// Defines that the content of the input element is a password and is masked.
        /// </summary>
        Password,

        /// <summary>
        /// Deprecated number type, kept for backward compatibility.
        /// </summary>
        DeprecatedNumber,

        /// <summary>
        /// Defines that the content of the input element should be bound
        /// only accepting percentage
        /// </summary>
        Percentage,

        /// <summary>
        /// Defines that the content of the input element should be bound
        /// only accepting currency values.
        /// </summary>
        Currency,

        /// <summary>
        /// Defines that the content of the input element should be bound
        /// only accepting per mille values.
        /// </summary>
        PerMille
    }
}

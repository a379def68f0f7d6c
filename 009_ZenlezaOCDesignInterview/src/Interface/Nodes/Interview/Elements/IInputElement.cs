namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    /// <summary>
    /// Represents a Text Input element.
    /// </summary>
    public interface IInputElement : IElement, Layout.ILayoutable
    {
        /// <summary>
        /// Name of the variable that holds the value of this element.
        /// </summary>
        string VariableName { get; set; }

        /// <summary>
        /// Indicates that a project variable is set to the value of VariableName.
        /// </summary>
        bool SetProjectVariable { get; set; }

        /// <summary>
        /// Indicates that a project variable is retreived with the value of VariableName.
        /// </summary>
        bool GetProjectVariable { get; set; }

        /// <summary>
        /// Indicates that a user variable is retreived with the value of VariableName.
        /// </summary>
        bool GetUserVariable { get; set; }

        /// <summary>
        /// Indicates that a user variable is set to the value of the inputelement. 
        /// </summary>
        bool SetUserVariable { get; set; }

        /// <summary>
        /// Indicates if this element can be edited or not.
        /// </summary>
        bool ReadOnly { get; set; }

        /// <summary>
        /// Set if the element should show defined icons, if icons are defined.
        /// </summary>
        bool ShowIcons { get; set; }

        /// <summary>
        /// Set if a export file should contain this inputelement or not.
        /// </summary>
        bool IncludeInSchema { get; set; }

        /// <summary>
        /// Name of the data type this input element holds, for use where the type must be reported
        /// as text.
        /// </summary>
        string GetInputElementDataTypeName();

        /// <summary>
        /// Null means the element has no decimal digit setting, as opposed to zero digits.
        /// </summary>
        int? GetInputElementNumberOfDecimalDigits();

        /// <summary>
        /// Null means the element has no thousand separator setting, as opposed to false.
        /// </summary>
        bool? ShowThousandSeperator();

        /// <summary>
        /// Text of a computed field for this element; the shown code places no rule on its content.
        /// </summary>
        string ComputedField { get; set; }
    }
}

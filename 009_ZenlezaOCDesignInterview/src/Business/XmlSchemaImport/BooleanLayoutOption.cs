namespace Zenleza.OC.Design.Interview.Business.XmlSchemaImport
{
    /// <summary>
    /// The field a boolean schema element becomes.
    /// </summary>
    public enum BooleanLayoutOption
    {
        CheckBox,
        DropDown,
        RadioButton
    }
}

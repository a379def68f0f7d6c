namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    /// <summary>
    /// Where a label takes the text it shows.
    /// </summary>
    [System.Serializable]
    public enum DisplayModeChoices
    {
        /// <summary>
        /// The label's own text.
        /// </summary>
        Static,

        /// <summary>
        /// The value of a project variable.
        /// </summary>
        GetFromProjectVariable,

        /// <summary>
        /// The value of a user variable.
        /// </summary>
        GetFromUserVariable
    }
}

namespace Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements
{
    /// <summary>
    /// Defines the ways content can be shown.
    /// </summary>
    [System.Serializable]
    public enum ModeChoices
    {
        /// <summary>
        /// Shown inline in the page.
        /// </summary>
        Inline,

        /// <summary>
        /// Shown in a popup.
        /// </summary>
        Popup,

        /// <summary>
        /// Shown in a separate window.
        /// </summary>
        Window
    }
}

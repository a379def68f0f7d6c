// Stands in for the CommandBar library's CommandBarStyle; only the style the designer uses.
namespace System.Windows.Forms
{
    /// <summary>
    /// How a command bar is shown.
    /// </summary>
    public enum CommandBarStyle
    {
        /// <summary>
        /// A tool bar with buttons and other controls.
        /// </summary>
        Toolbar
    }
}

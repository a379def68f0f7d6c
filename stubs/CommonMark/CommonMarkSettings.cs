// Stands in for CommonMark.NET's CommonMarkSettings: the rendering options that the designer sets.
namespace CommonMark
{
    /// <summary>
    /// Options for CommonMarkConverter. Default is shared, so callers change a Clone.
    /// </summary>
    public class CommonMarkSettings
    {
        private static readonly CommonMarkSettings _default = new CommonMarkSettings();

        public static CommonMarkSettings Default
        {
            get { return _default; }
        }

        /// <summary>
        /// When true, a single newline inside a paragraph is rendered as a line break.
        /// </summary>
        public bool RenderSoftLineBreaksAsLineBreaks { get; set; }

        public CommonMarkSettings Clone()
        {
            return (CommonMarkSettings)MemberwiseClone();
        }
    }
}

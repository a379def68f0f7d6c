// Stands in for CommonMark.NET's CommonMarkConverter; Markdig does the rendering.
using Markdig;

namespace CommonMark
{
    /// <summary>
    /// Renders Markdown as HTML.
    /// </summary>
    public static class CommonMarkConverter
    {
        public static string Convert(string source, CommonMarkSettings settings = null)
        {
            if (settings == null)
            {
                settings = CommonMarkSettings.Default;
            }
            MarkdownPipelineBuilder builder = new MarkdownPipelineBuilder();
            if (settings.RenderSoftLineBreaksAsLineBreaks)
            {
                builder.UseSoftlineBreakAsHardlineBreak();
            }
            return Markdown.ToHtml(source ?? string.Empty, builder.Build());
        }
    }
}

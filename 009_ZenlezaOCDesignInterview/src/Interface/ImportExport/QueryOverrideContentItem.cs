namespace Zenleza.OC.Design.Interview.Interface.ImportExport
{
    /// <summary>
    /// Asks whether an existing content item may be overwritten when saving.
    /// </summary>
    public delegate void QueryOverrideContentItem(object sender, QueryOverrideContentItemEventArgs e);
}

namespace Zenleza.OC.Design.Interview.Interface.Layout
{
    /// <summary>
    /// Status of a layout control kept in its control meta data ("status").
    /// </summary>
    public enum MetaDataStatus
    {
        Unchanged = 0,
        New = 1
    }
}

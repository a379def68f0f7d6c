// Part of the stand-in for the OC admin Transfer web service: a data source in its answers.
namespace OcServer.Services
{
    /// <summary>
    /// A data source with the names of its items, as the editor's drop-down lists read it.
    /// </summary>
    public class DataSourceAndDataItemsName
    {
        public string[] DataItemNameCollection;
        public string DataSourceName;
    }
}

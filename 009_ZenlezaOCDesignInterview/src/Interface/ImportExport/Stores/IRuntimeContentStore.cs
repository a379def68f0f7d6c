using Zenleza.OC.Design.Interview.Business.ImportExport;

namespace Zenleza.OC.Design.Interview.Interface.ImportExport.Stores
{
    /// <summary>
    /// A content store of a runtime (server) content environment, for one content type.
    /// </summary>
    public interface IRuntimeContentStore
    {
        /// <summary>
        /// The content type the store holds.
        /// </summary>
        ContentTypeId TypeId { get; }
    }
}

/*
 * Clipboard contract for node collections: it checks whether data can be copied and whether a
 * target node accepts copied or cut data, then stores data with its operation.
 */
namespace Zenleza.OC.OCMS.InterviewEditor
{
    #region
    using System.Windows.Forms;

    using Zenleza.OC.Design.Interview.Business.Nodes;
    using Zenleza.OC.Design.Interview.Business.Services;
    #endregion

    public enum CopyCutOperation { Copy, Cut }

    public interface IClipBoardMapper
    {
        #region Interface methods

        bool CanCopy(NodeCollection data);

        bool CanCopyOnto(INode target);

        bool CanCutOnto(INode target);

        /// <summary>
        /// Returns the stored nodes, and the out parameter reports whether they were copied or cut.
        /// </summary>
        NodeCollection GetData(out CopyCutOperation operation);

        void StoreData(NodeCollection data, CopyCutOperation operation);
        #endregion
    }
}

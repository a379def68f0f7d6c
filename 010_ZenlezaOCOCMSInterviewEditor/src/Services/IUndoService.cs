namespace Zenleza.OC.OCMS.InterviewEditor.Services
{
    #region

    using System.Collections;

    #endregion

    /// <summary>
    /// provides undo/redo support to the interview designer.
    /// </summary>
    public interface IUndoService
    {
        IList TransactionItems { get; }

        /// <summary>
        /// Resumes adding operations to TransactionItems; StopListening is its counterpart.
        /// </summary>
        void StartListening();

        /// <summary>
        /// stops the undo service from adding operations to the transaction items.
        /// </summary>
        void StopListening();
    }
}

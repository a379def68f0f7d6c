using System;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
    /// <summary>
    /// Outcome of saving one content item in a batch: whether it succeeded, and the message or
    /// exception when it did not.
    /// </summary>
    public class SaveItemResult
    {
        public SaveItemResult(ContentId id)
        {
            Id = id;
        }

        public ContentId Id { get; private set; }

        public bool Result { get; set; }

        public string Message { get; set; }

        public Exception Exception { get; set; }
    }
}

using System;
using Zenleza.OC.Design.Interview.Business.ImportExport;

namespace Zenleza.OC.Design.Interview.Business.Layout
{
    /// <summary>
    /// Reports the end of a resource download started for a layout element.
    /// </summary>
    public class AsyncDownloadResourceEventArgs : EventArgs
    {
        public AsyncDownloadResourceEventArgs(ContentId contentId, DownloadStatus status)
        {
            ContentId = contentId;
            Status = status;
        }

        public ContentId ContentId { get; private set; }

        public DownloadStatus Status { get; private set; }
    }
}

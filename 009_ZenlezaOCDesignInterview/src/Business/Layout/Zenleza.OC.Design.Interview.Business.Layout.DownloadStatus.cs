/*
 * States of a resource download, from in progress to several failure causes.
 */
namespace Zenleza.OC.Design.Interview.Business.Layout
{
    public enum DownloadStatus
    {
        Downloading,
        Downloaded,
        WrongUrl,
        RelativeUrlAndNoServer,
        CouldNotDownload
    }
}

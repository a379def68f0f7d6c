using System;

namespace Zenleza.OC.Design.Interview.Business.Layout
{
	/// <summary>
	/// Delegate for the ResourceDownloaded event in the DownloadManager
	/// </summary>
	public delegate void ResourceDownloadedEventHandler(object sender, AsyncDownloadResourceEventArgs e);
}

/*
 * Declares a handler signature that takes a sender and a DownloadEventArgs payload.
 */
namespace AldaRix.GameEngine
{
	public delegate void DownloaderEventHander(object sender, DownloadEventArgs e);
}

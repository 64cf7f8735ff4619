/*
 * Downloads RemotePath to LocalPath with a Downloader whose start, progress, abort and completion
 * events are wired to this class's handlers, and disposes the downloader once Download returns.
 */
namespace AppBuilder.Utils;

public class MyDownload
{
    public MyDownload()
    {
    }

    public void DownloadFile(string LocalPath, string RemotePath)
    {
        var download = new Downloader
        {
            LocalPath = LocalPath,
            SourcePath = RemotePath
        };

        // The handlers are attached before Download is called, so they are in place for every
        // event it raises.
        download.OnDownloadStarted += downloader_OnDownloadStarted;
        download.OnDownloadProgress += downloader_OnDownloadProgress;
        download.OnDownloadAborted += downloader_OnDownloadAborted;
        download.OnDownloadComplete += downloader_OnDownloadComplete;

        download.Download();
        download.Dispose();
    }


    public static void downloader_OnDownloadStarted(string file)
    {
    }

    public static void downloader_OnDownloadComplete(string file)
    {
    }


    private void downloader_OnDownloadProgress(string file, long ReceivedBytes, long TotalBytes)
    {
    }

    private void downloader_OnDownloadAborted(string file, long Errorcode, string Message)
    {
    }
}

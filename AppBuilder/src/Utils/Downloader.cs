/*
 * Streams the response for SourcePath into a new file at LocalPath in 64 KB chunks. It raises the
 * started event first, the progress event after each chunk, and then either the complete or the
 * aborted event. An exception from any step, from creating the request to writing the file, is
 * reported through the aborted event with its HResult and message rather than thrown.
 */
using System;
using System.IO;
using System.Net;

namespace AppBuilder.Utils
{
	/// <summary>
	/// Copies SourcePath (an http or file URL) to LocalPath, raising the events as it goes.
	/// </summary>
	public class Downloader : IDisposable
	{
		public delegate void DownloadStartedHandler(string file);
		public delegate void DownloadProgressHandler(string file, long ReceivedBytes, long TotalBytes);
		public delegate void DownloadAbortedHandler(string file, long Errorcode, string Message);
		public delegate void DownloadCompleteHandler(string file);

		public event DownloadStartedHandler OnDownloadStarted;
		public event DownloadProgressHandler OnDownloadProgress;
		public event DownloadAbortedHandler OnDownloadAborted;
		public event DownloadCompleteHandler OnDownloadComplete;

		public string LocalPath;
		public string SourcePath;

		public void Download()
		{
			OnDownloadStarted?.Invoke(SourcePath);
			try
			{
				using (WebResponse response = WebRequest.Create(SourcePath).GetResponse())
				using (Stream input = response.GetResponseStream())
				using (Stream output = File.Create(LocalPath))
				{
					byte[] buffer = new byte[65536];
					long received = 0;
					int count;
					while ((count = input.Read(buffer, 0, buffer.Length)) > 0)
					{
						output.Write(buffer, 0, count);
						received += count;
						// The running byte count is paired with ContentLength, which can be -1
						// when the response gives no length.
						OnDownloadProgress?.Invoke(SourcePath, received, response.ContentLength);
					}
				}
				// This is raised only after the using blocks have disposed the streams, so the
				// file is written and closed.
				OnDownloadComplete?.Invoke(SourcePath);
			}
			catch (Exception ex)
			{
				OnDownloadAborted?.Invoke(SourcePath, ex.HResult, ex.Message);
			}
		}

		public void Dispose()
		{
		}
	}
}

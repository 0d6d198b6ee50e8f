using System.Net;
using Shared.ServiceInterfaces;

namespace Shared.Droid.Services
{
	public class Downloader : IDownloader
	{
		/// <summary>
		/// Blocks until the file is written; a failed request throws to the caller.
		/// </summary>
		public void Download(string url, string file)
		{
			using (var client = new WebClient())
			{
				client.DownloadFile(url, file);
			}
		}
	}
}

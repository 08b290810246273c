/*
 * Stands in for the downloader in CheckUpdate tests. Each test sets Date, SubProducts, ErrorText
 * and UpdateAvailable directly. The download, form and process methods do nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FwUtils.Tests
{
	/// <summary>
	/// The calling application's downloader, as the test sets it: nothing is downloaded.
	/// </summary>
	public class FakeDownloader : IDownloader
	{
		public DateTime Date { get; set; }
		public Dictionary<string, SubProductsDescription> SubProducts { get; set; }
		public string DownloadedFileName { get; set; }
		public string ErrorText { get; set; }
		public bool UpdateLoaded { get; set; }
		public bool UpdateAvailable { get; set; }

		public void DownloadMlpUpdate()
		{
		}

		/// <summary>
		/// Always returns an empty array.
		/// </summary>
		public Task<byte[]> GetFileAsync()
		{
			return Task.FromResult(new byte[0]);
		}

		public void CancelDownload(Form form)
		{
		}

		public void CreateDownloaderFormAndLoad(DownloadTypeEnum update)
		{
		}

		public void RunProcess(DownloadTypeEnum processType, Form form = null)
		{
		}

		public void Dispose()
		{
		}
	}
}

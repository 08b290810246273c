/*
 * Declares immutable descriptions of sub-products and their hex revisions, an exception for
 * failures getting sub-products, and the contract a downloader implements. A
 * SubProductsDescription owns an array of HexDescription entries, and IDownloader exposes these
 * through a string-keyed SubProducts dictionary alongside download, load and cancel operations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Localization;

namespace FwUtils
{
	public class GetSubProductsException : ApplicationException
	{
		/// <summary>
		/// The argument is passed unchanged as the exception message and is not used as a format
		/// string.
		/// </summary>
		public GetSubProductsException(string format) : base(format)
		{
		}
	}

	public class SubProductsDescription
	{
		public DateTime Date { get; }
		public string Name {get; }
		public int Type {get; }
		public int SubType {get; }
		public string LocKey { get; }
		public SubProductsDescription(
			string name,
			DateTime date,
			int type,
			int subType,
			string locKey,
			IEnumerable<HexDescription> hexes)
		{
			Date = date;
			Name = name;
			Type = type;
			SubType = subType;
			LocKey = locKey;
			// ToArray enumerates the sequence once, so a deferred query runs here, and later
			// changes to the source don't affect Hexes; a null hexes throws ArgumentNullException.
			Hexes = hexes.ToArray();
		}
		public HexDescription[] Hexes { get; }
	}
	public class HexDescription
	{
		public int Revision { get; }
		public DateTime Date { get; }
		public int Order { get; }
		public string Patch { get; }
		public string Chip { get; }

		public HexDescription(int revision, DateTime date, int order, string patch, string chip)
		{
			Revision = revision;
			Date = date;
			Order = order;
			Patch = patch;
			Chip = chip;
		}
	}

	public delegate void DownloadChangeProgress(object sender, DownloadProgressChangedEventArgs e);

	public enum DownloadTypeEnum
	{
		Update,
		Download
	}

	public interface IDownloader: IDisposable
	{

		DateTime Date { get; }
		System.Collections.Generic.Dictionary<string, SubProductsDescription> SubProducts { get; }
		string DownloadedFileName { get; }
		string ErrorText { get; }

		void DownloadMlpUpdate();

		System.Threading.Tasks.Task<byte[]> GetFileAsync();

		void CancelDownload(Form form);

		bool UpdateLoaded { get; }

		bool UpdateAvailable { get; }
		void CreateDownloaderFormAndLoad(DownloadTypeEnum update);
		/// <summary>
		/// Callers may omit form, leaving it null.
		/// </summary>
		void RunProcess(DownloadTypeEnum processType, Form form = null);
	}
}

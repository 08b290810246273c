// Stand-in for the outside ZipStorer library, which no registry here serves: the members that
// FwUtils calls, built on System.IO.Compression.ZipArchive. Comments are accepted but not stored.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace FwCore.Compression
{
	public class ZipStorer : IDisposable
	{
		public enum Compression
		{
			Store,
			Deflate
		}

		public struct ZipFileEntry
		{
			public string FilenameInZip;
		}

		private readonly ZipArchive archive;

		private ZipStorer(Stream stream, ZipArchiveMode mode)
		{
			archive = new ZipArchive(stream, mode, true);
		}

		/// <summary>
		/// Starts a new zip in the stream; the stream stays open after Close.
		/// </summary>
		public static ZipStorer Create(Stream stream, string comment)
		{
			return new ZipStorer(stream, ZipArchiveMode.Create);
		}

		public static ZipStorer Open(Stream stream, FileAccess access)
		{
			return new ZipStorer(stream, access == FileAccess.Read ? ZipArchiveMode.Read : ZipArchiveMode.Update);
		}

		public void AddFile(Compression method, string path, string filenameInZip, string comment)
		{
			archive.CreateEntryFromFile(path, filenameInZip,
				method == Compression.Store ? CompressionLevel.NoCompression : CompressionLevel.Optimal);
		}

		public List<ZipFileEntry> ReadCentralDir()
		{
			return archive.Entries.Select(entry => new ZipFileEntry { FilenameInZip = entry.FullName }).ToList();
		}

		public bool ExtractFile(ZipFileEntry entry, Stream stream)
		{
			using (Stream entryStream = archive.GetEntry(entry.FilenameInZip).Open())
			{
				entryStream.CopyTo(stream);
			}
			return true;
		}

		/// <summary>
		/// Writes the central directory; calling it again does nothing.
		/// </summary>
		public void Close()
		{
			archive.Dispose();
		}

		public void Dispose()
		{
			Close();
		}
	}
}

// C1.C1Zip: a replacement of ComponentOne's zip library (C1.C1Zip), written for this project over
// System.IO.Compression. It holds only what GAGLibrary calls (GAGRelease.UnZIPSpec and Download):
// a C1ZipFile opened from a file or a stream, its Entries (each with FileName), ExtractFolder and Close.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace C1.C1Zip
{
	/// <summary>
	/// A zip archive opened for reading.
	/// </summary>
	public class C1ZipFile
	{
		private ZipArchive _archive;

		public C1ZipFile(string fileName) : this(File.OpenRead(fileName), true)
		{
		}

		public C1ZipFile(Stream stream) : this(stream, false)
		{
		}

		private C1ZipFile(Stream stream, bool ownStream)
		{
			try {
				_archive = new ZipArchive(stream, ZipArchiveMode.Read, !ownStream);
			} catch {
				if (ownStream) stream.Dispose();
				throw;
			}
			Entries = new C1ZipEntryCollection(_archive);
		}

		/// <summary>
		/// Entries of the archive.
		/// </summary>
		public C1ZipEntryCollection Entries { get; private set; }

		/// <summary>
		/// Closes the archive (and the file it was opened from).
		/// </summary>
		public void Close()
		{
			if (_archive != null) _archive.Dispose();
			_archive = null;
		}
	}

	/// <summary>
	/// One entry (a file or a folder) of a zip archive.
	/// </summary>
	public class C1ZipEntry
	{
		internal readonly ZipArchiveEntry Entry;

		internal C1ZipEntry(ZipArchiveEntry entry)
		{
			Entry = entry;
		}

		/// <summary>
		/// Path of the entry inside the archive.
		/// </summary>
		public string FileName
		{
			get { return Entry.FullName; }
		}
	}

	/// <summary>
	/// Entries of a zip archive.
	/// </summary>
	public class C1ZipEntryCollection : IEnumerable<C1ZipEntry>
	{
		private readonly List<C1ZipEntry> _entries = new List<C1ZipEntry>();

		internal C1ZipEntryCollection(ZipArchive archive)
		{
			foreach (ZipArchiveEntry entry in archive.Entries)
				_entries.Add(new C1ZipEntry(entry));
		}

		/// <summary>
		/// Extracts every entry into the folder, keeping the folders of the archive.
		/// </summary>
		public void ExtractFolder(string path)
		{
			foreach (C1ZipEntry entry in _entries) {
				string target = Path.Combine(path, entry.FileName);
				if (entry.FileName.EndsWith("/")) {
					Directory.CreateDirectory(target);
					continue;
				}
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				using (Stream source = entry.Entry.Open())
				using (FileStream file = File.Create(target))
					source.CopyTo(file);
			}
		}

		public IEnumerator<C1ZipEntry> GetEnumerator()
		{
			return _entries.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}

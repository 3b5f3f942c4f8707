/*
 * Extracts and builds zip archives with SharpZipLib on top of a FileManager. Extraction can
 * resume: getExtractedSize lists entries whose target already exists with the same uncompressed
 * size, and extractFile skips those names, writes the rest under outputPath and updates
 * longOperationState as it goes. The archive is deleted once every entry has been handled. Packing
 * names each entry by its parent folder plus its file name.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using System.Runtime.CompilerServices;
using Common;

public sealed partial class ZipManager_SharpZipLib : ZipManager
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public ZipManager_SharpZipLib(FileManager fileManager)
		: base(fileManager)
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override long getExtractedSize(string path, out List<string> terminated)
	{
		terminated = new List<string>();
		long size = 0L;
		string outputPath = Path.GetDirectoryName(path);
		using (var file = fileManager.OpenStreamRead(path))
		{
			var zipFile = new ZipFile(file);
			foreach (ZipEntry zipEntry in zipFile)
			{
				// Targets are resolved beside the archive, and equal size is the only completeness
				// test: a 4096-byte entry with a 4096-byte file on disk counts as done, while a
				// 1000-byte partial copy does not. Directory entries are never listed.
				string target = outputPath + "/" + zipEntry.Name;
				if (!zipEntry.IsDirectory && fileManager.FileExists(target) && fileManager.GetFileSize(target) == zipEntry.Size)
				{
					terminated.Add(zipEntry.Name);
					size += zipEntry.Size;
				}
			}
			zipFile.Close();
		}
		return size;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void extractFile(string file, string outputPath, List<string> terminated)
	{
		ZipFile zipFile = null;
		try
		{
			using (var stream = fileManager.OpenStreamRead(file))
			{
				zipFile = new ZipFile(stream);
				// The total counts every entry, including those skipped as already extracted, so
				// progress stays below 1 until the final assignment. With 1000 bytes in total and
				// 400 skipped, the last chunk leaves the value at 0.6.
				long size = zipFile.Cast<ZipEntry>().Sum(e => e.Size);
				long extracted = 0L;
				longOperationState = 1E-07f;
				foreach (ZipEntry zipEntry in zipFile)
				{
					if (!zipEntry.IsDirectory)
					{
						bool done = false;
						foreach (string item in terminated)
						{
							// Names are compared case-sensitively, so an entry listed with
							// different casing is extracted again.
							if (string.Compare(item, zipEntry.Name, false) == 0)
							{
								done = true;
								break;
							}
						}
						if (!done)
						{
							// Each entry's resolved path must lie under outputPath. A name such as
							// "../x.txt" aborts the whole extraction with InvalidDataException,
							// and files already written stay on disk.
							if (!IsInsideFolder(outputPath, zipEntry.Name))
							{
								throw new InvalidDataException("Zip entry points outside the output folder: " + zipEntry.Name);
							}
							// Parent folders are created first because CreateFile does not create
							// them. An entry at the archive root gives a path ending in "/".
							string path = outputPath + "/" + Path.GetDirectoryName(zipEntry.Name);
							fileManager.CreateDirectory(path);
							using (var output = fileManager.CreateFile(outputPath + "/" + zipEntry.Name))
							{
								using (var input = zipFile.GetInputStream(zipEntry))
								{
									// The buffer is as large as the whole uncompressed entry, and
									// a zero-size entry gets an empty buffer and writes nothing.
									byte[] buffer = new byte[zipEntry.Size];
									int read;
									while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
									{
										output.Write(buffer, 0, read);
										extracted += read;
										// Until a byte is counted, or when the total is 0, the
										// value stays at 1E-07, which also avoids dividing by
										// zero.
										longOperationState = (float)(extracted < 1 ? 1E-07 : 1.0 * extracted / size);
									}
								}
							}
						}
					}
					else
					{
						if (!IsInsideFolder(outputPath, zipEntry.Name))
						{
							throw new InvalidDataException("Zip entry points outside the output folder: " + zipEntry.Name);
						}
						fileManager.CreateDirectory(outputPath + "/" + zipEntry.Name);
						longOperationState = (float)(extracted < 1 ? 1E-07 : 1.0 * extracted / size);
					}
				}
				zipFile.Close();
				longOperationState = 1f;
				stream.Close();
				// The archive is deleted only after all entries are written and the streams are
				// closed; any exception skips this step.
				fileManager.DeleteFile(file);
			}
		}
		catch (Exception ex)
		{
			if (zipFile != null)
			{
				// By now the using block has disposed the stream, and clearing IsStreamOwner lets
				// Close release the ZipFile without closing that stream again. The exception is
				// then thrown on.
				zipFile.IsStreamOwner = false;
				zipFile.Close();
			}
			throw ex;
		}
	}

	private static bool IsInsideFolder(string outputPath, string entryName)
	{
		// Both paths go through GetFullPath so ".." segments are resolved, and the trailing
		// separator on the base stops a sibling folder such as "out2" from matching "out". With
		// outputPath "out", "sub/a.txt" is accepted and "../a.txt" is rejected.
		string basePath = Path.GetFullPath(outputPath + "/");
		string fullPath = Path.GetFullPath(outputPath + "/" + entryName);
		return fullPath.StartsWith(basePath, StringComparison.Ordinal);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void packFolders(string outputFile, List<string> folders, bool ignore_empty_folders)
	{
		using (var memoryStream = new MemoryStream())
		{
			using (var zipOutputStream = new ZipOutputStream(memoryStream))
			{
				CompressFolders(folders, zipOutputStream, ignore_empty_folders);
				zipOutputStream.Flush();
				zipOutputStream.Finish();
				// The archive is built entirely in memory and copied out only after Finish has
				// written the zip directory, so a compression failure happens before the output
				// file is opened.
				byte[] buffer = memoryStream.ToArray();
				memoryStream.Close();
				using (var stream = fileManager.OpenStreamWrite(outputFile, FileMode.Create))
				{
					stream.Write(buffer, 0, buffer.Length);
					stream.Close();
					zipOutputStream.Close();
					memoryStream.Close();
				}
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void packFile(string zipFileName, string fileToZip)
	{
		using (var input = fileManager.OpenStreamRead(fileToZip))
		{
			using (var output = fileManager.OpenStreamWrite(zipFileName, FileMode.Create))
			{
				using (var zipOutputStream = new ZipOutputStream(output))
				{
					// Level 0 stores the file uncompressed, and the entry carries only the file
					// name and the current local time.
					zipOutputStream.SetLevel(0);
					var entry = new ZipEntry(Path.GetFileName(fileToZip)) { DateTime = DateTime.Now };
					zipOutputStream.PutNextEntry(entry);
					byte[] buffer = new byte[2048];
					int read;
					while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
					{
						zipOutputStream.Write(buffer, 0, read);
					}
					zipOutputStream.Finish();
					zipOutputStream.Close();
					output.Close();
					input.Close();
				}
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void CompressFolders(List<string> folders, ZipOutputStream s, bool ignore_empty_folders)
	{
		for (int i = 0; i < folders.Count; i++)
		{
			string curFilename = folders[i];
			// Any path that is not an existing directory is treated as a file, so a missing path
			// fails when AddFile opens it.
			if (!fileManager.DirectoryExists(curFilename))
			{
				AddFile(s, curFilename);
			}
			else
			{
				AddFolder(s, curFilename, ignore_empty_folders);
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void AddFile(ZipOutputStream s, string filename)
	{
		string parentName = Directory.GetParent(filename).Name;
		using (var file = fileManager.OpenStreamRead(filename))
		{
			// This substring equals Path.GetFileName(filename). The entry name is the parent
			// folder, a backslash and that name, so "saves/slot1/game.dat" becomes
			// "slot1\game.dat".
			string name = filename.Substring(filename.Length - Path.GetFileName(filename).Length);
			ZipEntry entry = new ZipEntry(parentName + "\\" + name);
			entry.DateTime = fileManager.GetLastWriteTime(filename).DateTime;
			s.PutNextEntry(entry);
			byte[] buffer = new byte[2048];
			int read;
			while ((read = file.Read(buffer, 0, buffer.Length)) > 0)
			{
				s.Write(buffer, 0, read);
			}
			s.CloseEntry();
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void AddFolder(ZipOutputStream s, string filename, bool ignore_empty_folders)
	{
		// For a folder "a/b/c", entryName starts as "b", the name of its parent, and only the
		// empty-folder branch uses it.
		string entryName = Directory.GetParent(filename).Name;
		string[] files = fileManager.GetFiles(filename, "*");
		if (files.Length == 0)
		{
			string separator = Path.DirectorySeparatorChar.ToString();
			// A trailing separator or separator-dot is stripped so DirectoryInfo sees the folder's
			// own name. Then "a/b/c" gives the entry name "b", a separator, "c" and a closing "/".
			if (filename.EndsWith(separator, StringComparison.Ordinal) || filename.EndsWith(separator + ".", StringComparison.Ordinal))
			{
				filename = filename.Remove(filename.Length - (filename.EndsWith(separator, StringComparison.Ordinal) ? 1 : 2));
			}
			entryName = entryName + separator + new DirectoryInfo(filename + "/").Name;
			if (!ignore_empty_folders)
			{
				ZipEntry entry = new ZipEntry(entryName + "/");
				entry.DateTime = fileManager.GetLastWriteTime(filename).DateTime;
				s.PutNextEntry(entry);
				s.CloseEntry();
			}
		}
		else
		{
			// Only files directly in the folder are added, each named through AddFile, and
			// subfolders are not entered. SetLevel(0) stores them uncompressed, and the level
			// stays 0 for entries added after them.
			for (int i = 0; i < files.Length; i++)
			{
				s.SetLevel(0);
				AddFile(s, files[i]);
			}
		}
	}
}

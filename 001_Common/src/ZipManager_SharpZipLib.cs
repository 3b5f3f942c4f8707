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
	public ZipManager_SharpZipLib(FileManager p0)
		: base(p0)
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
			using (var file2 = fileManager.OpenStreamRead(file))
			{
				zipFile = new ZipFile(file2);
				long size = zipFile.Cast<ZipEntry>().Sum(e => e.Size);
				long num = 0L;
				base.longOperationState = 1E-07f;
				foreach (ZipEntry zipEntry in zipFile)
				{
					if (!zipEntry.IsDirectory)
					{
						bool flag = false;
						foreach (string item in terminated)
						{
							if (string.Compare(item, zipEntry.Name, false) == 0)
							{
								flag = true;
								break;
							}
						}
						if (!flag)
						{
							if (!IsInsideFolder(outputPath, zipEntry.Name))
							{
								throw new InvalidDataException("Zip entry points outside the output folder: " + zipEntry.Name);
							}
							string path = outputPath + "/" + Path.GetDirectoryName(zipEntry.Name);
							fileManager.CreateDirectory(path);
							using (var output = fileManager.CreateFile(outputPath + "/" + zipEntry.Name))
							{
								using (var input = zipFile.GetInputStream(zipEntry))
								{
									byte[] array = new byte[zipEntry.Size];
									int num2;
									while ((num2 = input.Read(array, 0, array.Length)) > 0)
									{
										output.Write(array, 0, num2);
										num += (long)num2;
										base.longOperationState = (float)((num < 1 ? 1E-07 : (1.0 * (double)num / (double)size)));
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
						base.longOperationState = (float)((num < 1 ? 1E-07 : (1.0 * (double)num / (double)size)));
					}
				}
				zipFile.Close();
				base.longOperationState = 1f;
				file2.Close();
				fileManager.DeleteFile(file);
			}
		}
		catch (Exception ex)
		{
			if (zipFile != null)
			{
				zipFile.IsStreamOwner = false;
				zipFile.Close();
			}
			throw ex;
		}
	}

	private static bool IsInsideFolder(string outputPath, string entryName)
	{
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
					zipOutputStream.SetLevel(0);
					string text = Path.GetFileName(fileToZip);
					var entry = new ZipEntry(text) { DateTime = System.DateTime.Now };
					zipOutputStream.PutNextEntry(entry);
					byte[] buffer = new byte[2048];
					int num;
					while ((num = input.Read(buffer, 0, 2048)) > 0)
					{
						zipOutputStream.Write(buffer, 0, num);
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
		for (int list_idx = 0; list_idx < folders.Count; list_idx++)
		{
			string curFilename = folders[list_idx];
			if (!fileManager.DirectoryExists(curFilename))
			{
				curFilename = folders[list_idx];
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
			string text = filename.Substring(filename.Length - Path.GetFileName(filename).Length);
			ZipEntry entry = new ZipEntry(string.Concat(new string[]
			{
				parentName,
				"\\",
				text
			}));
			entry.DateTime = fileManager.GetLastWriteTime(filename).DateTime;
			s.PutNextEntry(entry);
			byte[] buffer = new byte[2048];
			int num;
			while ((num = file.Read(buffer, 0, 2048)) > 0)
			{
				s.Write(buffer, 0, num);
			}
			s.CloseEntry();
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void AddFolder(ZipOutputStream s, string filename, bool ignore_empty_folders)
	{
		string text = Directory.GetParent(filename).Name;
		string[] files = fileManager.GetFiles(filename, "*");
		if (files.Length == 0)
		{
			char c = Path.DirectorySeparatorChar;
			if (filename.EndsWith(c.ToString(), StringComparison.Ordinal) || filename.EndsWith((c.ToString() + "."), StringComparison.Ordinal))
			{
				filename = filename.Remove(filename.Length - (filename.EndsWith(c.ToString(), StringComparison.Ordinal) ? 1 : 2));
			}
			char c2 = Path.DirectorySeparatorChar;
			text = text + c2.ToString() + new DirectoryInfo(filename + "/").Name;
			if (!ignore_empty_folders)
			{
				ZipEntry entry = new ZipEntry(text + "/");
				var directory = fileManager.GetLastWriteTime(filename);
				entry.DateTime = directory.DateTime;
				s.PutNextEntry(entry);
				s.CloseEntry();
			}
		}
		else
		{
			string[] array = files;
			for (int i = 0; i < array.Length; i++)
			{
				string text2 = array[i];
				s.SetLevel(0);
				AddFile(s, text2);
			}
		}
	}
}

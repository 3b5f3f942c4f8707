/*
 * Implements FileManager on the regular file system under a root folder. Every relative path goes
 * through getWinPath, which joins the override folder (or base_folder when no override is set) and
 * subPath with the sanitized path. Most operations map straight onto System.IO calls on that
 * resolved path, and recursive deletion walks the tree itself. Saves use the metafile SaveMethod.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public sealed partial class FileManager_StorageFolder : FileManager
{
	private bool initialized;
	private bool IsCloudStoredFolder;
	protected string base_folder;
	public string subPath;
	public string override_base_folder;
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void setBaseFolder(string _base_folder)
	{
		// base_folder is used only when override_base_folder is empty, and no trailing '/' is
		// added here, unlike the constructor's handling of the override.
		base_folder = FileExtensions.WindowsSafePath(_base_folder);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ignoreCloudFilesInFolder(string path)
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public FileManager_StorageFolder(string _override_base_folder, bool _IsCloudStoredFolder)
	{
		override_base_folder = FileExtensions.WindowsSafePath(_override_base_folder);
		IsCloudStoredFolder = _IsCloudStoredFolder;
		// A non-empty override that does not end in '/' gets one, so subPath can be appended by
		// plain concatenation. An empty override stays empty, and base_folder is used instead.
		if (override_base_folder.Length > 0 && override_base_folder[override_base_folder.Length - 1] != '/')
		{
			override_base_folder += '/';
		}
		subPath = "";
		saveMethod = SaveMethod.WithMetafiles();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static string documents()
	{
		return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override string getWinPath(string path)
	{
		// subPath is appended by string concatenation, and Path.Combine supplies the separator
		// before path. A rooted path makes Path.Combine return that path alone, which bypasses the
		// root folder.
		return Path.Combine((override_base_folder.Length > 0 ? override_base_folder : base_folder) + subPath, FileExtensions.WindowsSafePath(path));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override Stream OpenStreamRead(string filename)
	{
		return File.OpenRead(getWinPath(filename));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override Stream OpenStreamWrite(string filename, FileMode mode)
	{
		// Opened write-only, which every FileMode accepts, including Append; mode decides whether
		// the file is created, truncated or appended.
		return new FileStream(getWinPath(filename), mode, FileAccess.Write);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override Stream CreateFile(string filePath)
	{
		return File.Create(getWinPath(filePath));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override string[] GetDirs(string path)
	{
		return Directory.GetDirectories(getWinPath(path));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override string[] GetSubfolders(string path, bool recursive)
	{
		return Directory.GetDirectories(getWinPath(path), "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override string[] GetFiles(string path, string pattern)
	{
		var regex = FindFilesPatternToRegex.Convert(pattern);
		// Directory.GetFiles returns full paths from the top folder only. The pattern's regex is
		// matched against the file name part alone, and the full paths are returned.
		return Array.FindAll(Directory.GetFiles(getWinPath(path)), f => regex.IsMatch(Path.GetFileName(f)));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override bool FileExists(string filename)
	{
		return File.Exists(getWinPath(filename));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override bool DirectoryExists(string directoryPath)
	{
		return Directory.Exists(getWinPath(directoryPath));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override DateTimeOffset GetLastWriteTime(string filename)
	{
		// The time is read in UTC and becomes a DateTimeOffset with a zero offset.
		return File.GetLastWriteTimeUtc(getWinPath(filename));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override long GetFileSize(string filename)
	{
		// FileInfo.Length throws FileNotFoundException for a missing file.
		return new FileInfo(getWinPath(filename)).Length;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override long getAvailableSpace()
	{
		// Reports the free space on the drive that holds the resolved root folder.
		return new DriveInfo(Path.GetFullPath(getWinPath(""))).AvailableFreeSpace;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void CleanUp()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void DeleteFile(string filename)
	{
		File.Delete(getWinPath(filename));
	}
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected sealed override void DirectoryRecursiveActionFiles(string directoryPath, Action<string> action)
	{
		// The attributes are discarded; the call throws when directoryPath does not exist, before
		// any action runs.
		File.GetAttributes(directoryPath);
		string[] directories = Directory.GetDirectories(directoryPath);
		for (int i = 0; i < directories.Length; i++)
		{
			DirectoryRecursiveActionFiles(directories[i], action);
		}
		string[] files = Directory.GetFiles(directoryPath);
		for (int i = 0; i < files.Length; i++)
		{
			action(files[i]);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected sealed override void DirectoryRecursiveActionDirs(string directoryPath, Action<string> action)
	{
		File.GetAttributes(directoryPath);
		string[] directories = Directory.GetDirectories(directoryPath);
		for (int i = 0; i < directories.Length; i++)
		{
			DirectoryRecursiveActionDirs(directories[i], action);
		}
		action(directoryPath);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void DeleteDirectory(string directoryPath)
	{
		// Files are removed first because Directory.Delete without the recursive flag refuses
		// non-empty folders. The folder walk then visits children before parents, so each folder
		// is empty when deleted.
		DirectoryRecursiveActionFiles(getWinPath(directoryPath), File.Delete);
		DirectoryRecursiveActionDirs(getWinPath(directoryPath), Directory.Delete);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void CreateDirectory(string directoryPath)
	{
		Directory.CreateDirectory(getWinPath(directoryPath));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void CopyFile(string filePath, string targetFolder)
	{
		// targetFolder is a prefix, not a full target path. The copy goes to targetFolder plus the
		// file name and overwrites, so "out/" and "a.txt" give "out/a.txt", while "out" gives
		// "outa.txt". Neither path goes through getWinPath.
		FileInfo fileInfo = new FileInfo(filePath);
		fileInfo.CopyTo(targetFolder + fileInfo.Name, true);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void RenameFile(string sourcePath, string newName, bool replace_existing)
	{
		// The target keeps the source's folder and takes newName, so "d/old.txt" renamed to
		// "new.txt" becomes "d/new.txt".
		FileInfo fileInfo = new FileInfo(new FileInfo(FileExtensions.WindowsSafePath(sourcePath)).Directory.FullName + "/" + newName);
		// An existing target is deleted only when replace_existing is set; FileInfo.Delete ignores
		// a missing file. Otherwise an existing target makes File.Move throw IOException.
		if (!fileInfo.Exists || replace_existing)
		{
			fileInfo.Delete();
		}
		File.Move(sourcePath, fileInfo.FullName);
	}
}

/*
 * Implements the FileManager operations inside the per-user, per-application isolated store, so
 * every path is relative to that store. The store is opened once in the constructor and held until
 * CleanUp disposes it. The store has no recursive delete, rename or file copy, so these are built
 * here from listings, stream copies and single-item deletes. Saves use the metafile SaveMethod
 * without cloud.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public sealed partial class FileManager_IsolatedStorage : FileManager
{
	public IsolatedStorageFile storage_isolated;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public FileManager_IsolatedStorage()
	{
		storage_isolated = IsolatedStorageFile.GetUserStoreForApplication();
		saveMethod = SaveMethod.WithMetafilesNoCloud();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void DeleteFile(string filename)
	{
		storage_isolated.DeleteFile(filename);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected sealed override void DirectoryRecursiveActionFiles(string directoryPath, Action<string> action)
	{
		// The walk is depth first, so every subfolder is handled before this folder's own files.
		// The store returns bare names, so full paths are rebuilt with "/". With a/x.txt and
		// a/b/y.txt, the action sees a/b/y.txt and then a/x.txt.
		string[] directoryNames = storage_isolated.GetDirectoryNames(directoryPath + "/*");
		for (int i = 0; i < directoryNames.Length; i++)
		{
			DirectoryRecursiveActionFiles(directoryPath + "/" + directoryNames[i], action);
		}
		string[] fileNames = storage_isolated.GetFileNames(directoryPath + "/*");
		for (int i = 0; i < fileNames.Length; i++)
		{
			action(directoryPath + "/" + fileNames[i]);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected sealed override void DirectoryRecursiveActionDirs(string directoryPath, Action<string> action)
	{
		string[] directoryNames = storage_isolated.GetDirectoryNames(directoryPath + "/*");
		for (int i = 0; i < directoryNames.Length; i++)
		{
			DirectoryRecursiveActionDirs(directoryPath + "/" + directoryNames[i], action);
		}
		// The folder itself comes after all its descendants, so a delete action reaches children
		// before their parents.
		action(directoryPath);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void DeleteDirectory(string directoryPath)
	{
		// Files go first because the store's DeleteDirectory only removes empty folders; the
		// folder pass then removes the innermost folders first.
		DirectoryRecursiveActionFiles(directoryPath, DeleteFile);
		DirectoryRecursiveActionDirs(directoryPath, storage_isolated.DeleteDirectory);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void CreateDirectory(string directoryPath)
	{
		storage_isolated.CreateDirectory(directoryPath);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void CopyFile(string filePath, string targetFilePath)
	{
		using (var input = OpenStreamRead(filePath))
		{
			using (var output = OpenStreamWrite(targetFilePath, FileMode.Create))
			{
				// FileMode.Create on the target overwrites an existing file.
				input.CopyTo(output);
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void RenameFile(string oldPath, string newPath, bool replace_existing)
	{
		// A rename is done as a copy followed by a delete. When the source is missing, or the
		// target exists and replace_existing is false, nothing happens and no error is raised.
		if (storage_isolated.FileExists(oldPath))
		{
			if (replace_existing || !storage_isolated.FileExists(newPath))
			{
				CopyFile(oldPath, newPath);
				DeleteFile(oldPath);
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override string getWinPath(string path)
	{
		// No base folder is prepended, because store paths are already relative to the store root.
		return FileExtensions.WindowsSafePath(path);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override Stream OpenStreamRead(string filename)
	{
		return storage_isolated.OpenFile(filename, FileMode.Open, FileAccess.Read);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override Stream OpenStreamWrite(string filename, FileMode mode)
	{
		return storage_isolated.OpenFile(filename, mode, FileAccess.Write);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override Stream CreateFile(string filePath)
	{
		return storage_isolated.CreateFile(filePath);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override string[] GetDirs(string path)
	{
		// The store returns bare names for a wildcard search, so each name is joined back onto
		// path to give a path that later calls accept.
		return Array.ConvertAll(storage_isolated.GetDirectoryNames(Path.Combine(path, "*")), n => Path.Combine(path, n));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override string[] GetSubfolders(string path, bool recursive)
	{
		// Each folder is listed before its own subfolders, so a with a/b/c and a/d gives a/b,
		// a/b/c, a/d.
		var list = new List<string>();
		foreach (string dir in GetDirs(path))
		{
			list.Add(dir);
			if (recursive)
			{
				list.AddRange(GetSubfolders(dir, true));
			}
		}
		return list.ToArray();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override string[] GetFiles(string path, string pattern)
	{
		// The store is listed with "*", then filtered by the regex built from pattern, which is
		// matched against bare file names before they are joined with path.
		var regex = FindFilesPatternToRegex.Convert(pattern);
		return Array.ConvertAll(Array.FindAll(storage_isolated.GetFileNames(Path.Combine(path, "*")), regex.IsMatch), n => Path.Combine(path, n));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override bool FileExists(string filename)
	{
		return storage_isolated.FileExists(filename);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override bool DirectoryExists(string directoryPath)
	{
		return storage_isolated.DirectoryExists(directoryPath);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override DateTimeOffset GetLastWriteTime(string filename)
	{
		return storage_isolated.GetLastWriteTime(filename);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override long GetFileSize(string filename)
	{
		// The size comes from an opened stream, so a missing file throws instead of reporting
		// zero.
		using (var stream = OpenStreamRead(filename))
		{
			return stream.Length;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override long getAvailableSpace()
	{
		return storage_isolated.AvailableFreeSpace;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void CleanUp()
	{
		// After Dispose the store object cannot be used again, so this manager stops working.
		storage_isolated.Dispose();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void deleteFilesIn(string directoryPath)
	{
		DirectoryRecursiveActionFiles(directoryPath, DeleteFile);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void deleteDirsIn(string directoryPath)
	{
		DirectoryRecursiveActionDirs(directoryPath, storage_isolated.DeleteDirectory);
	}
}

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
	public sealed override void DeleteFile(string p0)
	{
		storage_isolated.DeleteFile(p0);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected sealed override void DirectoryRecursiveActionFiles(string directoryPath, Action<string> action)
	{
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
			string directoryPath_ = directoryPath + "/" + directoryNames[i];
			DirectoryRecursiveActionDirs(directoryPath_, action);
		}
		action(directoryPath);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void DeleteDirectory(string p0)
	{
		DirectoryRecursiveActionFiles(p0, DeleteFile);
		DirectoryRecursiveActionDirs(p0, storage_isolated.DeleteDirectory);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void CreateDirectory(string p0)
	{
		storage_isolated.CreateDirectory(p0);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void CopyFile(string p0, string p1)
	{
		using (var input = OpenStreamRead(p0))
		{
			using (var output = OpenStreamWrite(p1, FileMode.Create))
			{
				input.CopyTo(output);
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void RenameFile(string oldPath, string newPath, bool replace_existing)
	{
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
	public sealed override string getWinPath(string p0)
	{
		return FileExtensions.WindowsSafePath(p0);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override Stream OpenStreamRead(string p0)
	{
		return storage_isolated.OpenFile(p0, FileMode.Open, FileAccess.Read);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override Stream OpenStreamWrite(string p0, FileMode mode)
	{
		return storage_isolated.OpenFile(p0, mode, FileAccess.Write);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override Stream CreateFile(string p0)
	{
		return storage_isolated.CreateFile(p0);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override string[] GetDirs(string p0)
	{
		return Array.ConvertAll(storage_isolated.GetDirectoryNames(Path.Combine(p0, "*")), n => Path.Combine(p0, n));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override string[] GetSubfolders(string p0, bool recursive)
	{
		var list = new List<string>();
		foreach (string dir in GetDirs(p0))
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
	public sealed override string[] GetFiles(string p0, string pattern)
	{
		var regex = FindFilesPatternToRegex.Convert(pattern);
		return Array.ConvertAll(Array.FindAll(storage_isolated.GetFileNames(Path.Combine(p0, "*")), regex.IsMatch), n => Path.Combine(p0, n));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override bool FileExists(string p0)
	{
		return storage_isolated.FileExists(p0);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override bool DirectoryExists(string p0)
	{
		return storage_isolated.DirectoryExists(p0);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override DateTimeOffset GetLastWriteTime(string p0)
	{
		return storage_isolated.GetLastWriteTime(p0);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override long GetFileSize(string p0)
	{
		using (var stream = OpenStreamRead(p0))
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
		storage_isolated.Dispose();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void deleteFilesIn(string directoryPath)
	{
		DirectoryRecursiveActionFiles(directoryPath, DeleteFile);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void deleteDirsIn(string directoryPath_)
	{
		DirectoryRecursiveActionDirs(directoryPath_, storage_isolated.DeleteDirectory);
	}
}

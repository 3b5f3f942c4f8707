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
		override_base_folder = FileExtensions.WindowsSafePath(override_base_folder);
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
	public sealed override string getWinPath(string p0)
	{
		return Path.Combine((override_base_folder.Length > 0 ? override_base_folder : base_folder) + subPath, FileExtensions.WindowsSafePath(p0));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override Stream OpenStreamRead(string p0)
	{
		return File.OpenRead(getWinPath(p0));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override Stream OpenStreamWrite(string p0, FileMode mode)
	{
		return new FileStream(getWinPath(p0), mode, FileAccess.Write);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override Stream CreateFile(string p0)
	{
		return File.Create(getWinPath(p0));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override string[] GetDirs(string p0)
	{
		return Directory.GetDirectories(getWinPath(p0));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override string[] GetSubfolders(string p0, bool recursive)
	{
		return Directory.GetDirectories(getWinPath(p0), "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override string[] GetFiles(string p0, string pattern)
	{
		var regex = FindFilesPatternToRegex.Convert(pattern);
		return Array.FindAll(Directory.GetFiles(getWinPath(p0)), f => regex.IsMatch(Path.GetFileName(f)));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override bool FileExists(string p0)
	{
		return File.Exists(getWinPath(p0));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override bool DirectoryExists(string p0)
	{
		return Directory.Exists(getWinPath(p0));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override DateTimeOffset GetLastWriteTime(string p0)
	{
		return File.GetLastWriteTimeUtc(getWinPath(p0));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override long GetFileSize(string p0)
	{
		return new FileInfo(getWinPath(p0)).Length;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override long getAvailableSpace()
	{
		return new DriveInfo(Path.GetFullPath(getWinPath(""))).AvailableFreeSpace;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void CleanUp()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void DeleteFile(string p0)
	{
		File.Delete(getWinPath(p0));
	}
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected sealed override void DirectoryRecursiveActionFiles(string directoryPath, Action<string> action)
	{
		File.GetAttributes(directoryPath);
		string[] array = Directory.GetDirectories(directoryPath);
		string[] array2 = array;
		for (int i = 0; i < array2.Length; i++)
		{
			string path = array2[i];
			DirectoryRecursiveActionFiles(path, action);
		}
		array = Directory.GetFiles(directoryPath);
		array2 = array;
		for (int i = 0; i < array2.Length; i++)
		{
			string path2 = array2[i];
			action(path2);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected sealed override void DirectoryRecursiveActionDirs(string directoryPath, Action<string> action)
	{
		File.GetAttributes(directoryPath);
		string[] directories = Directory.GetDirectories(directoryPath);
		for (int i = 0; i < directories.Length; i++)
		{
			string path = directories[i];
			DirectoryRecursiveActionDirs(path, action);
		}
		action(directoryPath);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void DeleteDirectory(string p0)
	{
		DirectoryRecursiveActionFiles(getWinPath(p0), File.Delete);
		DirectoryRecursiveActionDirs(getWinPath(p0), Directory.Delete);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void CreateDirectory(string p0)
	{
		Directory.CreateDirectory(getWinPath(p0));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void CopyFile(string p0, string p1)
	{
		FileInfo fileInfo = new FileInfo(p0);
		string path = p1 + fileInfo.Name;
		fileInfo.CopyTo(path, true);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public sealed override void RenameFile(string sourcePath, string newName, bool replace_existing)
	{
		FileInfo fileInfo = new FileInfo(new FileInfo(FileExtensions.WindowsSafePath(sourcePath)).Directory.FullName + "/" + newName);
		if (!fileInfo.Exists || replace_existing)
		{
			fileInfo.Delete();
		}
		File.Move(sourcePath, fileInfo.FullName);
	}
}

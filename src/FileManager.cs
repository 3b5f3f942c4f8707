/*
 * Defines the storage operations that each backend implements against its own root, plus shared
 * helpers built only on those operations. Whole-file saves write a new temporary file through
 * OpenStreamWrite and then pass the temporary and destination paths to the SaveMethod, so a
 * subclass must assign saveMethod before any save. merge(file, text) appends text, which is how
 * Log output reaches disk. The public fields are plain data that other code reads.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public abstract partial class FileManager
{
	#region abstract methods
	[MethodImpl(MethodImplOptions.NoInlining)]
	public abstract Stream OpenStreamRead(string filename);

	[MethodImpl(MethodImplOptions.NoInlining)]
	public abstract Stream OpenStreamWrite(string filename, FileMode mode);

	[MethodImpl(MethodImplOptions.NoInlining)]
	public abstract string[] GetDirs(string path);

	[MethodImpl(MethodImplOptions.NoInlining)]
	public abstract string[] GetSubfolders(string path, bool recursive);

	[MethodImpl(MethodImplOptions.NoInlining)]
	public abstract string[] GetFiles(string path, string pattern);

	[MethodImpl(MethodImplOptions.NoInlining)]
	public abstract string getWinPath(string path);

	[MethodImpl(MethodImplOptions.NoInlining)]
	public abstract void CleanUp();

	[MethodImpl(MethodImplOptions.NoInlining)]
	public abstract bool FileExists(string filename);

	[MethodImpl(MethodImplOptions.NoInlining)]
	public abstract void DeleteFile(string filename);

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected abstract void DirectoryRecursiveActionFiles(string directoryPath, Action<string> action);

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected abstract void DirectoryRecursiveActionDirs(string directoryPath, Action<string> action);

	[MethodImpl(MethodImplOptions.NoInlining)]
	public abstract void DeleteDirectory(string directoryPath);

	[MethodImpl(MethodImplOptions.NoInlining)]
	public abstract bool DirectoryExists(string directoryPath);

	[MethodImpl(MethodImplOptions.NoInlining)]
	public abstract void CreateDirectory(string directoryPath);

	[MethodImpl(MethodImplOptions.NoInlining)]
	public abstract Stream CreateFile(string filePath);

	[MethodImpl(MethodImplOptions.NoInlining)]
	public abstract void CopyFile(string filePath, string targetFilePath);

	[MethodImpl(MethodImplOptions.NoInlining)]
	public abstract DateTimeOffset GetLastWriteTime(string filename);

	[MethodImpl(MethodImplOptions.NoInlining)]
	public abstract long GetFileSize(string filename);

	[MethodImpl(MethodImplOptions.NoInlining)]
	public abstract void RenameFile(string sourcePath, string newName, bool replace_existing);

	[MethodImpl(MethodImplOptions.NoInlining)]
	public abstract long getAvailableSpace();
	#endregion

	private SaveMethod _saveMethod;
	protected SaveMethod saveMethod
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			_saveMethod = value;
			// One SaveMethod instance serves one manager, because this assignment overwrites its
			// fileManager.
			value.fileManager = this;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public FileManager()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void RenameFile(string oldname, string newname)
	{
		RenameFile(oldname, newname, false);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public string GetTemporaryFilepath()
	{
		// The "N" format gives 32 hex digits with no dashes, so each call yields a new name ending
		// in ".tmp", resolved through the backend's getWinPath.
		return getWinPath(Guid.NewGuid().ToString("N") + ".tmp");
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void writeToFile(string filename, IBinarizable data)
	{
		string file = GetTemporaryFilepath();
		using (Stream stream = OpenStreamWrite(file, FileMode.Create))
		{
			using (var writer = new BinaryWriter(stream))
			{
				data.binary_write(writer);
				// The temporary file is closed here, before performSave receives its path; the
				// later disposals find the stream already closed.
				stream.Close();
			}
		}
		_saveMethod.performSave(file, filename);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void writeTextToFile(string filename, string text)
	{
		string file = GetTemporaryFilepath();
		using (var stream = OpenStreamWrite(file, FileMode.Create))
		{
			// Encoding.UTF8.GetBytes emits no byte order mark, so the file holds exactly the UTF-8
			// bytes of text.
			Stream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(text));
			memoryStream.CopyTo(stream);
			memoryStream.Close();
			stream.Close();
		}
		_saveMethod.performSave(file, filename);
	}

	/// <summary>
	/// Rewrites original as the concatenation of its current bytes (when it exists and
	/// skipFirstFile is false) and all of additional's bytes. Both are buffered in memory before
	/// original is reopened with FileMode.Create, so with skipFirstFile set, original ends up as a
	/// copy of additional.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void merge(string original, string additional, bool skipFirstFile)
	{
		var memStream = new MemoryStream();
		if (FileExists(original) && !skipFirstFile)
		{
			var originalStream = OpenStreamRead(original);
			originalStream.CopyTo(memStream);
			originalStream.Close();
		}
		var additionalStream = OpenStreamRead(additional);
		additionalStream.CopyTo(memStream);
		additionalStream.Close();
		var output = OpenStreamWrite(original, FileMode.Create);
		memStream.WriteTo(output);
		output.Close();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void merge(string file, string text)
	{
		// FileMode.Append creates a missing file and starts writing at its end, so repeated calls
		// add to the text. It needs write-only access, which OpenStreamWrite grants.
		using (var stream = OpenStreamWrite(file, FileMode.Append))
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			stream.Write(bytes, 0, bytes.Length);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void DeleteAll()
	{
		// Only files directly in the root are deleted; subfolders and their files stay.
		string[] files = GetFiles(getWinPath(""), "*");
		for (int i = 0; i < files.Length; i++)
		{
			DeleteFile(files[i]);
		}
	}

	private string loremipsum = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Integer vulputate ex id lorem facilisis, eget suscipit arcu euismod. Phasellus eu accumsan turpis. Mauris pretium sagittis purus. Phasellus neque massa, porttitor vel quam non, pharetra mollis tortor. In facilisis pharetra arcu, non fermentum tortor. Nulla leo urna, euismod et commodo ultrices, lobortis non eros. Sed quis magna porttitor tortor scelerisque fringilla. Praesent non ipsum eu erat laoreet commodo. Nunc interdum, lacus semper faucibus facilisis, magna sapien finibus ante, et venenatis orci tellus pretium ante. Quisque a felis mi. In bibendum purus convallis nulla tincidunt commodo.";

	// The content store as CloudSync reads it.
	public string shortname;
	public string workPath = "";
	public int appid;
	public List<int> expansions = new List<int>();
	public List<int> platforms = new List<int>();
	public List<string> zipFilePath = new List<string>();
	public bool downloadWhilePlaying;

	public string contentPath
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			// An empty relative path resolves to the backend's root folder.
			return getWinPath("");
		}
	}

	public bool isGoingn
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return shortname == "goingn";
		}
	}

	public static string DocumentsPath
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			// The separator is appended so callers can join file names by plain concatenation, and
			// documents() creates the folder if it is missing.
			return FileManager_StorageFolder.documents() + Path.DirectorySeparatorChar;
		}
	}

	/// <summary>
	/// Creates the empty crash log (and its folder); crashes then append to it.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void CreateCrashLog(string path)
	{
		// CreateDirectory does nothing when the folder already exists, but File.Create truncates
		// an existing file, so each call leaves an empty log. The returned stream is disposed at
		// once to release the handle.
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.Create(path).Dispose();
	}
}

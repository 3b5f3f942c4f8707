/*
 * Base for zip backends, which do all their file access through the FileManager given at
 * construction. Long operations report progress into longOperationState as a fraction from 0 to 1.
 * extractFile(file) unpacks an archive into its own folder. It first asks getExtractedSize which
 * entries are already on disk with a matching size, so that the backend can skip them.
 */
using System.IO;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using System.Runtime.CompilerServices;

public abstract class ZipManager
{
	protected FileManager fileManager;

	#region abstracts
	[MethodImpl(MethodImplOptions.NoInlining)]
	public abstract long getExtractedSize(string path, out List<string> terminated);

	[MethodImpl(MethodImplOptions.NoInlining)]
	public abstract void extractFile(string path, string target, List<string> ignore);

	[MethodImpl(MethodImplOptions.NoInlining)]
	public abstract void packFolders(string file, List<string> folders, bool ignore_empty_folders);

	[MethodImpl(MethodImplOptions.NoInlining)]
	public abstract void packFile(string zipFileName, string fileToZip);
	#endregion

	#region operationtime_shared_state
	private float _longOperationState;
	protected float longOperationState
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			_longOperationState = value;
		}
	}
	#endregion

	[MethodImpl(MethodImplOptions.NoInlining)]
	public ZipManager(FileManager fileManager)
	{
		this.fileManager = fileManager;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void extractFile(string file)
	{
		List<string> terminated;
		long extractedSize = getExtractedSize(file, out terminated);
		string outputPath = Path.GetDirectoryName(file);
		extractFile(file, outputPath, terminated);
	}
}

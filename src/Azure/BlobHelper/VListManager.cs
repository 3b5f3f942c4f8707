using System;
using System.Threading.Tasks;

namespace Azure.BlobHelper
{
	/// <summary>
	/// Fetches one vlist blob of a container into a local file.
	/// </summary>
	public class VListManager
	{
		public string container;
		public string remoteVListPath;
		public string localVListPath;
		public string OutputDownloadFileName;
		public string final_file_name;

		public VListManager(string container, string remotePath, string localPath)
		{
			this.container = container;
			remoteVListPath = remotePath;
			localVListPath = localPath;
		}

		/// <summary>
		/// Writes the blob to OutputDownloadFileName (or path when unset), then reports
		/// (success, written file). Runs on the caller's thread unless background is set.
		/// </summary>
		public void RequestFile(string path, bool background, Action<bool, string> on_done, Action<float> progress)
		{
			if (background) {
				Task.Run(() => RequestFile(path, false, on_done, progress));
				return;
			}
			string file = OutputDownloadFileName ?? path;
			final_file_name = API.Download(container, remoteVListPath, file, progress) ? file : null;
			on_done(final_file_name != null, final_file_name);
		}
	}
}

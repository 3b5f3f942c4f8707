/*
 * Defines the vlist data model. FileEntry describes one content file, VList maps a relative uri to
 * its entry, and PlatformData holds one platform's paths with its local and remote vlists.
 * PlatformData chooses its vlist file from what exists in the platform folder, and its Dump
 * methods fill the two vlists from XML that CloudSync then compares.
 */
using System.Collections.Generic;
using System.IO;
using Common;

namespace JalraDex
{
	/// <summary>
	/// Remote entries carry length; local entries keep length 0 and get local_uri at parse time.
	/// EvaluateDownloadSize overwrites local_uri on remote entries.
	/// </summary>
	public sealed class FileEntry
	{
		public string name, uri, md5, local_uri;
		public int length;
	}

	/// <summary>
	/// Keyed by relative uri; Add throws if one vlist file lists the same uri twice.
	/// </summary>
	public sealed class VList : Dictionary<string, FileEntry>
	{}

	public sealed class PlatformData
	{
		public int platform_id;

		public string localPlatformContentPath;
		public string VListFileName;
		public string remoteVlistFilePath;
		public string localVlistFilePath;

		public VList remoteVlist;
		public VList localVlist;
		public VList localZipFiles;

		public bool has_local_vlist, has_remote_vlist;

		/// <summary>
		/// CloudSync.contentPath must already be set; StartDownload does this. Example: contentPath
		/// "content/" and id 3 give "content/3/". "&lt;short&gt;.vlist" is preferred, then
		/// "version.xml", otherwise null, in which case localVlistFilePath ends in "vlist/".
		/// </summary>
		public PlatformData( int platform_id, string contentShortName )
		{
			this.platform_id = platform_id;
			this.localPlatformContentPath =
				CloudSync.contentPath + platform_id.ToString() + "/";

			this.VListFileName =
				System.IO.File.Exists (localPlatformContentPath + contentShortName + ".vlist") ?
					contentShortName + ".vlist" :
						System.IO.File.Exists (localPlatformContentPath + "version.xml") ?
						"version.xml" :
					null;

			this.localVlistFilePath =
				localPlatformContentPath + "vlist/" + VListFileName;
		}

		/// <summary>
		/// Creates the map on first use and appends to it on later calls. The length field is not
		/// parsed, and local_uri is built from the platform path.
		/// </summary>
		internal void DumpLocalVList(string localVlistFileName, Stream vlistStream)
		{
			if (localVlist == null)
				localVlist = new VList ();

			using( XMLParser xml = new XMLParser( vlistStream ) ) {
				xml.ReadNodes( localVlistFileName, (string name, string uri, string md5, string length)
				              => {
						localVlist.Add (uri, new FileEntry { 
							name = name, 
							uri = uri, 
							md5 = md5, 
							local_uri = (localPlatformContentPath + uri),
						});
					}
				              );
			}
		}

		/// <summary>
		/// Fills remoteVlist from a fetched vlist, lengths included.
		/// </summary>
		internal void DumpRemoteVList(string remoteVlistFileName, Stream vlistStream)
		{
			if (remoteVlist == null)
				remoteVlist = new VList ();
			has_remote_vlist = true;

			using( XMLParser xml = new XMLParser( vlistStream ) ) {
				xml.ReadNodes( remoteVlistFileName, (string name, string uri, string md5, string length)
				              => remoteVlist.Add (uri, new FileEntry { name = name, uri = uri, md5 = md5, length = int.Parse (length) })
				              );
			}
		}
	}
}

/*
 * Brings local content up to date with a remote blob store. StartDownload records paths and
 * settings from a FileManager, then asks the blob API for the current remote version. The callback
 * compares that version with the locally stored one and queues each platform that has a local
 * vlist. CloudDownloadVlist parses each platform's local and remote vlists, and after the last one
 * EvaluateDownloadSize diffs them into updated_files. doDownload then downloads those files on a
 * background thread and finally stores the remote version as the local one. All state is static
 * and shared between callbacks and threads, and Reset returns it to its starting values between
 * runs.
 */
using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using Azure.BlobHelper;
using Common;
using System.Collections;

namespace JalraDex
{
	public static class CloudSync
	{
		/// <summary>
		/// Status reported through Error; the shown code assigns one value at a time (NoError,
		/// NoConnection or NoRemoteVlist) and never combines values as flags.
		/// </summary>
		public enum CloudSyncError {
			NoError = 0,
			NoLocalVlist = 0x01,
			NoRemoteVlist = 0x02,
			NoConnection = 0x04,
			NotEnoughSpace = 0x08,
			CorruptedVlist = 0x10,
			DownloadingException = 0x11
		}

		public static FileManager Content;
		public static ZipManager ZipContent;
		/// <summary>
		/// True when Content lists any zip paths. This changes three things: which missing files
		/// are queued, the download destination paths, and whether downloaded archives are
		/// unzipped.
		/// </summary>
		public static bool ZipFilePathEnabled;
		public static Log log;

		/// <summary>
		/// Sum of the lengths of updated_files, recomputed by EvaluateDownloadSize.
		/// </summary>
		public static int totalDownloadSize;
		public static string outputPath;
		public static string contentPath;
		/// <summary>
		/// Comma-joined expansion ids, or "0" when there are none; for example, expansions 3 and 5
		/// give "3,5".
		/// </summary>
		public static string channels;
		public static int appid;
		/// <summary>
		/// Platform ids copied from Content; each one gets its own PlatformData once the remote
		/// version is known.
		/// </summary>
		public static int[] platforms_array;

		/// <summary>
		/// Percent of the current vlist fetch, from 0 to 100, set by the RequestFile progress
		/// callback.
		/// </summary>
		public static int completion;
		public static int remoteVersionId;
		public static bool fileListCreated = false;
		public static bool userCosentRequested = false;
		public static int overrideRemoteVersion;

		/// <summary>
		/// Keyed by platform id. Dictionary.Add throws if platforms_array repeats an id, or if an
		/// id is left over from a run that was not Reset.
		/// </summary>
		static Dictionary<int,PlatformData> platforms_data = new Dictionary<int, PlatformData>();
		/// <summary>
		/// Platforms whose vlists still have to be read. CloudDownloadVlist drains this queue, and
		/// an empty queue tells a fetch callback that it handled the last platform.
		/// </summary>
		static Queue<PlatformData> download_vlist_queue = new Queue<PlatformData>();

		/// <summary>
		/// Remote entries that need downloading. EvaluateDownloadSize rebuilds this list, and
		/// _doDownload copies it into downloadQueue.
		/// </summary>
		static List<FileEntry> updated_files = new List<FileEntry>();
		/// <summary>
		/// Archives unzipped in the current run. The download-while-playing waits last until its
		/// count reaches Content.zipFilePath.Count.
		/// </summary>
		static List<string> extracted_file_names = new List<string>(); 

		static CloudSyncError lastError = CloudSyncError.NoError;
		public static CloudSyncError Error { get; private set; }
		
		/// <summary>
		/// Reset to 0 at the start of every _doDownload.
		/// </summary>
		public static int downloadedSize { get; private set; }

		public static DateTime lastDownloadStarted { get; private set; }
		public static int currentDownloadSize { get; private set; }

		public static int extraDownload { get; private set; }

		public static int downloadSpeed { get; private set; }

		public static bool NoLocalVlist = false;
		/// <summary>
		/// Yields names lazily from whatever list updated_files refers to when enumeration starts,
		/// so it reflects the latest evaluation.
		/// </summary>
		public static IEnumerable<string> updated_file_names {
			get {
				foreach(var updated_file in updated_files)
					yield return updated_file.name;
			}
		}

		/// <summary>
		/// Adds the "CloudSync: " prefix and writes to both the log and the console; each sink
		/// applies the format arguments itself. log must be assigned before any sync step runs.
		/// </summary>
		public	static	void	 Log(string	format, params object[] args	)
		{
			log.Log( "CloudSync: " + format, args );
			Console.WriteLine("CloudSync: " + format, args );
		}
		/// <summary>
		/// Call this before starting another sync. StartDownload does not clear platforms_data,
		/// queues or flags, and a second run would otherwise add duplicate platform ids.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public static void Reset ()
		{
			completion = 0;
			Error = CloudSyncError.NoError;
			updated_files.Clear();
			extracted_file_names.Clear();

			platforms_data.Clear ();
			platforms_array = null;
			download_vlist_queue.Clear ();
			downloadQueue.Clear ();
			remoteVersionId = 0;
			localVersion = 0;
			totalDownloadSize = 0;
			downloadSpeed = 0;
			doDownloadRunning = false;
			PerformLocalIntegrityCheck = false;
			overrideRemoteVersion = 0;
			vlistFilesChecked = 0;
			vlistTotalFiles = 0;
			NoLocalVlist = false;
			ErrorParam = 0;
			fileListCreated = false;
			userCosentRequested = false;
			finished = false;
		}

		/// <summary>
		/// Captures paths, channels, platforms and zip settings, then starts the version request.
		/// Everything after that continues in callbacks, so the method returns before any vlist or
		/// file is handled.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public static void StartDownload ( FileManager _Content, ZipManager _ZipContent )
		{
			doDownloadRunning = false;
		
			Log( "App.OutputPath={0}", Common.File.outputPath );
			outputPath = Common.File.outputPath;
			contentPath = _Content.contentPath;
			// Example: if expansions holds "2" and "7", channels becomes "2,7"; with no expansions
			// it becomes "0".
			channels = _Content.expansions.Count > 0 ? string.Join( ",", _Content.expansions.ToArray() ) : "0";
			appid = _Content.appid;

			Content = _Content;
			ZipContent = _ZipContent;
			ZipFilePathEnabled = Content.zipFilePath.Count() > 0;

			platforms_array = _Content.platforms.ToArray();

			Log("Content:::: " + _Content + " ... ZIPContent:::: "+ _ZipContent + " .... ZIPFilePathEnabled ... ."+ ZipFilePathEnabled);
			
			// 1. 
			GetRemoteVersionId ();
		}

		/// <summary>
		/// Reads the blob "version/current_version" from the container "client-" plus the short
		/// name; for short name "abc" the container is "client-abc". on_version_received receives
		/// the blob text, or null when there is no connection.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]static void GetRemoteVersionId ()
		{
			//	1a. First, determine the picked remote vserion
			string		azure_container_name = "client-" + Content.shortname;
			string		azure_blob_name = "version/current_version";
			string		azure_query_type = "shared";

			Log( "IOS version is reading version info from container:{0} blob:{1} of type:-{2}- with platfrom:{3}" ,
				 azure_container_name , azure_blob_name, azure_query_type , Get.targetPlatform );

			Azure.API		api = new Azure.API( azure_query_type , Azure.ApiType.BlobStorage );
			api.ExecGET( azure_container_name , azure_blob_name ,  on_version_received  );
		}

		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]static void on_version_received( string vid_string )
		{
			//	2. remote vid in vid_string, if it's null, we don't have connection.
			//	   break our or re-timeout.

			//	2a. If we have connection, and we have vid_string version...
			if (vid_string != null)	{
	
				// int.Parse throws FormatException if the blob text is not a whole number.
				remoteVersionId = int.Parse( vid_string );
				Log( "Version from vid={0}",remoteVersionId );
				
				//	First read up the local version number
				ReadLocalVersion ();

				Log ("this is the VERSION: " + remoteVersionId);
				Log ("VERSION LOCALLY: " +localVersion);

				var azure_container_name = "client-" + Content.shortname;

				//	we have version, but if localVersion.vid is < remote version
				//	we need to being with (down)loading the vlist

				if( PerformLocalIntegrityCheck )
				{
					// With an integrity check, every platform that has a local vlist is queued
					// whatever the versions are, so that EvaluateDownloadSize can re-hash files
					// that are unchanged.
					foreach (int platform_id in platforms_array) {
						PlatformData pd = new PlatformData (platform_id, Content.shortname);
						platforms_data.Add (platform_id, pd);

						// True when PlatformData found a short-name .vlist or a version.xml in the
						// platform folder; only those platforms are queued.
						pd.has_local_vlist = pd.VListFileName != null;
						Log( "Platform {0} has a local Vlist {1} and has Remote Vlist {2}", pd.platform_id, pd.has_local_vlist, pd.has_remote_vlist );

						if (pd.has_local_vlist)
							download_vlist_queue.Enqueue (pd);
					}
				}
				else if( localVersion < remoteVersionId )
				{
					// Example: local version 11 and remote version 12 put each platform with a
					// local vlist into the queue.
					foreach (int platform_id in platforms_array) {
						PlatformData pd = new PlatformData (platform_id, Content.shortname);
						platforms_data.Add (platform_id, pd);

						pd.has_local_vlist = pd.VListFileName != null;
						Log ("DOWNLOADEDVLIST: " + pd.has_local_vlist + " and with remote vlist '" + pd.has_remote_vlist + "'");
						if (pd.has_local_vlist)
							download_vlist_queue.Enqueue (pd);
					}
				}
				else
				{
					// Up to date: nothing is queued, so CloudDownloadVlist returns at once and the
					// sync is marked finished below.
					Error = CloudSyncError.NoError;
				}

				Log ("徻걖出血流胱휳eee");
				// When the queue is empty, the chain never reaches doDownload, doDownloadRunning
				// stays false and finished is set here.
				CloudDownloadVlist(azure_container_name);
				if (!doDownloadRunning)
					finished = true;
			}
			else {
				//	poor user has no connection at the moment.
				Error = CloudSyncError.NoConnection;
				Log ("用戶改變了");
			}	

			Log ("用戶改變了2");
		}

		/// <summary>
		/// Tries three locations in order and uses the first that exists. If none exists, or its
		/// text is not a number, localVersion is 0, so any positive remote version counts as newer.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]static void ReadLocalVersion ()
		{
			foreach (string file_name in new string[] {"current_version", contentPath + "version/current_version", "version/current_version" }) 
			{
				if (Get.Exists(file_name)) {
					Log("VERSION: " + file_name);
					localVersion = 0;
					int.TryParse( Get.GetString(file_name), out localVersion );
					break;
				} else {
					localVersion = 0;
				}
			}
		}

		/// <summary>
		/// Writes to "current_version", the first path that ReadLocalVersion checks, so the next
		/// run compares against this version.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]static void WriteLocalVersion()
		{
			var stream = Set.WriteStream( "current_version" );
			Set.SetString( stream, remoteVersionId.ToString() );
			stream.Close();
		}

		/// <summary>
		/// Drains the queue. A vlist found in the meta file is parsed in place. Otherwise it is
		/// fetched in the foreground and parsed before the loop moves on.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]static void CloudDownloadVlist(string azure_container_name)
		{
			//	we come here from on_version_received and this is our 'thread'
			while( download_vlist_queue.Count > 0 ) {
				var next_platform = download_vlist_queue.Peek();

				// For example, "abc.vlist" becomes the remote path "vlist/abc.vlist".
				next_platform.remoteVlistFilePath = "vlist/" + next_platform.VListFileName;

				Log( " ::::::::::: STARTING PLATFORM {2} download of vlist:'{0}' next in queue '{1}'",
				          next_platform.remoteVlistFilePath,
				          download_vlist_queue.Count > 1 ? download_vlist_queue.ElementAt(1).VListFileName : "no further platforms",
				          next_platform.platform_id  );						
					
				// Dequeued before the vlist is handled, so a fetch callback that finds Count == 0
				// knows it is handling the last platform.
				download_vlist_queue.Dequeue();

				// The installed vlist beside the platform's content is the local side of the diff.
				using (var localVlistStream = Get.ReadStream (next_platform.localPlatformContentPath + next_platform.VListFileName))
					next_platform.DumpLocalVList (next_platform.localPlatformContentPath + next_platform.VListFileName, localVlistStream);

				Log ("Versions LOCALLY in the meta_file: " +Get.IsMetaFile(next_platform.remoteVlistFilePath ));
				
				// The vlist is already available through Get, so it is copied to
				// localVlistFilePath and parsed right away, with no network request.
				if(Get.IsMetaFile(next_platform.remoteVlistFilePath))
				{
					Log ("vlist downloaded from INSIDE the meta_file!"+next_platform.remoteVlistFilePath);
					
					var stream = Set.WriteStream ( next_platform.localVlistFilePath );
					
					Get.ReadStream(next_platform.remoteVlistFilePath).CopyTo(stream);
					
					Log( "Vlist {0} downloaded and now looking for next or...", next_platform.localVlistFilePath );
					
					// Parsed before the stream is closed, because DumpRemoteVList reads from it.
					stream.Position = 0;
					next_platform.DumpRemoteVList (next_platform.localVlistFilePath, stream);
					
					stream.Close();
					
					Log ("LOCALLY FOUND AND EXECUTED: "+next_platform.platform_id);
					
					Log ("PASSED IN: "+download_vlist_queue.Count);
					// The last platform starts evaluation and download; the return only ends a
					// loop whose queue is already empty.
					if (download_vlist_queue.Count == 0) {
						on_vlist_download_completed ();
						Log ("THIS HAS FINALLY DOWNLOADED");
						return;
					}

				}else{
					// Fetches the remote vlist from the client container into the platform's vlist
					// folder.
					var _vlm = new VListManager (
						azure_container_name,
						next_platform.remoteVlistFilePath,
						next_platform.localVlistFilePath
						);
					
					Log ("FETCHED THE '"+_vlm+"' ... 'localVList ( platform_id "+ next_platform.platform_id +
					     " used with file '" + _vlm.localVListPath + "' ) ----------------"+next_platform);
					
					Log ("FETCHED THE '"+_vlm+"' ... 'localVList ( platform_id "+ next_platform.platform_id );
					Log ("profixufy: "+_vlm.remoteVListPath);
					// Removes every occurrence of BlockBlob.ZIP_EXTENSION from the local vlist
					// path to form the output file name.
					_vlm.OutputDownloadFileName =_vlm.localVListPath.Replace(BlockBlob.ZIP_EXTENSION,"");
					Log ("profixufy: "+_vlm.OutputDownloadFileName);
					
					// The success callback parses the fetched vlist. The progress callback turns a
					// 0–1 fraction into completion; for example, 0.456 gives 45.
					_vlm.RequestFile (
						next_platform.localVlistFilePath,
						false,
						(success, file_name) => {
							if (success) {
								Log ("GET_FIR" + file_name);
								Log ("Platform {0} of {1}. vlist {2} dowloaded ok. ------------------------- ", next_platform.platform_id, download_vlist_queue.Count, file_name );
								
								Log("HELLOURBLY STRING: " + file_name);
								Log ("CHECKING FOR: "+next_platform.localVlistFilePath);
								// If the fetched file is absent, the callback returns without
								// parsing, and the completion check below is not reached for this
								// platform.
								if(!System.IO.File.Exists(next_platform.localVlistFilePath))
								{
									//	some UNKNWOWN fault has happened...
									
									Log(" Unknown Error with next_platform.localVlistFilePath: "+next_platform.localVlistFilePath);
									return;
								}

								// A zipped vlist is extracted into outputPath + "tmp", and the
								// extracted file named VListFileName is parsed as the remote
								// vlist.
								if(file_name.Contains("zip"))
								{
									//	first we need to unzip this vlist.

									var stream = Get.BorrowStream( next_platform.localVlistFilePath );
									
									// This local variable hides the static outputPath field inside
									// this block.
									var outputPath = Get.outputPath + "tmp";
									Directory.CreateDirectory(outputPath);
									Set.UnzipFile( next_platform.localVlistFilePath, outputPath );
									
									var vlistPath = outputPath + "/" + next_platform.VListFileName;

									Log("HELLOURBLY OUTPUT: " + vlistPath);
									
									next_platform.DumpRemoteVList (next_platform.localVlistFilePath, Get.BorrowStream(vlistPath));
									
									var temp = Get.GetString(next_platform.VListFileName);
									Log ("RETURNING: "+next_platform.platform_id);
									Console.WriteLine("GETS THE STRING NAME LOCALLY: "+temp);
									
									stream.Close();
									Log ("PASSED IN: "+download_vlist_queue.Count);
								}
								else
								{
									Log ("PASSED IN: "+download_vlist_queue.Count);
									// A plain vlist is parsed straight from the fetched file.
									using(var vlistStream = Get.BorrowStream( next_platform.localVlistFilePath ) )
									{
										next_platform.DumpRemoteVList(next_platform.localVlistFilePath, vlistStream);
									}

									Log ("FETCHED THE '"+_vlm+"' ... '"+file_name
									     +" usd im final_file_name:'"+ ( _vlm.final_file_name == null ? "" : _vlm.final_file_name ) + "'. Returning with platform_versions "+next_platform.platform_id);
								}
								
								// The last platform's callback finds the queue empty and triggers evaluation.
								if (download_vlist_queue.Count == 0) {
									Log ("PASSED IN: "+download_vlist_queue.Count);
									on_vlist_download_completed ();
									Log ("THIS HAS FINALLY DOWNLOADED");
									return;
								}
							}
							else
								Error = CloudSyncError.NoRemoteVlist;
						},
						(float cmp) => completion = (int) Math.Floor (cmp*100f)
						);
				}
			}
		}

		/// <summary>
		/// Runs once every queued vlist is parsed: it diffs the vlists, then starts the download
		/// thread.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]static void on_vlist_download_completed() {
			Log ("Versuch");

			EvaluateDownloadSize ();
			on_versions_aligned ();
		}

		/// <summary>
		/// For each platform that has both vlists, it checks every remote entry. An entry is queued
		/// when its md5 differs or the local file is missing. With an integrity check, an unchanged
		/// entry is queued when the file on disk hashes differently. A new entry is queued when it
		/// is not in the local vlist; in zip mode only entries listed in zipFilePath are queued.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]static void EvaluateDownloadSize ()
		{
			Log("Evaluting the size of the bahsie: " + ZipFilePathEnabled);

			updated_files.Clear();

			System.Text.StringBuilder missing_files = new System.Text.StringBuilder();

			//	evaluate the downloads
			foreach (var vlist_kvp in platforms_data) {

				PlatformData pd = vlist_kvp.Value;

				Log( "----- EVALUATING: pd:{0}", pd.platform_id );

				// A platform that lacks either vlist adds nothing to updated_files.
				if (pd.localVlist != null && pd.remoteVlist != null) {
					foreach (var file_kvp in pd.remoteVlist) {
						FileEntry fe, remote_file;
						string relative_file_path = file_kvp.Key;

						remote_file = file_kvp.Value;
						// The download step uses local_uri as the destination, so it is set even
						// for entries that end up not queued.
						remote_file.local_uri = pd.localPlatformContentPath + relative_file_path;

						if (pd.localVlist.TryGetValue(relative_file_path, out fe)) {
							// Example: local md5 "aa…" and remote md5 "bb…" queue the file;
							// matching md5s still queue it if the file is gone from disk.
							if (fe.md5 != remote_file.md5 || !System.IO.File.Exists(pd.localPlatformContentPath + relative_file_path)) {
								updated_files.Add (remote_file);
								Log("Updated file: " + relative_file_path);
							} else if (PerformLocalIntegrityCheck ) {
								string local_file_path = pd.localPlatformContentPath + relative_file_path;

								// Per-file logging happens only while vlistTotalFiles is below
								// 100.
								if (vlistTotalFiles < 100)
									Log("Checking integrity of {0}", local_file_path );

								if (System.IO.File.Exists (local_file_path)) {
									// The hash is written as lowercase hex, two characters per
									// byte and 32 in all, and compared case-sensitively with the
									// remote md5 string.
									System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider ();

									byte[] hash = md5.ComputeHash (System.IO.File.ReadAllBytes (local_file_path));
									StringBuilder sb = new StringBuilder ();    
									foreach (byte b in hash) {
										sb.Append (b.ToString ("x2"));
									}

									if (sb.ToString () != remote_file.md5) {
										Log ("File {0} has bad MD5 local='{1}' remote='{2}'", local_file_path, sb.ToString (), remote_file.md5);

										updated_files.Add (remote_file);
									}

								} else {
									Log ("Is missing {0}", local_file_path);

									updated_files.Add (remote_file);
								}
							}
						} else if (ZipFilePathEnabled) {

							// In zip mode, a file absent from the local vlist is queued only if
							// its relative path matches an entry in Get.Content.zipFilePath.
							foreach (var zip_file in Get.Content.zipFilePath) {
								if (zip_file == relative_file_path) {
									Log ("zip_file {0} found, updating zip_file_path", relative_file_path);
									updated_files.Add (remote_file);
									break;
								} else {
									Log ("remote_file {0} not found in localVlist", relative_file_path);
								}
							}

						} else {

							// Outside zip mode, any remote file that is not in the local vlist is
							// new and is queued.
							updated_files.Add (remote_file);


							if (!NoLocalVlist)
								Log ("Not found in local Vlist: " + relative_file_path);
						}

					}

				}
			}

			Log("FINISH: Evaluting the size of the bahsie: " + ZipFilePathEnabled);

			// FileEntry defines no equality, so Distinct compares references and only drops the
			// same entry object added twice.
			updated_files = updated_files.Distinct().ToList();

			if ( missing_files.ToString().Length > 0 ) {
				new Exception("Missing files:\n" + missing_files.ToString()).Log();
			}

			// Example: lengths 100, 250 and 50 give 400. LINQ's int Sum throws OverflowException
			// above int.MaxValue.
			totalDownloadSize = updated_files.Sum( fe => fe.length );
			Log( "Estimated download size = {0}", totalDownloadSize );
		}

		/// <summary>
		/// Sets doDownloadRunning before the thread starts, so that the loops in _doDownload see it
		/// as true; the method returns at once.
		/// </summary>
		public static void doDownload()
		{
			Log( "CloudSync.doDownload()" + doDownloadRunning );

			doDownloadRunning = true;

			Thread thread = new Thread( _doDownload );
			thread.Start();
		}

		/// <summary>
		/// The work queue for _doDownload, rebuilt from updated_files only when queueState is 0.
		/// </summary>
		static Queue<FileEntry> downloadQueue = new Queue<FileEntry>();
		/// <summary>
		/// Cycles through 0 to 9; for example, round 9 plus one wraps to 0.
		/// </summary>
		static int downloadRound = 0;
		static DateTime lastCheckTime = DateTime.Now;
		static int localVersion;
		static int progressMax;
		static int progressMin;
		static int queueState;
		public static bool PerformLocalIntegrityCheck = false;
		public static int display_state;
		static object downloadListLock = new object();
		public static int vlistTotalFiles;
		public static int vlistFilesChecked;
		public static long ErrorParam;
		public static System.Exception Exception;
		/// <summary>
		/// Every wait and download loop checks this flag. doDownload and doDownloadWhilePlaying set
		/// it to true; StartDownload and Reset clear it.
		/// </summary>
		static bool doDownloadRunning;
		static bool downloadWhilePlayingRunning;

		/// <summary>
		/// Runs on a worker thread in one of two modes. In while-playing mode, DownloadWhilePlaying
		/// starts a nested _doDownload on another thread; because downloadWhilePlayingRunning is
		/// then true, the nested call takes queue mode. This thread then waits for the queue and
		/// the extractions to finish. Queue mode polls every 100 ms, keeps up to 10 downloads in
		/// flight and ends when the queue is empty. Both modes end by storing the remote version
		/// and setting finished.
		/// </summary>
		static void _doDownload()
		{	
			Log( "その条　盾０※ｄ窖筯ｑ＞尛繚圼簹兴旧り＆… {0}-{1}-{2}-{3}", ZipFilePathEnabled, Content != null, Content.isGoingn,ZipContent != null );
			progressMax = 100;
			progressMin = 0;
			if( ZipFilePathEnabled && Content != null && Content.isGoingn && ZipContent != null )
			{
				Log ("NOW WE DOWNLOAD going n...?");
			}

			// Example: with three updated files, the queue gets those three entries and
			// downloadRound moves forward by one.
			if( queueState == 0 )
			{
				userCosentRequested = true;
				lastCheckTime = DateTime.Now;

				downloadQueue = new Queue<FileEntry>( updated_files );
				downloadRound++;
				downloadRound %= 10;
				Log ("INTERESTING THING HAPPENED HERE vb: "+updated_files + " vr:" + downloadQueue+ " dq:"+downloadRound);
				
				userCosentRequested = false;
			}

			// Cleared on each run, so extraction counts are compared against zipFilePath for this
			// run only.
			extracted_file_names.Clear();
			
			downloading = true;
			
			downloadedSize = 0;
			
			lastCheckTime = DateTime.Now;

			// Downloads in flight. The for loop's step increments it, and download callbacks or
			// early skips decrement it.
			int filesInProgress = 0;
			
			// Taken only for goingn content that downloads while playing, and only when no
			// while-playing download is already running.
			if (Content != null && Content.isGoingn && Content.downloadWhilePlaying && !downloadWhilePlayingRunning) {
				log.unreportedProgress = 0;

				Log( "Content.downloadWhilePlaying" );

				// Waits while the queue still has entries or fewer archives have been extracted
				// than zipFilePath lists, adding 1/6 to progress each second.
				Action	EvaluatingWhilePlayingDownloadLoop = (() =>
				{
					Log( "EvaluatingWhilePlayingDownloadLoop" );

					log.Log( string.Format( "downloadPending={0}", downloadPending ) );	

					for( ; doDownloadRunning && ( downloadPending || extracted_file_names.Count < Content.zipFilePath.Count ); )
					{
						Log( "Sleeping... ({0}/{1})", extracted_file_names.Count, Content.zipFilePath.Count );

						Thread.Sleep( 1000 );
						log.unreportedProgress += 1f/6;						
					}
				});


				Log( "vlist revision = {0}.", remoteVersionId );
				Log( "Continue possibly outside?—個＄?！…>textTryGetValue最忠稜弗緣・テ峇"  );

				// Blocks until the queue is empty. The completion lambda runs on the nested worker
				// thread after its _doDownload returns.
				DownloadWhilePlaying (Content.zipFilePath, () => {

					Log( "simpleIndicator.doSetPhaseClock ( +SECS( 420 ), ''Unzipping'' );" );

					// Waits until every listed zip path has been extracted, adding 1/7 to progress
					// each second.
					for (; doDownloadRunning && extracted_file_names.Count < Content.zipFilePath.Count; ) {
						Log( "Waiting... ({0}/{1})", extracted_file_names.Count, Content.zipFilePath.Count );
						Thread.Sleep( 1000 );
						log.unreportedProgress += 1f/7;
					}
					// delete the .zip_complete files from the unzipped folder
					string _tempOutputFolder = Common.File.outputPath + "unzipped/";
					string _zipExt=".zip_complete";
					int _unzippedFileCount=0;
					// Directory.GetFiles throws DirectoryNotFoundException if the unzipped folder
					// does not exist. Any file whose name contains ".zip_complete" is deleted.
					string[] _fileArr = Directory.GetFiles(_tempOutputFolder);
					for(int i=0;i<_fileArr.Length;i++){
						int _tempIndex = _fileArr[i].IndexOf(_zipExt);
						if((_tempIndex)!=-1){
							_unzippedFileCount++;
							System.IO.File.Delete(_fileArr[i]);
						}
					}
									
					Log( "Unzipped~" );
					
					Log("Unzipped Remote Version Id: " + remoteVersionId);
					downloading = false;
					log.unreportedProgress = 0;
					
				});
				
				// Runs the wait on this thread after DownloadWhilePlaying returns.
				EvaluatingWhilePlayingDownloadLoop();
			}
			else
			{
				Log( "downloadQueue.Count={0}    userCosentRequested={1}   downloadingPending={2}", downloadQueue.Count, userCosentRequested, downloadPending );

				for( ; doDownloadRunning &&
				          ( downloadQueue.Count > 0 || // #1. soemtimes query on start. ||
							userCosentRequested ||     // #2. here, a delay between clearance for download and user dismissing the request for consent. ||
							downloadPending			                 // #3. some download threads are left running.
				        ); )
				{
					// Polls every 100 ms. Between polls, the inner loop starts new downloads until
					// 10 are in flight.
					Thread.Sleep( 100 );

					log.unreportedProgress += 1f/5;

					// A continue still runs the step filesInProgress++, so each skip path
					// decrements first to leave the count unchanged.
					for( ; doDownloadRunning && filesInProgress < 10 && downloadQueue.Count > 0; filesInProgress++ )
					{
						var roamingFile = downloadQueue.Dequeue();

						Log( ">--------┌  青春☆オリジナル→＼(^0^)／  ┐-------<" );

						Log("Beginning download of {0}", roamingFile.uri );

						// Uses the local_uri from evaluation, or contentPath plus the bare file
						// name when there is no Content.
						string destination_path = Content != null ? roamingFile.local_uri : contentPath + Path.GetFileName (roamingFile.name);

						// In zip mode, the entry's relative name is kept under the content path,
						// for example contentPath + "3/pack.zip".
						if(ZipFilePathEnabled)
							destination_path = Content != null ? Content.contentPath + roamingFile.name : contentPath + Path.GetFileName (roamingFile.name);

						// Skips any entry whose destination resolves outside the content folder,
						// for example a name such as "a/../../x".
						if( !IsInsideFolder( Content != null ? Content.contentPath : contentPath, destination_path ) ) {
							Log( "Skipping {0}: destination {1} is outside the content folder", roamingFile.name, destination_path );
							filesInProgress--;
							continue;
						}

						// An entry with no uri but a local source is not downloaded. Only zip
						// sources are extracted, into destination + Content.workPath.
						if( roamingFile.uri == null && roamingFile.local_uri != null ) {
							string src_path = roamingFile.local_uri;
					
							Log( "Copying from {0} to {1}", src_path, destination_path );
					
							if( src_path.Contains( ".zip" ) ) {
								Set.UnzipFile( src_path, destination_path + Content.workPath );

								if( src_path.Contains( ".zip" ) ) {
									Log( "QQQ-Extracted: " + destination_path );
									extracted_file_names.Add( destination_path );
								}
							}
							else {
								Log( "Skipping locally cached non-zip file {0}", roamingFile.local_uri );
							}

							filesInProgress--;
							continue;
						}

						// The download runs asynchronously. The callback receives the output path,
						// or null on failure; either way it frees a slot at the end.
						Get.fileDownload(roamingFile.uri, roamingFile, destination_path,
							(output_file_name) => {

								log.unreportedProgress = 0;

								if (output_file_name != null)
								{
									currentDownloadSize -= roamingFile.length;
	
									Log( "PROCESSING download output file {0}...", output_file_name );

									// In zip mode, the archive is unzipped into outputPath +
									// "unzipped/" and recorded, which is what the while-playing
									// waits count.
									if (ZipFilePathEnabled && output_file_name.EndsWith (BlockBlob.ZIP_EXTENSION)) {
										Set.UnzipFile (output_file_name, Common.File.outputPath + "unzipped/");
										extracted_file_names.Add (output_file_name);
									}

									// Finds the platform whose content path appears in the output
									// path. When none matches, FirstOrDefault yields a default
									// pair whose Value is null.
									var npd = platforms_data.Where( p => output_file_name.Contains(p.Value.localPlatformContentPath) ).FirstOrDefault();
									if( npd.Value != null)
									{
										var pd = npd.Value;
										// Example: content path "c/3/" and output "c/3/img/a.png"
										// give "img/a.png".
										var relative_file_name = output_file_name.Substring(pd.localPlatformContentPath.Length);

										Log ("QA all_good and in here !!!! Checking relative_file_name '" + relative_file_name +"' ? = '"+ pd.VListFileName +"'." );

										// For goingn content, the platform's own vlist file is
										// left where it is. The copy logic runs only when
										// Get.outputFilePath has segments.
										if (( Content.shortname != "goingn" || ( Content.shortname == "goingn" && relative_file_name != pd.VListFileName ))
											&& Get.outputFilePath.Count() > 0 ) {
											
											Log( "   comparing <file.name>='" + roamingFile.name + "' with... ");
											
											// The body reads only the last element of
											// Get.outputFilePath, and the non-image branch breaks
											// on its first pass.
											for (int i = 1; i <= Get.outputFilePath.Length; i++) {
												
												Log( "....Get.outputFilePath.Last()+'/'= '" + ( Get.outputFilePath.Last () + "/" ) + "'" );

												string fe_name = roamingFile.name;

												if( Get.isUserImageBeingDownloaded ) {

													// pngs dont match so check whether file name at least starts with "CharacterCreation" and 
													// 		.... that the 
													// 		.... directory matches
					
													Log ("DOING THE PNG MATCH '"+ fe_name +"' == '"+Get.outputFilePath [Get.outputFilePath.Length - 1] +"' ?" );
													
													// For a user image, the file is moved only when the
													// last path segment starts with "CharacterCreation"
													// and the file name starts with that segment.
													if (Get.outputFilePath [Get.outputFilePath.Length - 1].StartsWith("CharacterCreation") ) {

														Log( "**** determining IF '"+ fe_name +"' startsWith '"+Get.outputFilePath [Get.outputFilePath.Length - 1] + "' "+ Array.IndexOf( Get.outputFilePath, fe_name  ) );

														if( fe_name.StartsWith (Get.outputFilePath [Get.outputFilePath.Length - 1]) ) {

															// Base path plus the segments joined by "/"; for
															// example, ["img", "CharacterCreation1.png"] becomes
															// base + "img/CharacterCreation1.png".
															var path =
																(Get.isGoingn && Get.Content.zipFilePath.Count() > 0 ? Get.Content.contentPath : Get.localAppDataPath) +
																String.Join ("/", Get.outputFilePath.ToArray ());

															Log ("FINAL DESTINATION IS: '" + path + "'");

															System.IO.File.Copy (output_file_name, path, true);
															System.IO.File.Delete ( output_file_name );

															var filePaths = Directory.GetFiles (Get.localAppDataPath, "*.c00*");
															Log (filePaths.ToString ());

															if (filePaths != null) {
																log.Log ("*******************THE PATHS********************");
																foreach (var filePath in filePaths) {
																	log.Log (filePath.ToString ());
																}

															}
															Log ("Hallo" + extracted_file_names.Count);
														}
													}

													Log ("夏だよ Get.outputFilePath = " + Get.outputFilePath.Last () + "/" + roamingFile.name + "'");
														   
												} else {

													// Example: last segment "cache", name "x.dat" and
													// relative name "cache/x.dat" match.
													var matches = Get.outputFilePath.Last () + "/" + fe_name == relative_file_name;
													Log ("U寒ഴ경栀labelText >== 研辙鳄筜ラ掉溴砖覜研販觰伯凵…' " + matches.ToString () + "'");

													// A match moves the file to localAppDataPath + the
													// last segment and also removes the tmp folder left
													// by vlist unzipping.
													if (matches) {

														Log ("GoingN Content match to Vlist, relative_file_name:" + relative_file_name + " name:" + roamingFile.name);

														var path = Get.localAppDataPath + Get.outputFilePath.Last ();
														Log ("PATH for cache :" + path);
														System.IO.File.Copy (output_file_name, path, true);
														System.IO.File.Delete( output_file_name );
														if (Directory.Exists (Get.outputPath + "tmp"))
															Directory.Delete (Get.outputPath + "tmp", true);

														var filePaths = Directory.GetFiles (Get.localAppDataPath, "*.*");
														Log (filePaths.ToString ());
														if (filePaths != null) {
															log.Log ("*******************THE PATHS********************");
															foreach (var filePath in filePaths) {
																log.Log (filePath.ToString ());
															}

														}
														break;

													} else {
														// A mismatch moves the file to the same cache path
														// but keeps the tmp folder.
														Log ("Prdct Content match to Vlist, relative_file_name:" + roamingFile.name + " name:" + roamingFile.name);
														var path = Get.localAppDataPath + Get.outputFilePath.Last ();
														Log ("PATH FOR CACHE: "+path);
														System.IO.File.Copy (output_file_name, path, true);
														System.IO.File.Delete (output_file_name);

														var filePaths = Directory.GetFiles (Get.localAppDataPath, "*.c00*");
														log.Log ("*******************THE FILE PATHS********************");
														Log (filePaths.ToString ());
														if (filePaths != null) {
															foreach (var filePath in filePaths) {
																log.Log (filePath.ToString ());
															}

														}

														break;
													}


												}
											}
										}
									}
									else{
										Log( "EXCEPTION: pd (for path: {0}) was null in _doDownload", output_file_name );
									}
									
									Log( "COMPLETED DOWNLOAD: " + output_file_name );
								}
								
								// Frees the slot so that the polling loop can start another
								// download.
								filesInProgress--;
							});
					}
				};
			}
			Log( "CloudSync._doDownload/Exit" );

			// The version now installed, so the next start compares against it.
			WriteLocalVersion();
			// finished is set after the version is written, so a caller that sees it can rely on
			// the stored version.
			downloading = false;
			finished = true;
		}
		
		/// <summary>
		/// Resolves both paths to full form and adds one trailing separator to the root. Example:
		/// base "/data/c" with path "/data/cx/f" gives root "/data/c/", which is not a prefix, so
		/// the result is false. An empty base means the current directory, with path taken relative
		/// to it. The comparison is ordinal and therefore case-sensitive.
		/// </summary>
		private static bool IsInsideFolder( string basePath, string path )
		{
			string root = Path.GetFullPath( string.IsNullOrEmpty( basePath ) ? "." : basePath )
				.TrimEnd( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar ) + Path.DirectorySeparatorChar;
			string full = Path.GetFullPath( string.IsNullOrEmpty( basePath ) ? Path.Combine( ".", path ) : path );
			return full.StartsWith( root, StringComparison.Ordinal );
		}

		/// <summary>
		/// True while downloadQueue still has entries; downloads already in flight are not counted.
		/// Setting it has no effect, and each read writes a log line.
		/// </summary>
		private static bool	downloadPending {
			set {
				
			}
			get {
				var	downloadIsPending	= downloadQueue.Count > 0;
				Log ("There are files still to be downloaded, 堆積하纫貅ｷｫ１＝シ≧？"+ downloadIsPending);
				
				return	downloadIsPending;
			}
		}
		
		public static bool downloading { get; private set; }

		/// <summary>
		/// True once the sync has nothing left to do: the content was up to date, or the download
		/// loop has ended.
		/// </summary>
		public static bool finished { get; private set; }

		/// <summary>
		/// Polls every second until the output file exists, except in zip mode, where it stops
		/// waiting at once. It then subtracts the entry's length, copies a non-empty source path to
		/// the output name with the zip extension removed, and signals the event.
		/// </summary>
		static void fileDownloaded(string file_download_path, FileEntry roamingFile, string output_file_name, AutoResetEvent A)
		{
			Log ("THE coordinates... '{0}'", file_download_path +" fn:"+ output_file_name);
			
			for ( ; System.IO.File.Exists (output_file_name) == false; ) {
				
				if (ZipFilePathEnabled) {
					break;
				}
				
				log.Warn( "File {0} not physically present. Will wait a little then try again...", output_file_name );	
				
				Thread.Sleep(1000);
			}
			
			currentDownloadSize -= roamingFile.length;
			
			if(file_download_path.Length > 0){
				System.IO.File.Copy( file_download_path, output_file_name.Replace(BlockBlob.ZIP_EXTENSION,""), true);
			}
			
			Log( "COMPLETED DOWNLOAD: " + output_file_name );
			
			A.Set();
		}

		public static bool unzipping { get; private set; }

		/// <summary>
		/// Reached once the vlists have been diffed; starts the download thread.
		/// </summary>
		static void on_versions_aligned()
		{
			doDownload();
		}

		/// <summary>
		/// Starts the nested download thread, then blocks the caller, polling each second until
		/// downloadQueue is empty.
		/// </summary>
		public static void DownloadWhilePlaying( List<string> zipFilePaths, Action onCompleted)
		{
			doDownloadWhilePlaying( onCompleted );

			downloading = true;
			
			for ( ; downloadPending; )
				Thread.Sleep( 1000 );
			
			downloading = false;	
			
			Log( "NOTIFY UPDATE MANAGER UI THAT DOWNLOAD COMPLETE!" );
		}

		/// <summary>
		/// Both flags are set before the thread starts, so the nested _doDownload takes queue mode.
		/// downloadWhilePlayingRunning is cleared before onCompleted runs.
		/// </summary>
		static void doDownloadWhilePlaying ( Action onCompleted )
		{
			Log( "in doDownloadWhilePlaying, original status of doDownloadRunning = {0}", doDownloadRunning );

			doDownloadRunning = true;
			downloadWhilePlayingRunning = true;

			Thread thread = new Thread( () => {
				_doDownload();
				downloadWhilePlayingRunning = false;
				onCompleted();
			} );
			thread.Start();
		}
	}
}

/*
 * Drives CloudSync against a local HTTP server that serves files from a temporary blobs folder,
 * with the installed copy in a temporary content folder. Each test writes the remote and installed
 * files, starts a download and polls until the expected state appears. The server records every
 * requested path, so tests can check which files were fetched and which were not.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Common;
using JalraDex;
using Xunit;

public class CloudSyncTests : IDisposable
{
	readonly string root = Path.Combine(Path.GetTempPath(), "cloudsync-" + Guid.NewGuid().ToString("N"));
	readonly HttpListener server = new HttpListener();
	readonly ConcurrentQueue<string> requests = new ConcurrentQueue<string>();
	string blobs, content;

	public CloudSyncTests()
	{
		blobs = Path.Combine(root, "blobs") + "/";
		content = Path.Combine(root, "content") + "/";
		// Binding port 0 lets the system pick a free port. The probe is stopped so that the
		// HttpListener can take that port.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		new Thread(Serve) { IsBackground = true }.Start();
		Azure.API.Endpoint = "http://127.0.0.1:" + port;
		Common.File.outputPath = Path.Combine(root, "out") + "/";
	}

	void Serve()
	{
		// Closing the listener in Dispose makes GetContext throw, which ends this background loop.
		try {
			while (true) {
				var ctx = server.GetContext();
				requests.Enqueue(ctx.Request.Url.AbsolutePath);
				// A request path maps straight to a file under the blobs folder, and any missing
				// file answers 404.
				string path = blobs + ctx.Request.Url.AbsolutePath.TrimStart('/');
				if (System.IO.File.Exists(path)) {
					byte[] data = System.IO.File.ReadAllBytes(path);
					ctx.Response.OutputStream.Write(data, 0, data.Length);
				} else
					ctx.Response.StatusCode = 404;
				ctx.Response.Close();
			}
		} catch (HttpListenerException) { } catch (ObjectDisposedException) { }
	}

	public void Dispose()
	{
		server.Close();
		try { Directory.Delete(root, true); } catch (IOException) { }
	}

	static string Md5(string text) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();

	/// <summary>
	/// Takes name and content pairs. Each entry uses the name as its uri, with the content's MD5
	/// and length: VList("a.txt", "new A") lists a.txt with length 5.
	/// </summary>
	static string VList(params string[] nameAndText) =>
		"<vlist>" + string.Concat(Enumerable.Range(0, nameAndText.Length / 2).Select(i =>
			$"<file name=\"{nameAndText[2 * i]}\" uri=\"{nameAndText[2 * i]}\" md5=\"{Md5(nameAndText[2 * i + 1])}\" length=\"{nameAndText[2 * i + 1].Length}\"/>")) + "</vlist>";

	void Put(string path, string text)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		System.IO.File.WriteAllText(path, text);
	}

	// Installed: a.txt "old A", b.txt "B"; remote version 2 with a.txt "new A", b.txt "B".
	void Setup(string installedA, string listedA, string remoteA, bool remoteVlist = true)
	{
		Put(blobs + "client-demo/version/current_version", "2");
		if (remoteVlist)
			Put(blobs + "client-demo/vlist/demo.vlist", VList("a.txt", remoteA, "b.txt", "B"));
		Put(blobs + "client-demo/a.txt", remoteA);
		Put(blobs + "client-demo/b.txt", "B");
		Put(content + "1/demo.vlist", VList("a.txt", listedA, "b.txt", "B"));
		Put(content + "1/a.txt", installedA);
		Put(content + "1/b.txt", "B");
	}

	void Start(bool integrityCheck = false)
	{
		var store = new FileManager_StorageFolder(content, false) { shortname = "demo", platforms = { 1 } };
		// CloudSync keeps its state in statics, so it is reset before each run.
		CloudSync.Reset();
		CloudSync.PerformLocalIntegrityCheck = integrityCheck;
		CloudSync.log = new Log(store, "cloudsync.log", true);
		CloudSync.StartDownload(store, new ZipManager_SharpZipLib(store));
	}

	static void WaitFor(Func<bool> done)
	{
		// Polls every 50 ms for up to 200 tries, about ten seconds. An IOException from a file
		// still being written counts as not yet done.
		for (int i = 0; i < 200; i++, Thread.Sleep(50))
			try { if (done()) return; } catch (IOException) { }
		// This last check fails the test if the condition never held.
		Assert.True(done());
	}

	[Fact]
	public void DownloadsOnlyTheChangedFile()
	{
		Setup("old A", "old A", "new A");
		Start();
		WaitFor(() => System.IO.File.ReadAllText(content + "1/a.txt") == "new A");
		Assert.Equal(new[] { "a.txt" }, CloudSync.updated_file_names.ToArray());
		// Only "new A" is counted, at 5 characters.
		Assert.Equal(5, CloudSync.totalDownloadSize);
		Assert.DoesNotContain("/client-demo/b.txt", requests);
		// The version is recorded once installed, so the next start fetches no list.
		WaitFor(() => CloudSync.finished);
		int asked = requests.Count;
		Start();
		WaitFor(() => CloudSync.finished);
		Assert.DoesNotContain("/client-demo/vlist/demo.vlist", requests.Skip(asked));
	}

	[Fact]
	public void IntegrityCheckRefetchesAFileWhoseContentNoLongerMatchesItsMd5()
	{
		// The installed list and the remote list agree on a.txt. Only the integrity check,
		// comparing the damaged content with the listed MD5, can find the mismatch.
		Setup("damaged", "A", "A");
		Start(integrityCheck: true);
		WaitFor(() => System.IO.File.ReadAllText(content + "1/a.txt") == "A");
		Assert.Equal(new[] { "a.txt" }, CloudSync.updated_file_names.ToArray());
	}

	[Fact]
	public void MissingRemoteVlistIsReportedAndNothingIsFetched()
	{
		Setup("old A", "old A", "new A", remoteVlist: false);
		Start();
		WaitFor(() => CloudSync.Error == CloudSync.CloudSyncError.NoRemoteVlist);
		Assert.Empty(CloudSync.updated_file_names);
		// Without the remote list, no file download is attempted.
		Assert.DoesNotContain("/client-demo/a.txt", requests);
	}
}

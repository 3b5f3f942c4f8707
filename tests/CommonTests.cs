/*
 * Tests the Common library's file stores, zip packing and extraction, local dictionary reading,
 * scheduler, log and timed web request code, each against a fresh temporary folder. The
 * constructor creates the folder and a FileManager_StorageFolder rooted in it, and Dispose deletes
 * it recursively, so every test starts empty and leaves no files behind. The zip tests pack and
 * extract through that same file manager's getWinPath paths. The request tests start a one-shot
 * HttpListener on a free loopback port, and the scheduler tests move Time's clock forward between
 * Update calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Serialization;
using Common;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;
using File = System.IO.File;

public class CommonTests : IDisposable
{
	/// <summary>
	/// The GUID suffix gives each test its own folder, since xUnit builds a new instance of the
	/// class for every test.
	/// </summary>
	readonly string dir = Path.Combine(Path.GetTempPath(), "common_" + Guid.NewGuid().ToString("N"));
	readonly FileManager_StorageFolder fm;

	public CommonTests()
	{
		Directory.CreateDirectory(dir);
		fm = new FileManager_StorageFolder(dir, false);
	}

	public void Dispose()
	{
		Directory.Delete(dir, true);
	}

	[Fact]
	public void ZipsAFolderAndUnzipsItBack()
	{
		fm.CreateDirectory("src");
		fm.writeTextToFile("src/a.txt", "alpha");
		fm.writeTextToFile("src/b.bin", "beta");
		var zip = new ZipManager_SharpZipLib(fm);
		// The folder is passed as a full path; src is deleted after packing, so the extract below
		// has to rebuild it from the archive alone.
		zip.packFolders(fm.getWinPath("pack.zip"), new List<string> { fm.getWinPath("src") }, false);
		fm.DeleteDirectory("src");
		// With only the archive path, extractFile restores src beside the archive and, as the last
		// assertion checks, deletes pack.zip when done.
		zip.extractFile(fm.getWinPath("pack.zip"));
		Assert.Equal("alpha", File.ReadAllText(fm.getWinPath("src/a.txt")));
		Assert.Equal("beta", File.ReadAllText(fm.getWinPath("src/b.bin")));
		Assert.False(fm.FileExists("pack.zip"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void StoresListsAndDeletesFiles(bool isolated)
	{
		// Runs once against the temporary-folder store and once against isolated storage; isolated
		// storage lies outside dir, so the GUID subfolder keeps runs apart and the test deletes
		// its own files.
		FileManager store = isolated ? new FileManager_IsolatedStorage() : fm;
		string sub = "t" + Guid.NewGuid().ToString("N");
		store.CreateDirectory(sub);
		store.writeTextToFile(sub + "/save.txt", "hello");
		// merge appends, so the file becomes "hello world", 11 characters, which is the size
		// GetFileSize must report.
		store.merge(sub + "/save.txt", " world");
		using (var reader = new StreamReader(store.OpenStreamRead(sub + "/save.txt")))
			Assert.Equal("hello world", reader.ReadToEnd());
		Assert.Equal(11, store.GetFileSize(sub + "/save.txt"));
		string[] files = store.GetFiles(sub, "*");
		Assert.Single(files);
		// files[0] goes straight back into DeleteFile, so whatever form of path GetFiles returns
		// must be one the same store accepts.
		store.DeleteFile(files[0]);
		Assert.False(store.FileExists(sub + "/save.txt"));
		store.DeleteDirectory(sub);
		Assert.False(store.DirectoryExists(sub));
	}

	[Fact]
	public void ReadsALocalDictionaryFile()
	{
		using (var w = new BinaryWriter(fm.OpenStreamWrite("en.lcf", FileMode.Create)))
		{
			// Layout read by LocalDictionary: an entry count, then for each entry a key, a value
			// count and that many length-prefixed strings. Here "title" has two values and "max"
			// has one.
			w.Write(2);
			w.Write("title"); w.Write(2); w.Write("Tallalor"); w.Write("Menu");
			w.Write("max"); w.Write(1); w.Write("99");
		}
		LocalDictionary dict;
		using (var r = new BinaryReader(fm.OpenStreamRead("en.lcf")))
			dict = new LocalDictionary(r);
		Assert.Equal(new[] { "Tallalor", "Menu" }, dict["title"]);
		int max = 0;
		// TryGetInt must parse the stored string "99" into the ref variable.
		dict.TryGetInt("max", 0, ref max);
		Assert.Equal(99, max);
	}

	[Fact]
	public void SchedulerRunsADueTask()
	{
		Time.refresh_frames = 0;
		// Zeroing refresh_frames and calling Time.Update brings Time up to date before any task is
		// scheduled; the other scheduler tests start the same way.
		Time.Update();
		int runs = 0;
		var task = new ScheduledTask("once", () => runs++, 0, 0);
		var scheduler = new Scheduler(10);
		scheduler.Schedule(task);
		scheduler.Start();
		scheduler.Update();
		// Two Updates but one run: a task without a period must run once and then be marked
		// terminated.
		scheduler.Update();
		Assert.Equal(1, runs);
		Assert.True(task.terminated);
	}

	[Fact]
	public void LogIsWrittenToItsFile()
	{
		var log = new Log(fm, "game.log", true, true, false);
		log.log("started {0}", 1);
		log.error("bad", new Exception("boom"));
		// Lines logged before transferDataToFile and the "more" line logged after it must all
		// reach the file once Close is called, giving three lines.
		log.transferDataToFile();
		log.log("more");
		log.Close();
		string[] lines = File.ReadAllLines(fm.getWinPath("game.log"));
		Assert.Equal(3, lines.Length);
		Assert.StartsWith("General:", lines[0]);
		Assert.EndsWith(":started 1", lines[0]);
		// Each line starts with its category and a colon; the error line ends with the message and
		// the exception's message, joined by a space.
		Assert.StartsWith("Error:", lines[1]);
		Assert.EndsWith(":bad boom", lines[1]);
	}

	[Fact]
	public void TimedRequestGetsItsAnswer()
	{
		using (Serve(0, "pong"))
			Assert.Equal("pong", Fetch(5000));
	}

	[Fact]
	public void TimedRequestIsAbortedPastItsTimeout()
	{
		// The server waits 3000 ms but Fetch allows only 200 ms, so RequestInfo must abort the
		// request; EndGetResponse then throws a WebException with status RequestCanceled.
		using (Serve(3000, "late"))
		{
			var ex = Assert.Throws<WebException>(() => Fetch(200));
			Assert.Equal(WebExceptionStatus.RequestCanceled, ex.Status);
		}
	}

	[Fact]
	public void SDictionaryRoundTripsThroughXml()
	{
		var dict = new SDictionary<int, string> { { 1, "potion" }, { 7, "ether" } };
		Assert.Equal(dict, XmlRoundTrip(dict));
		// An empty dictionary must also survive serialization and come back with no entries.
		Assert.Empty(XmlRoundTrip(new SDictionary<int, string>()));
	}

	[Fact]
	public void ExtractRefusesEntriesOutsideTheFolder()
	{
		using (var zip = new ZipOutputStream(fm.OpenStreamWrite("evil.zip", FileMode.Create)))
		{
			// If this entry were written, it would land one level above out, directly in dir;
			// extraction must throw InvalidDataException instead and write nothing there.
			zip.PutNextEntry(new ZipEntry("../evil.txt"));
			zip.Write(new byte[] { 1 }, 0, 1);
		}
		fm.CreateDirectory("out");
		Assert.Throws<InvalidDataException>(() => new ZipManager_SharpZipLib(fm).extractFile(fm.getWinPath("evil.zip"), fm.getWinPath("out"), new List<string>()));
		Assert.False(File.Exists(Path.Combine(dir, "evil.txt")));
	}

	[Fact]
	public void ExtractSkipsEntriesAlreadyExtracted()
	{
		fm.CreateDirectory("src");
		fm.writeTextToFile("src/a.txt", "alpha");
		var zip = new ZipManager_SharpZipLib(fm);
		zip.packFolders(fm.getWinPath("pack.zip"), new List<string> { fm.getWinPath("src") }, false);
		List<string> done;
		// The packed folder is still on disk unchanged, so its 5-byte entry ("alpha") counts as
		// already extracted and is listed in done. Once a.txt is rewritten it no longer matches,
		// and nothing counts.
		Assert.Equal(5, zip.getExtractedSize(fm.getWinPath("pack.zip"), out done));
		Assert.Equal(new[] { "src/a.txt" }, done);
		fm.writeTextToFile("src/a.txt", "changed");
		Assert.Equal(0, zip.getExtractedSize(fm.getWinPath("pack.zip"), out done));
	}

	[Fact]
	public void GetFilesMatchesWildcardPatterns()
	{
		foreach (string name in new[] { "a.txt", "B.TXT", "c.txt.bak", "ab.bin", "abc.bin", "data" })
			fm.writeTextToFile(name, "x");
		// B.TXT matches, so matching ignores case; c.txt.bak does not, so the pattern must match
		// up to the end of the name; a?.bin takes exactly one character, so abc.bin is left out.
		// In ordinal order, "B.TXT" sorts before "a.txt".
		Assert.Equal(new[] { "B.TXT", "a.txt" }, Names("*.txt"));
		Assert.Equal(new[] { "ab.bin" }, Names("a?.bin"));
		Assert.Equal(6, Names("*").Length);
	}

	[Fact]
	public void SchedulerRetriesAFailedTaskAndRepeatsAPeriodicOne()
	{
		Time.refresh_frames = 0;
		Time.Update();
		int tries = 0, ticks = 0;
		// The retry function succeeds only on its third call; the fifth argument, 30, pairs with
		// the 31-second jumps below.
		var retry = new ScheduledTask("retry", o => ++tries >= 3, 0, 0, 30);
		var periodic = new ScheduledTask("tick", () => ticks++, 0, 60);
		var scheduler = new Scheduler(10);
		scheduler.Schedule(retry);
		scheduler.Schedule(periodic);
		scheduler.Update();
		Assert.Equal(1, tries);
		Assert.Equal(1, ticks);
		Assert.Equal(ScheduledTask.State.Retrying, retry.state);
		// After 31 s the failed task runs again; the periodic task, due every 60 s, is not due
		// yet, so ticks stays 1. It ticks again only at 62 s, after the second jump.
		Time.systemClock.Now = Time.systemClock.Now.AddSeconds(31);
		scheduler.Update();
		Assert.Equal(2, tries);
		Assert.Equal(1, ticks);
		Time.systemClock.Now = Time.systemClock.Now.AddSeconds(31);
		scheduler.Update();
		Assert.Equal(3, tries);
		Assert.True(retry.terminated);
		Assert.Equal(2, ticks);
	}

	[Fact]
	public void SchedulerKeepsAPeriodicTaskLoopingAfterASuccessfulRetry()
	{
		Time.refresh_frames = 0;
		Time.Update();
		int runs = 0;
		// Only the second run fails.
		var task = new ScheduledTask("tick", o => ++runs != 2, 0, 60, 5);
		var scheduler = new Scheduler(10);
		scheduler.Schedule(task);
		scheduler.Update();
		// the second run fails, the third is its retry, the fourth the next period
		foreach (int seconds in new[] { 61, 6, 61 })
		{
			Time.systemClock.Now = Time.systemClock.Now.AddSeconds(seconds);
			scheduler.Update();
		}
		Assert.Equal(4, runs);
		// Looping at the end shows that a successful retry returns a periodic task to its period
		// instead of terminating it.
		Assert.Equal(ScheduledTask.State.Looping, task.state);
	}

	[Fact]
	public void SchedulerRequestStartsOnlyTheNamedTask()
	{
		var scheduler = new Scheduler(10);
		var asked = new ScheduledTask("asked", () => { }, 100, 0);
		var other = new ScheduledTask("other", () => { }, 100, 0);
		scheduler.Schedule(asked);
		scheduler.Schedule(other);
		// Both tasks share the same due time; Request must start the named one at once and leave
		// the other NotStarted.
		scheduler.Request("asked");
		Assert.Equal(ScheduledTask.State.Started, asked.state);
		Assert.Equal(ScheduledTask.State.NotStarted, other.state);
	}

	[Fact]
	public void RenameOntoAnExistingFileWithoutReplacingKeepsTheSource()
	{
		var store = new FileManager_IsolatedStorage();
		string a = "r" + Guid.NewGuid().ToString("N") + ".txt", b = "r" + Guid.NewGuid().ToString("N") + ".txt";
		store.writeTextToFile(a, "one");
		store.writeTextToFile(b, "two");
		// With replacing off, b must keep its content and a must still exist; both are deleted by
		// hand because isolated storage is not removed by Dispose.
		store.RenameFile(a, b, false);
		Assert.True(store.FileExists(a));
		store.DeleteFile(a);
		store.DeleteFile(b);
	}

	[Fact]
	public void PacksAnEmptyFolderGivenWithATrailingSeparator()
	{
		fm.CreateDirectory("empty");
		// The trailing separator must not drop the folder's name: the single entry is the
		// directory entry ending in /empty/, even though the folder holds no files.
		new ZipManager_SharpZipLib(fm).packFolders(fm.getWinPath("pack.zip"), new List<string> { fm.getWinPath("empty") + "/" }, false);
		using (var zip = new ZipFile(fm.getWinPath("pack.zip")))
			Assert.EndsWith("/empty/", zip[0].Name);
	}

	string[] Names(string pattern)
	{
		// Only bare file names are compared, and they are sorted ordinally so the expected arrays
		// have a fixed order.
		string[] names = Array.ConvertAll(fm.GetFiles("", pattern), f => Path.GetFileName(f));
		Array.Sort(names, StringComparer.Ordinal);
		return names;
	}

	static SDictionary<int, string> XmlRoundTrip(SDictionary<int, string> dict)
	{
		var serializer = new XmlSerializer(typeof(SDictionary<int, string>));
		var text = new StringWriter();
		serializer.Serialize(text, dict);
		return (SDictionary<int, string>)serializer.Deserialize(new StringReader(text.ToString()));
	}

	/// <summary>
	/// Static, so Fetch always requests the address that the most recent Serve set up.
	/// </summary>
	static string Url;

	static HttpListener Serve(int delayMs, string answer)
	{
		// Binding to port 0 lets the OS choose a free port; the port is released at once and
		// reused for the HttpListener.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		var listener = new HttpListener();
		Url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(Url);
		listener.Start();
		// Answers exactly one request on a pool thread after delayMs. Exceptions are swallowed
		// because closing the listener at the end of the caller's using makes a pending GetContext
		// or a late write throw.
		ThreadPool.QueueUserWorkItem(_ =>
		{
			try
			{
				var context = listener.GetContext();
				Thread.Sleep(delayMs);
				byte[] body = System.Text.Encoding.UTF8.GetBytes(answer);
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
			catch (Exception) { }
		});
		return listener;
	}

	static string Fetch(int timeoutMs)
	{
		var info = new RequestInfo((HttpWebRequest)WebRequest.Create(Url), 1);
		var done = new ManualResetEvent(false);
		info.BeginGetResponse(_ => done.Set(), null);
		// The timeout is set only after BeginGetResponse, so RequestInfo must apply it to a
		// request already in flight.
		info.timeout = timeoutMs;
		// The wait is capped at 10 s; EndGetResponse then returns the answer or throws the
		// exception raised by the abort.
		done.WaitOne(10000);
		using (var response = info.request.EndGetResponse(info.asyncResult))
		using (var reader = new StreamReader(response.GetResponseStream()))
			return reader.ReadToEnd();
	}
}

/*
 * Fetches blobs over HTTP from an endpoint read from an environment variable, sharing one static
 * HttpClient. ExecGET reads a blob as text on a worker thread and hands its callback the text or
 * null. Download streams a blob to a file and reports progress.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using JalraDex;

namespace Azure
{
	/// <summary>
	/// Authentication modes for API requests.
	/// </summary>
	public enum AuthMethod {
		SharedKey,
		SAS,
		None
	}

	public enum ApiType {
		BlobStorage
	}

	public class API
	{
		// Blob storage endpoint, e.g. http://127.0.0.1:10000/account; requests go to <Endpoint>/<container>/<blob>.
		public static string Endpoint = Environment.GetEnvironmentVariable("TALLALOR_BLOB_ENDPOINT");
		static readonly HttpClient http = new HttpClient();

		string queryType;
		ApiType type;

		public API(string queryType, ApiType type)
		{
			this.queryType = queryType;
			this.type = type;
		}

		static string Url(string container, string blob)
		{
			return Endpoint.TrimEnd('/') + "/" + container + "/" + blob;
		}

		/// <summary>
		/// Hands the blob's text to on_done on a worker thread, or null when it cannot be read.
		/// </summary>
		public void ExecGET(string container, string blob, Action<string> on_done)
		{
			// A faulted or cancelled request, including an error status, yields null.
			Task.Run(() => http.GetStringAsync(Url(container, blob)))
				.ContinueWith(t => on_done(t.Status == TaskStatus.RanToCompletion ? t.Result : null));
		}

		internal static bool Download(string container, string blob, string file, Action<float> progress)
		{
			try {
				// ResponseHeadersRead lets the body stream in chunks; .Result blocks the caller.
				using (var response = http.GetAsync(Url(container, blob), HttpCompletionOption.ResponseHeadersRead).Result.EnsureSuccessStatusCode())
				using (var input = response.Content.ReadAsStream()) {
					Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
					using (var output = System.IO.File.Create(file)) {
						// Without Content-Length, total stays 0 and progress never fires.
						long total = response.Content.Headers.ContentLength ?? 0, done = 0;
						byte[] buffer = new byte[81920];
						int n;
						while ((n = input.Read(buffer, 0, buffer.Length)) > 0) {
							output.Write(buffer, 0, n);
							done += n;
							// For example, 40960 of 81920 bytes reports 0.5.
							if (progress != null && total > 0)
								progress(done / (float)total);
						}
					}
				}
				return true;
			} catch (Exception ex) {
				ex.Log();
				return false;
			}
		}
	}
}

using System;
using System.Net;
using System.Threading;
using System.Runtime.CompilerServices;

namespace Common
{
	public sealed class RequestInfo
	{
		public HttpWebRequest request;
		public int req_id;
		public byte[] requestBuffer;

		public IAsyncResult asyncResult;
		public RegisteredWaitHandle   waitHandle; 

		int _timeout;
		/// <summary>
		/// Reads asyncResult, so set this only after BeginGetResponse or BeginGetRequestStream.
		/// Timeout.Infinite (-1) registers nothing.
		/// </summary>
		public int timeout { 
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {

			_timeout = value;
				if (_timeout != Timeout.Infinite) {
					// Passing true runs the callback at most once, on timeout or on completion.
					waitHandle = ThreadPool.RegisterWaitForSingleObject
						(asyncResult.AsyncWaitHandle, TimeoutCallback, this, _timeout, true);
				}
			}
		}

		public Action<object> next_action;

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public RequestInfo (HttpWebRequest hr, int rq_id)
		{
			request = hr;
			requestBuffer = null;
			req_id = rq_id;
			// Same as Timeout.Infinite, so no timeout is registered until one is set.
			_timeout = -1;
		}

        // POST request 
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public RequestInfo (HttpWebRequest hr, int rq_id, byte[] buffer)
		{
			request = hr;
			requestBuffer = buffer;
			req_id = rq_id;
			_timeout = -1;
		}

		// asynchronous operation on buffer
        
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void BeginGetResponse(AsyncCallback cb, object o) 
		{
			asyncResult = request.BeginGetResponse (cb, o);
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void BeginGetRequestStream(AsyncCallback cb, object o) 
		{
			asyncResult = request.BeginGetRequestStream(cb, o);
		}
        
        // internal only

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private void TimeoutCallback (object o, bool timeout)
		{
			// timeout is false when the operation completed before the deadline. Only a real
			// timeout aborts the request.
			if (timeout)
				request.Abort ();
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void wait ()
		{
			Thread.Sleep (10);
		}
	}
}

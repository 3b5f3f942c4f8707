/*
 * Wraps one HttpWebRequest with its id, an optional POST body and the pending asynchronous result,
 * and can attach a timeout that aborts the request. A Begin method must run first so that
 * asyncResult exists. Setting timeout then registers a one-shot thread-pool wait on that result's
 * handle, and the wait calls TimeoutCallback.
 */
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
		/// <summary>
		/// Handle of the timeout wait; it stays null while no finite timeout is set.
		/// </summary>
		public RegisteredWaitHandle   waitHandle; 

		int _timeout;
		public int timeout { 
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {

			_timeout = value;
				// Timeout.Infinite registers nothing. Any other value, in milliseconds, arms the
				// wait, so asyncResult must already be set.
				if (_timeout != Timeout.Infinite) {
					// The final true makes the wait fire once, either on completion or on expiry.
					waitHandle = ThreadPool.RegisterWaitForSingleObject
						(asyncResult.AsyncWaitHandle, TimeoutCallback, this, _timeout, true);
				}
			}
		}

		public Action<object> next_action;

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public RequestInfo (HttpWebRequest request, int req_id)
		{
			this.request = request;
			requestBuffer = null;
			this.req_id = req_id;
			// No timeout is registered until one is set.
			_timeout = Timeout.Infinite;
		}

        // POST request 
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public RequestInfo (HttpWebRequest request, int req_id, byte[] buffer)
		{
			this.request = request;
			requestBuffer = buffer;
			this.req_id = req_id;
			_timeout = Timeout.Infinite;
		}

		// asynchronous operation on buffer
        
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void BeginGetResponse(AsyncCallback callback, object state) 
		{
			asyncResult = request.BeginGetResponse (callback, state);
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void BeginGetRequestStream(AsyncCallback callback, object state) 
		{
			asyncResult = request.BeginGetRequestStream(callback, state);
		}
        
        // internal only

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		private void TimeoutCallback (object state, bool timedOut)
		{
			// timedOut is false when the operation completed before the deadline. Only a real
			// timeout aborts the request.
			if (timedOut)
				request.Abort ();
		}

		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public void wait ()
		{
			// Blocks the calling thread for 10 milliseconds.
			Thread.Sleep (10);
		}
	}
}

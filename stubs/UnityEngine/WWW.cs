// Stand-in for Unity's WWW (engine not available here): a real HTTP GET/POST through HttpClient, started at once and
// finished in the background; a coroutine can yield it until it is done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_client = new HttpClient();
		readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
		volatile bool m_done;
		byte[] m_bytes = new byte[0];
		string m_error;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			HttpRequestMessage req;
			try { req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url); }
			catch (Exception e) { m_error = e.Message; m_done = true; return; }
			if (postData != null) req.Content = new ByteArrayContent(postData);
			if (headers != null)
				foreach (KeyValuePair<string, string> h in headers)
					if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null) req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
			Send(req);
		}

		async void Send(HttpRequestMessage req)
		{
			try
			{
				using (HttpResponseMessage res = await s_client.SendAsync(req, m_cancel.Token))
				{
					m_bytes = await res.Content.ReadAsByteArrayAsync(m_cancel.Token);
					if ((int)res.StatusCode >= 400) m_error = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e) { m_error = e is OperationCanceledException ? "Aborted" : e.Message; }
			m_done = true;
		}

		public bool isDone { get { return m_done; } }
		public string error { get { return m_done ? m_error : null; } }
		public string text { get { return m_done ? System.Text.Encoding.UTF8.GetString(m_bytes) : ""; } }
		public override bool keepWaiting { get { return !m_done; } }
		public void Dispose() { if (!m_done) m_cancel.Cancel(); }
	}
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The G* network library against servers the tests start on 127.0.0.1 (a free port, stopped at the end).
public class LibraryNetTests
{
	public LibraryNetTests() { EngineLoop.Reset(); }

	// Runs frames until the condition holds, failing after some seconds of wall time.
	static void Until(Func<bool> done, double seconds = 10)
	{
		Stopwatch sw = Stopwatch.StartNew();
		while (!done()) { Assert.True(sw.Elapsed.TotalSeconds < seconds, "timed out"); EngineLoop.Step(); Thread.Sleep(2); }
	}

	// HTTP server: every path answers "ok <method> <query> <body>", /slow after 0.3 s, /hang after 3 s, /fail with status 500.
	// It counts hits per path and the most requests in flight at once.
	class Server : IDisposable
	{
		readonly HttpListener m_listener = new HttpListener();
		public readonly string url;
		readonly Dictionary<string, int> hits = new Dictionary<string, int>();
		int m_inFlight;
		public int maxInFlight;
		public Server()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			m_listener.Prefixes.Add(url);
			m_listener.Start();
			Task.Run(Serve);
		}
		async Task Serve()
		{
			Stopwatch sw = Stopwatch.StartNew();
			while (m_listener.IsListening && sw.Elapsed.TotalSeconds < 60)
			{
				HttpListenerContext c;
				try { c = await m_listener.GetContextAsync(); } catch { return; }
				_ = Answer(c);
			}
		}
		async Task Answer(HttpListenerContext c)
		{
			string path = c.Request.Url.AbsolutePath;
			lock (hits) { hits[path] = hits.GetValueOrDefault(path) + 1; maxInFlight = Math.Max(maxInFlight, ++m_inFlight); }
			string body = new System.IO.StreamReader(c.Request.InputStream).ReadToEnd();
			await Task.Delay(path == "/slow" ? 300 : path == "/hang" ? 3000 : 0);
			lock (hits) m_inFlight--;
			byte[] b = Encoding.UTF8.GetBytes("ok " + c.Request.HttpMethod + " " + c.Request.Url.Query + " " + body);
			c.Response.StatusCode = path == "/fail" ? 500 : 200;
			c.Response.OutputStream.Write(b, 0, b.Length);
			c.Response.Close();
		}
		public int Hits(string path) { lock (hits) return hits.GetValueOrDefault(path); }
		public void Dispose() { m_listener.Close(); }
	}

	[Fact]
	public void HttpPeersGetAndPostQueuedOneAtATimeAndAsyncTogether()
	{
		using Server server = new Server();
		GHttpManager http = GHttpManager.Inst;
		List<string> got = new List<string>();
		GHttpPeer Peer(string path)
		{
			GHttpPeer p = http.Create();
			p.url = server.url + path;
			p.SetCallback(w => { got.Add(w.text); return true; }, null);
			return p;
		}
		GHttpPeer get = Peer("slow?a=1");
		GHttpPeer post = Peer("slow");
		post.GetWForm().AddField("name", "a b&c");
		get.timeout = -1;	// no timeout: the peer waits on the request itself
		http.Add(get);
		http.Add(post);
		Until(() => got.Count == 2);
		Assert.Equal(new[] { "ok GET ?a=1 ", "ok POST  name=a%20b%26c" }, got);
		Assert.Equal(1, server.maxInFlight);

		got.Clear();
		GHttpPeer a = Peer("slow?n=1"), b = Peer("slow?n=2");
		a.gameObject.SetActive(true);	// peers reused from the pool come back inactive
		b.gameObject.SetActive(true);
		http.AddASync(a);
		http.AddASync(b);
		Until(() => got.Count == 2);
		Assert.Equal(2, server.maxInFlight);
		EngineLoop.Step();
		Assert.Contains(http.Create(), new[] { a, b });
	}

	[Theory]
	[InlineData("fail", 3, true, false)]    // an HTTP error status: every attempt fails
	[InlineData("ok", 2, false, false)]     // the success callback refuses the answer
	[InlineData("hang", 2, true, false)]    // no answer before the timeout
	[InlineData("fail", 2, true, true)]     // an async peer retries too
	public void HttpPeerRetriesThenCallsTheFailCallbackOnce(string path, int attempts, bool accept, bool async)
	{
		using Server server = new Server();
		GHttpManager http = GHttpManager.Inst;
		GHttpPeer peer = http.Create();
		peer.url = server.url + path;
		peer.requestcount = attempts;
		if (path == "hang") peer.timeout = 0.5f;
		int ok = 0, failed = 0;
		peer.SetCallback(w => { ok++; return accept; }, w => { failed++; return true; });
		if (async) http.AddASync(peer); else http.Add(peer);
		Until(() => failed > 0);
		EngineLoop.Run(0.5f);
		Assert.Equal(1, failed);
		Assert.Equal(accept ? 0 : attempts, ok);
		for (int n = 0; n < 100 && server.Hits("/" + path) < attempts; n++) Thread.Sleep(20);
		Assert.Equal(attempts, server.Hits("/" + path));
	}

	[Fact]
	public void TcpSocketSendsFramesGetsThemBackAndReconnectsAfterDisconnect()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		Task echo = Task.Run(() =>
		{
			try
			{
				for (int k = 0; k < 2; k++)
				{
					using TcpClient client = listener.AcceptTcpClientAsync(new CancellationTokenSource(10000).Token).AsTask().Result;
					client.ReceiveTimeout = 10000;
					NetworkStream s = client.GetStream();
					byte[] buf = new byte[256];
					try { for (int n; (n = s.Read(buf, 0, buf.Length)) > 0;) s.Write(buf, 0, n); } catch (System.IO.IOException) { }
				}
			}
			finally { listener.Stop(); }
		});
		List<string> got = new List<string>();
		void Wait(int count) { Stopwatch sw = Stopwatch.StartNew(); while (got.Count < count && sw.Elapsed.TotalSeconds < 10) Thread.Sleep(10); }
		byte[] Frames(params string[] texts)
		{
			List<byte> f = new List<byte>();
			foreach (string t in texts) { byte[] p = Encoding.UTF8.GetBytes(t); f.AddRange(BitConverter.GetBytes(p.Length)); f.AddRange(p); }
			return f.ToArray();
		}
		GTcpManager tcp = GTcpManager.Inst;
		tcp.Connect("127.0.0.1", port, (buffer, length) => { lock (got) got.Add(Encoding.UTF8.GetString(buffer, 4, length)); });
		GTcpSocket socket = tcp.GetComponentInChildren<GTcpSocket>();
		Assert.True(socket.connected);
		// Three frames in one send, the last one cut so that it arrives across two reads.
		byte[] three = Frames("hello", "", "world!");
		tcp.SendPacket("127.0.0.1", port, three[..^3]);
		Thread.Sleep(100);
		tcp.SendPacket("127.0.0.1", port, three[^3..]);
		Wait(3);
		lock (got) Assert.Equal(new[] { "hello", "", "world!" }, got);
		tcp.Disconnect("127.0.0.1", port);
		Assert.False(socket.connected);
		Assert.False(socket.gameObject.activeSelf);

		// The pooled socket serves the next connection.
		tcp.Connect("127.0.0.1", port, (buffer, length) => { lock (got) got.Add("again " + Encoding.UTF8.GetString(buffer, 4, length)); });
		Assert.True(socket.connected);
		tcp.SendPacket("127.0.0.1", port, Frames("bye"));
		Wait(4);
		lock (got) Assert.Equal("again bye", got[^1]);
		tcp.Disconnect("127.0.0.1", port);
		Assert.True(echo.Wait(10000));
	}
}

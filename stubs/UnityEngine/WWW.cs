// Stand-in for the Unity engine: WWW, WWWForm and Ping. Real HTTP with HttpClient, but to loopback
// addresses only (127.0.0.1, localhost, ::1); any other host fails as with no network. file:// URLs
// read local files. A finished request shows as done at the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		internal Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}

		// The fields url-encoded, as the request body.
		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in m_Fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}

	public sealed class WWW : IDisposable
	{
		/// <summary>
		/// This stub does not follow redirects, unlike Unity's WWW, which does. A 3xx answer
		/// finishes with no error, and its own body becomes the bytes.
		/// </summary>
		static readonly HttpClient s_Http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };
		static readonly List<WWW> s_Pending = new List<WWW>();

		readonly string m_Url;
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		string m_CacheFile;
		volatile bool m_Finished;
		bool m_Done;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		AssetBundle m_Bundle;
		bool m_Disposed;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, WWWForm form) : this(url, form != null ? form.data : null, form != null ? form.headers : null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url ?? "";
			Start(postData, headers);
		}

		WWW(string url, string cacheFile)
		{
			m_Url = url ?? "";
			m_CacheFile = cacheFile;
			if (File.Exists(cacheFile))
			{
				try { m_Bytes = File.ReadAllBytes(cacheFile); }
				catch (IOException e) { m_Error = e.Message; }
				Complete();
				return;
			}
			Start(null, null);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			string key;
			using (SHA1 sha = SHA1.Create())
				key = Convert.ToHexString(sha.ComputeHash(Encoding.UTF8.GetBytes(url + "#" + version)));
			string dir = Path.Combine(Application.temporaryCachePath, "WWWCache");
			return new WWW(url, Path.Combine(dir, key));
		}

		public bool isDone { get { return m_Done; } }
		/// <summary>
		/// Progress goes straight from 0 to 1 when the request is done, while Unity's WWW reports
		/// fractions of the download in between.
		/// </summary>
		public float progress { get { return m_Done ? 1f : 0f; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }

		public string text
		{
			get
			{
				if (!m_Done) return "";
				byte[] b = m_Bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				if (m_Done) t.LoadImage(m_Bytes);
				return t;
			}
		}

		// The downloaded bundle; its engine contents are not read, so it holds no assets.
		public AssetBundle assetBundle
		{
			get
			{
				if (!m_Done || m_Error != null || m_Bytes.Length == 0) return null;
				if (m_Bundle == null) m_Bundle = new AssetBundle(m_Bytes);
				return m_Bundle;
			}
		}

		public void Dispose()
		{
			if (m_Disposed) return;
			m_Disposed = true;
			m_Cancel.Cancel();
			lock (s_Pending) s_Pending.Remove(this);
		}

		void Start(byte[] postData, Dictionary<string, string> headers)
		{
			Uri uri;
			if (!Uri.TryCreate(m_Url, UriKind.Absolute, out uri) || uri.Scheme == "" )
			{
				Fail("Malformed URL: " + m_Url);
				return;
			}
			if (uri.IsFile)
			{
				try { m_Bytes = File.ReadAllBytes(uri.LocalPath); }
				catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) { m_Error = "Couldn't open file " + uri.LocalPath; }
				Complete();
				return;
			}
			if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
			{
				Fail("Unsupported URL: " + m_Url);
				return;
			}
			if (!IsLoopback(uri.Host))
			{
				Fail("Could not resolve host: " + uri.Host + " (no network: only loopback addresses answer)");
				return;
			}
			HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null)
				foreach (KeyValuePair<string, string> h in headers)
				{
					if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
					{
						if (request.Content != null)
						{
							request.Content.Headers.Remove("Content-Type");
							request.Content.Headers.TryAddWithoutValidation("Content-Type", h.Value);
						}
					}
					else if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			lock (s_Pending) s_Pending.Add(this);
			Task.Run(() => Send(request));
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await s_Http.SendAsync(request, m_Cancel.Token).ConfigureAwait(false))
				{
					m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					int code = (int)response.StatusCode;
					if (code >= 400) m_Error = code + " " + response.ReasonPhrase;
				}
				if (m_Error == null && m_CacheFile != null)
				{
					Directory.CreateDirectory(Path.GetDirectoryName(m_CacheFile));
					File.WriteAllBytes(m_CacheFile, m_Bytes);
				}
			}
			catch (OperationCanceledException)
			{
				m_Error = "Request aborted";
			}
			catch (Exception e)
			{
				m_Error = (e.InnerException ?? e).Message;
			}
			finally
			{
				request.Dispose();
			}
			m_Finished = true;
		}

		void Fail(string error)
		{
			m_Error = error;
			Complete();
		}

		// Done at the next frame, as the engine reports it.
		void Complete()
		{
			m_Finished = true;
			lock (s_Pending) s_Pending.Add(this);
		}

		internal static bool IsLoopback(string host)
		{
			if (string.IsNullOrEmpty(host)) return false;
			if (string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)) return true;
			IPAddress ip;
			return IPAddress.TryParse(host.Trim('[', ']'), out ip) && IPAddress.IsLoopback(ip);
		}

		internal static void PollAll()
		{
			lock (s_Pending)
			{
				for (int i = s_Pending.Count - 1; i >= 0; i--)
				{
					WWW w = s_Pending[i];
					if (!w.m_Finished) continue;
					w.m_Done = true;
					s_Pending.RemoveAt(i);
				}
			}
		}

		internal static void ResetAll()
		{
			lock (s_Pending)
			{
				foreach (WWW w in s_Pending) w.m_Cancel.Cancel();
				s_Pending.Clear();
			}
		}
	}

	public sealed class Ping
	{
		volatile bool m_Done;
		int m_Time = -1;

		// Only loopback addresses answer; a ping to any other address never completes.
		public Ping(string address)
		{
			IPAddress ip;
			if (address == null || !IPAddress.TryParse(address, out ip) || !IPAddress.IsLoopback(ip)) return;
			Task.Run(async () =>
			{
				System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
				try
				{
					using (System.Net.NetworkInformation.Ping p = new System.Net.NetworkInformation.Ping())
					{
						System.Net.NetworkInformation.PingReply reply = await p.SendPingAsync(ip, 1000).ConfigureAwait(false);
						m_Time = reply.Status == System.Net.NetworkInformation.IPStatus.Success ? (int)reply.RoundtripTime : (int)sw.ElapsedMilliseconds;
					}
				}
				catch (Exception)
				{
					m_Time = (int)sw.ElapsedMilliseconds;
				}
				m_Done = true;
			});
		}

		public bool isDone { get { return m_Done; } }
		public int time { get { return m_Done ? m_Time : -1; } }
	}
}

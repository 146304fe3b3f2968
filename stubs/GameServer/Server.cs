// Stands in for the game's server: the login HTTP service and the framed-JSON TCP game service on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// Hosts both services. Start(0, 0) binds free ports; HttpPort/TcpPort then tell which.
	/// The HTTP side answers the login requests; the TCP side reads frames of a 4-byte big-endian
	/// length and UTF-8 JSON {"methodName":"XC2S","paramObject":"&lt;JSON text&gt;"} and answers
	/// {"methodName":"XS2C","paramObject":{...}}.
	/// </summary>
	public class Server
	{
		public const int DefaultHttpPort = 18080;
		public const int DefaultTcpPort = 18081;

		public int HttpPort { get; private set; }
		public int TcpPort { get; private set; }
		public World World { get; private set; }
		/// <summary>Each line the server logs (requests, replies, errors); null for none.</summary>
		public Action<string> Log { get; set; }

		private TcpListener m_http;
		private TcpListener m_tcp;
		private readonly List<Connection> m_connections = new List<Connection>();
		private volatile bool m_running;

		public Server() : this(new World()) { }
		public Server(World world) { World = world; World.Log = line => Write(line); }

		public void Start(int httpPort = DefaultHttpPort, int tcpPort = DefaultTcpPort)
		{
			if (m_running) throw new InvalidOperationException("already started");
			m_http = new TcpListener(IPAddress.Loopback, httpPort);
			m_tcp = new TcpListener(IPAddress.Loopback, tcpPort);
			m_http.Start();
			m_tcp.Start();
			HttpPort = ((IPEndPoint)m_http.LocalEndpoint).Port;
			TcpPort = ((IPEndPoint)m_tcp.LocalEndpoint).Port;
			m_running = true;
			StartThread(() => AcceptLoop(m_http, HandleHttp), "gs-http");
			StartThread(() => AcceptLoop(m_tcp, HandleTcp), "gs-tcp");
			Write("listening: http://127.0.0.1:" + HttpPort + "/ tcp 127.0.0.1:" + TcpPort);
		}

		public void Stop()
		{
			if (!m_running) return;
			m_running = false;
			try { m_http.Stop(); } catch { }
			try { m_tcp.Stop(); } catch { }
			lock (m_connections)
			{
				foreach (Connection c in m_connections) c.Close();
				m_connections.Clear();
			}
		}

		internal void Write(string line)
		{
			Action<string> log = Log;
			if (log != null) log(line);
		}

		static void StartThread(ThreadStart body, string name)
		{
			Thread t = new Thread(body);
			t.IsBackground = true;
			t.Name = name;
			t.Start();
		}

		void AcceptLoop(TcpListener listener, Action<TcpClient> handler)
		{
			while (m_running)
			{
				TcpClient client;
				try { client = listener.AcceptTcpClient(); }
				catch { if (m_running) continue; return; }
				StartThread(() =>
				{
					try { handler(client); }
					catch (Exception e) { Write("connection error: " + e.Message); }
					finally { client.Close(); }
				}, "gs-conn");
			}
		}

		// ---------------- HTTP ----------------

		void HandleHttp(TcpClient client)
		{
			NetworkStream stream = client.GetStream();
			string head = ReadHead(stream);
			if (head == null) return;
			string[] lines = head.Split(new[] { "\r\n" }, StringSplitOptions.None);
			string[] first = lines[0].Split(' ');
			if (first.Length < 2) return;
			string method = first[0].ToUpperInvariant();
			string target = first[1];
			int contentLength = 0;
			for (int i = 1; i < lines.Length; i++)
			{
				int colon = lines[i].IndexOf(':');
				if (colon > 0 && lines[i].Substring(0, colon).Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
					int.TryParse(lines[i].Substring(colon + 1).Trim(), out contentLength);
			}
			byte[] body = new byte[contentLength];
			int got = 0;
			while (got < contentLength)
			{
				int n = stream.Read(body, got, contentLength - got);
				if (n <= 0) break;
				got += n;
			}
			string path = target;
			string query = string.Empty;
			int q = target.IndexOf('?');
			if (q >= 0) { path = target.Substring(0, q); query = target.Substring(q + 1); }
			Dictionary<string, string> args = ParseForm(query);
			foreach (KeyValuePair<string, string> kv in ParseForm(Encoding.UTF8.GetString(body, 0, got)))
				args[kv.Key] = kv.Value;

			int status = 200;
			string reply;
			try
			{
				reply = World.HandleHttp(method, path, args, this);
				if (reply == null) { status = 404; reply = "{\"res\":404}"; }
			}
			catch (Exception e)
			{
				status = 500;
				reply = "{\"res\":500}";
				Write("http error: " + e);
			}
			Write("http " + method + " " + target + " -> " + reply);
			byte[] data = Encoding.UTF8.GetBytes(reply);
			string header = "HTTP/1.1 " + status + (status == 200 ? " OK" : status == 404 ? " Not Found" : " Internal Server Error") + "\r\n" +
				"Content-Type: application/json; charset=utf-8\r\nContent-Length: " + data.Length + "\r\nConnection: close\r\n\r\n";
			byte[] h = Encoding.ASCII.GetBytes(header);
			stream.Write(h, 0, h.Length);
			stream.Write(data, 0, data.Length);
			stream.Flush();
		}

		static string ReadHead(Stream stream)
		{
			List<byte> buf = new List<byte>();
			int b;
			while ((b = stream.ReadByte()) >= 0)
			{
				buf.Add((byte)b);
				int n = buf.Count;
				if (n >= 4 && buf[n - 4] == '\r' && buf[n - 3] == '\n' && buf[n - 2] == '\r' && buf[n - 1] == '\n')
					return Encoding.ASCII.GetString(buf.ToArray(), 0, n - 4);
				if (n > 65536) return null;
			}
			return null;
		}

		static Dictionary<string, string> ParseForm(string text)
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			if (string.IsNullOrEmpty(text)) return d;
			foreach (string part in text.Split('&'))
			{
				if (part.Length == 0) continue;
				int eq = part.IndexOf('=');
				string k = eq < 0 ? part : part.Substring(0, eq);
				string v = eq < 0 ? string.Empty : part.Substring(eq + 1);
				d[Unescape(k)] = Unescape(v);
			}
			return d;
		}

		static string Unescape(string s)
		{
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}

		// ---------------- TCP ----------------

		void HandleTcp(TcpClient client)
		{
			client.NoDelay = true;
			Connection conn = new Connection(this, client);
			lock (m_connections) m_connections.Add(conn);
			Write("tcp connected " + client.Client.RemoteEndPoint);
			try
			{
				NetworkStream stream = client.GetStream();
				byte[] head = new byte[4];
				while (m_running)
				{
					if (!ReadFull(stream, head, 4)) break;
					int len = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
					if (len < 0 || len > 16 * 1024 * 1024) break;
					byte[] body = new byte[len];
					if (!ReadFull(stream, body, len)) break;
					string text = Encoding.UTF8.GetString(body);
					Dictionary<string, object> frame = Json.Parse(text) as Dictionary<string, object>;
					if (frame == null) continue;
					object name;
					object param;
					frame.TryGetValue("methodName", out name);
					frame.TryGetValue("paramObject", out param);
					Dictionary<string, object> args = param as Dictionary<string, object>;
					if (args == null && param is string && ((string)param).Length > 0)
						args = Json.Parse((string)param) as Dictionary<string, object>;
					if (args == null) args = new Dictionary<string, object>();
					Write("recv " + name + " " + Json.Write(args));
					World.HandlePacket(conn, Convert.ToString(name), args);
				}
			}
			finally
			{
				lock (m_connections) m_connections.Remove(conn);
				World.Disconnected(conn);
				Write("tcp closed");
			}
		}

		static bool ReadFull(Stream s, byte[] buf, int count)
		{
			int got = 0;
			while (got < count)
			{
				int n;
				try { n = s.Read(buf, got, count - got); }
				catch (IOException) { return false; }
				if (n <= 0) return false;
				got += n;
			}
			return true;
		}
	}

	/// <summary>One client socket; Send writes one framed reply.</summary>
	public class Connection
	{
		private readonly Server m_server;
		private readonly TcpClient m_client;
		private readonly object m_sendLock = new object();

		/// <summary>The account this socket logged in (or docked) as; null before.</summary>
		public string Account { get; set; }

		internal Connection(Server server, TcpClient client)
		{
			m_server = server;
			m_client = client;
		}

		public void Send(string methodName, Dictionary<string, object> param)
		{
			Dictionary<string, object> root = new Dictionary<string, object>();
			root["methodName"] = methodName;
			root["paramObject"] = param;
			string text = Json.Write(root);
			byte[] body = Encoding.UTF8.GetBytes(text);
			byte[] frame = new byte[body.Length + 4];
			frame[0] = (byte)(body.Length >> 24);
			frame[1] = (byte)(body.Length >> 16);
			frame[2] = (byte)(body.Length >> 8);
			frame[3] = (byte)body.Length;
			Buffer.BlockCopy(body, 0, frame, 4, body.Length);
			m_server.Write("send " + text);
			lock (m_sendLock)
			{
				try { m_client.GetStream().Write(frame, 0, frame.Length); }
				catch (Exception e) { m_server.Write("send failed: " + e.Message); }
			}
		}

		internal void Close()
		{
			try { m_client.Close(); } catch { }
		}
	}
}

// Stands in for the game's server: runs the stand-in until Enter or Ctrl+C (`--http PORT --tcp PORT`, `--quiet`).
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int http = Server.DefaultHttpPort;
			int tcp = Server.DefaultTcpPort;
			bool quiet = false;
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--http": http = int.Parse(args[++i]); break;
					case "--tcp": tcp = int.Parse(args[++i]); break;
					case "--quiet": quiet = true; break;
					default:
						Console.Error.WriteLine("usage: GameServer [--http PORT] [--tcp PORT] [--quiet]");
						return 2;
				}
			}
			Server server = new Server();
			if (!quiet) server.Log = line => Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff ") + line);
			server.Start(http, tcp);
			Console.WriteLine("GameServer: http 127.0.0.1:" + server.HttpPort + " tcp 127.0.0.1:" + server.TcpPort);
			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			new Thread(() => { try { if (Console.ReadLine() != null) stop.Set(); } catch { } }) { IsBackground = true }.Start();
			stop.WaitOne();
			server.Stop();
			return 0;
		}
	}
}

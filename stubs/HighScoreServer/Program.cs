// Stand-in for the game's online high-score server: command line, `dotnet run -- PORT`.
using System;
using System.Threading;

namespace HighScoreServer {
	public static class Program {
		public static int Main(string[] args) {
			int port;
			if (args.Length != 1 || !int.TryParse(args[0], out port)) {
				Console.Error.WriteLine("usage: HighScoreServer PORT");
				return 2;
			}
			Server server = new Server();
			server.start(port);
			Console.WriteLine("high-score server listening on port " + port + " (Ctrl+C to stop)");
			ManualResetEvent quit = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; quit.Set(); };
			quit.WaitOne();
			server.stop();
			return 0;
		}
	}
}

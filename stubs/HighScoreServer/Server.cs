// Stand-in for the game's online high-score server: leader(_easy).php stores a score, bestfive(_easy).php answers the five best.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace HighScoreServer {
	public class Server {
		private class Entry {
			public string name;
			public int score, bubbles, floor;
		}

		private readonly Dictionary<string, List<Entry>> tables = new Dictionary<string, List<Entry>> {
			{ "normal", new List<Entry>() }, { "easy", new List<Entry>() }
		};
		private HttpListener listener;
		private Thread thread;

		// Listens on http://+:PORT/; the game's requests arrive in proxy form for its own high-score host.
		public void start(int port) {
			listener = new HttpListener();
			listener.Prefixes.Add("http://+:" + port + "/");
			listener.Start();
			thread = new Thread(serve) { IsBackground = true, Name = "HighScoreServer" };
			thread.Start();
		}

		public void stop() {
			if (listener == null) return;
			listener.Close();
			thread.Join();
			listener = null;
		}

		private void serve() {
			while (true) {
				HttpListenerContext context;
				try {
					context = listener.GetContext();
				} catch (Exception) {
					return; // listener closed
				}
				try {
					handle(context);
				} catch (Exception e) {
					Console.WriteLine("error: " + e.Message);
				}
			}
		}

		private void handle(HttpListenerContext context) {
			HttpListenerRequest request = context.Request;
			Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery);
			int status = 200;
			string body;
			switch (request.Url.AbsolutePath) {
				case "/leader.php": status = post("normal", request, out body); break;
				case "/leader_easy.php": status = post("easy", request, out body); break;
				case "/bestfive.php": body = bestFive("normal"); break;
				case "/bestfive_easy.php": body = bestFive("easy"); break;
				default: status = 404; body = "not found"; break;
			}
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			context.Response.StatusCode = status;
			context.Response.ContentType = "text/plain; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		// The hash param is not checked: it is keyed with the game's secret, which its source withholds.
		private int post(string table, HttpListenerRequest request, out string body) {
			string name = request.QueryString["name"];
			int score, bubbles, floor;
			if (string.IsNullOrEmpty(name)
				|| !int.TryParse(request.QueryString["score"], out score)
				|| !int.TryParse(request.QueryString["bubbles"], out bubbles)
				|| !int.TryParse(request.QueryString["enemy"], out floor)) {
				body = "missing or bad name, score, bubbles or enemy";
				return 400;
			}
			lock (tables) {
				tables[table].Add(new Entry { name = name, score = score, bubbles = bubbles, floor = floor });
			}
			body = "ok";
			return 200;
		}

		// Five best, highest score first (earlier entry first on ties), one "name;score;bubbles;floor" per line.
		private string bestFive(string table) {
			lock (tables) {
				return string.Join("\n", tables[table].OrderByDescending(e => e.score).Take(5)
					.Select(e => e.name + ";" + e.score + ";" + e.bubbles + ";" + e.floor));
			}
		}
	}
}

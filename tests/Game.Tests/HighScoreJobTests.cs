using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class HighScoreJobTests {
	[Fact]
	public async Task gameOverPostsAndAlternatesLocalAndOnline() {
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HighScoreServer.Server server = new HighScoreServer.Server();
		server.start(port);
		IWebProxy proxy = HttpClient.DefaultProxy;
		try {
			// The game reaches its high-score host through the server as a proxy
			HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
			using (HttpClient client = new HttpClient())
				await client.GetStringAsync("http://highscores.example/leader.php?name=Ann&score=500&bubbles=9&enemy=4&hash=x");

			gameOver(StartGame.GameMode.ARCADE, 120);
			// Online first: the server's table, best first
			Assert.True(Play.shows("TOP 5 ONLINE:"));
			Assert.Equal(new[] { "Ann 500 9 4", "Player 1 120 1 0" }, rows());
			Play.seconds(5);
			Assert.True(Play.shows("TOP 5 LOCAL:"));
			Assert.Equal(new[] { "Player 1 120 1 0" }, rows());
			Play.seconds(5);
			Assert.True(Play.shows("TOP 5 ONLINE:"));

			// EASY posts to its own table: Ann's normal score is not in it
			gameOver(StartGame.GameMode.EASY, 70);
			Assert.True(Play.shows("TOP 5 ONLINE:"));
			Assert.Equal(new[] { "Player 1 70 1 0" }, rows());
		} finally {
			HttpClient.DefaultProxy = proxy;
			server.stop();
		}
	}

	// One player shoots a bubble, scores, and is eaten by the big bad blubba; waits for the online rows.
	static void gameOver(StartGame.GameMode mode, int score) {
		Play.level(mode: mode);
		Player player = Play.one<Player>();
		Play.seconds(1);
		Play.tap("P1_fire");
		player.scorer.addScore(score);
		Play.one<BigBadBlubba>().transform.position = player.transform.position;
		Play.seconds(2.5f);
		Assert.True(player.isDead());
		Stopwatch watch = Stopwatch.StartNew();
		while (!rows().Any(r => r.StartsWith("Player 1 " + score)) && watch.Elapsed.TotalSeconds < 5) {
			Play.run(1);
			Thread.Sleep(5);
		}
	}

	// The table rows shown: the lines between the column titles and the restart hint.
	static string[] rows() {
		var lines = Engine.guiLines.SkipWhile(l => !l.StartsWith("Name")).Skip(1);
		return lines.TakeWhile(l => !l.StartsWith("Press R")).ToArray();
	}
}

// Stand-in for the Unity engine: resources, text assets, player prefs, web requests and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	public class TextAsset : Object {
		internal string content;
		public string text => content;
	}

	public static class Resources {
		// Only text assets: Resources/<path>.txt beside the program; null if missing.
		public static Object Load(string path, Type type) {
			if (type != typeof(TextAsset)) return null;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!File.Exists(file)) return null;
			return new TextAsset { name = path, content = File.ReadAllText(file) };
		}
	}

	// Kept in memory only.
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetString(string key, string value) => values[key] = value;
		internal static void clear() => values.Clear();
	}

	// A GET request on a background task; HttpClient's default handler honours http_proxy.
	// Each request has its own client, so it takes HttpClient.DefaultProxy as it is now.
	public sealed class WWW {
		volatile bool done;
		string body = "", failure;

		public WWW(string url) {
			Task.Run(async () => {
				try {
					using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
					using var response = await client.GetAsync(url);
					body = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				} catch (Exception e) {
					failure = e.Message;
				}
				done = true;
			});
		}

		public bool isDone => done;
		public string error => done ? failure : null;   // non-null when the request failed
		public string text => done ? body : "";

		public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
	}
}

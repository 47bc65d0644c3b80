// Game-server stand-in (not the real server): answers the game's requests on 127.0.0.1, state in memory.
// Routes (by the path's file name; GET or POST, form fields urlencoded, query fields too):
//   leaderboards.php  ac=save: token, score, stars, level, hash = MD5(token:score:lb:hashkey) -> "ok" (stored per token)
//                     ac=load: the list, one line per entry, best score first (more stars first on a tie):
//                       "rank<TAB>name<TAB>score<TAB>stars<TAB>level\n"  (rank from 1; name "Player N", N = order
//                       of the token's first save); no entries: empty answer
//   stats.php         hash = MD5(level:score:lb:hashkey) -> "ok"
//   save.php          hash = MD5(token + secret + data + time + platform) -> "ok" (data and stars stored per token)
//   load.php          hash = MD5(token + secret + time); no save (or a bad hash): "no",
//                     else "<base64 of data> <MD5(base64 + secret + time)> <stars>"
//   adconfig          the ad configuration string;  icon.png: a 64x64 white PNG
// Any other answer is an error text. MD5: lowercase hex of the UTF-8 bytes.
// Usage: GameServer PORT [--adconfig STRING | --adconfig-file PATH] [--secret S] [--hashkey K]
// (or environment GAMESERVER_SECRET, GAMESERVER_HASHKEY); PORT 0 picks a free port.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
	public class Server
	{
		public const string DefaultAdConfig = "bcfg-am-fa-ad fcfg-am-ch-un-fa vcfg-un-ad refresh1 interval1";

		class Entry { public string Name; public int Score, Stars, Level; }

		public int Port { get; private set; }
		public string AdConfig = DefaultAdConfig;
		public string Secret = Environment.GetEnvironmentVariable("GAMESERVER_SECRET") ?? "YOUR_SHARED_SECRET";
		public string HashKey = Environment.GetEnvironmentVariable("GAMESERVER_HASHKEY") ?? "YOUR_HASH_KEY";
		public TextWriter Log;

		HttpListener listener;
		readonly object gate = new object();
		readonly Dictionary<string, Entry> scores = new Dictionary<string, Entry>();
		readonly Dictionary<string, string[]> saves = new Dictionary<string, string[]>();
		static readonly byte[] icon = MakePng(64, 64);

		public static Server Start(int port, string adConfig = null, string secret = null, string hashKey = null) {
			if (port == 0) {
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			var s = new Server { Port = port };
			if (adConfig != null) s.AdConfig = adConfig;
			if (secret != null) s.Secret = secret;
			if (hashKey != null) s.HashKey = hashKey;
			s.listener = new HttpListener();
			s.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			s.listener.Start();
			Task.Run(s.Loop);
			return s;
		}

		async Task Loop() {
			while (listener.IsListening) {
				HttpListenerContext ctx;
				try { ctx = await listener.GetContextAsync(); } catch (Exception) { return; }
				try { Handle(ctx); } catch (Exception e) { Log?.WriteLine("error: " + e.Message); }
			}
		}

		void Handle(HttpListenerContext ctx) {
			var req = ctx.Request;
			var f = new Dictionary<string, string>();
			Parse(req.Url.Query.TrimStart('?'), f);
			if (req.HasEntityBody) {
				using (var r = new StreamReader(req.InputStream, Encoding.UTF8)) Parse(r.ReadToEnd(), f);
			}
			string path = req.Url.AbsolutePath;
			Log?.WriteLine(req.HttpMethod + " " + path + " " + string.Join("&", f.Select(p => p.Key + "=" + p.Value)));
			byte[] body;
			string type = "text/plain; charset=utf-8";
			int code = 200;
			lock (gate) {
				if (path.EndsWith("icon.png")) {
					body = icon;
					type = "image/png";
				} else {
					string text;
					if (path.EndsWith("leaderboards.php")) text = Leaderboards(f);
					else if (path.EndsWith("stats.php")) text = PostStats(f);
					else if (path.EndsWith("save.php")) text = Save(f);
					else if (path.EndsWith("load.php")) text = Load(f);
					else if (path.EndsWith("adconfig")) text = AdConfig;
					else { text = "not found"; code = 404; }
					body = Encoding.UTF8.GetBytes(text);
				}
			}
			ctx.Response.StatusCode = code;
			ctx.Response.ContentType = type;
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
			ctx.Response.Close();
		}

		static void Parse(string s, Dictionary<string, string> f) {
			foreach (var pair in s.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
				int i = pair.IndexOf('=');
				string k = i < 0 ? pair : pair.Substring(0, i);
				f[WebUtility.UrlDecode(k)] = i < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(i + 1));
			}
		}

		static string Get(Dictionary<string, string> f, string key) {
			return f.TryGetValue(key, out var v) ? v : string.Empty;
		}

		static int Int(Dictionary<string, string> f, string key) {
			int.TryParse(Get(f, key), out int v);
			return v;
		}

		static bool Same(string hash, string expected) {
			return string.Equals(hash, expected, StringComparison.OrdinalIgnoreCase);
		}

		string Leaderboards(Dictionary<string, string> f) {
			string ac = Get(f, "ac");
			if (ac == "save") {
				string token = Get(f, "token");
				if (!Same(Get(f, "hash"), Md5(token + ":" + Get(f, "score") + ":" + Get(f, "lb") + ":" + HashKey))) return "bad hash";
				if (!scores.TryGetValue(token, out var e)) scores[token] = e = new Entry { Name = "Player " + (scores.Count + 1) };
				e.Score = Int(f, "score");
				e.Stars = Int(f, "stars");
				e.Level = Int(f, "level");
				return "ok";
			}
			if (ac == "load") {
				var sb = new StringBuilder();
				int rank = 0;
				foreach (var e in scores.Values.OrderByDescending(e => e.Score).ThenByDescending(e => e.Stars)) {
					sb.Append(++rank).Append('\t').Append(e.Name).Append('\t').Append(e.Score).Append('\t').Append(e.Stars).Append('\t').Append(e.Level).Append('\n');
				}
				return sb.ToString();
			}
			return "unknown action";
		}

		string PostStats(Dictionary<string, string> f) {
			if (!Same(Get(f, "hash"), Md5(Get(f, "level") + ":" + Get(f, "score") + ":" + Get(f, "lb") + ":" + HashKey))) return "bad hash";
			return "ok";
		}

		string Save(Dictionary<string, string> f) {
			string token = Get(f, "token"), data = Get(f, "data");
			if (!Same(Get(f, "hash"), Md5(token + Secret + data + Get(f, "time") + Get(f, "platform")))) return "bad hash";
			saves[token] = new[] { data, Int(f, "stars").ToString() };
			return "ok";
		}

		string Load(Dictionary<string, string> f) {
			string token = Get(f, "token"), time = Get(f, "time");
			if (!Same(Get(f, "hash"), Md5(token + Secret + time)) || !saves.TryGetValue(token, out var s)) return "no";
			string b64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(s[0]));
			return b64 + " " + Md5(b64 + Secret + time) + " " + s[1];
		}

		public static string Md5(string s) {
			return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(s)));
		}

		// A white RGB PNG: signature, IHDR, IDAT (zlib rows, filter 0), IEND.
		static byte[] MakePng(int w, int h) {
			var raw = new byte[(w * 3 + 1) * h];
			for (int i = 0; i < raw.Length; i++) raw[i] = (byte)(i % (w * 3 + 1) == 0 ? 0 : 255);
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var ihdr = new byte[13];
			BE(ihdr, 0, (uint)w);
			BE(ihdr, 4, (uint)h);
			ihdr[8] = 8;
			ihdr[9] = 2;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BE(byte[] b, int at, uint v) {
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data) {
			var b = new byte[data.Length + 12];
			BE(b, 0, (uint)data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < b.Length - 4; i++) {
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			BE(b, b.Length - 4, ~crc);
			s.Write(b, 0, b.Length);
		}

		public static void Main(string[] args) {
			int port = args.Length > 0 ? int.Parse(args[0]) : 0;
			string adConfig = null, secret = null, hashKey = null;
			for (int i = 1; i + 1 < args.Length; i += 2) {
				if (args[i] == "--adconfig") adConfig = args[i + 1];
				else if (args[i] == "--adconfig-file") adConfig = File.ReadAllText(args[i + 1]).Trim();
				else if (args[i] == "--secret") secret = args[i + 1];
				else if (args[i] == "--hashkey") hashKey = args[i + 1];
			}
			var server = Start(port, adConfig, secret, hashKey);
			server.Log = Console.Out;
			Console.WriteLine("listening on http://127.0.0.1:" + server.Port);
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
		}
	}
}

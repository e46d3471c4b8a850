// Stand-in for the game's scores server (display.php, posicion.php, addscore.php) and Facebook's Graph
// (pictures and names), neither of which can be had here. It listens on 127.0.0.1 and is reached as the
// HTTP proxy of every download. Scores are kept in memory; the players' names are handed in by the start.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;

public class WebStandIn {
	// The secret that HSController signs its scores with.
	const string secretKey = "YOUR_SECRET_KEY";
	Dictionary<string, int> scores = new Dictionary<string, int>();
	public Dictionary<string, string> Names = new Dictionary<string, string>();
	TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

	// Starts listening and points the proxy of every download at this stand-in.
	public WebStandIn() {
		listener.Start();
		HttpClient.DefaultProxy = new WebProxy("http://" + listener.LocalEndpoint, true);
		new Thread(Serve) { IsBackground = true }.Start();
	}

	void Serve() {
		while (true) {
			using (TcpClient client = listener.AcceptTcpClient()) {
				NetworkStream stream = client.GetStream();
				StreamReader reader = new StreamReader(stream);
				Uri uri = new Uri(reader.ReadLine().Split(' ')[1]);
				while (!string.IsNullOrEmpty(reader.ReadLine())) { }
				string body = Answer(uri);
				byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
				string status = body == null ? "404 Not Found" : "200 OK";
				stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n"));
				stream.Write(bytes);
			}
		}
	}

	// The body that the path and query are answered with, or null for an HTTP error.
	string Answer(Uri uri) {
		NameValueCollection query = HttpUtility.ParseQueryString(uri.Query);
		string name = query["name"];
		List<string> ranking = scores.OrderByDescending(s => s.Value).Select(s => s.Key).ToList();
		switch (Path.GetFileName(uri.AbsolutePath)) {
		case "display.php":
			return string.Concat(ranking.Select(id => id + "@" + scores[id] + "#"));
		case "posicion.php":
			int rank = ranking.IndexOf(name);
			return rank < 0 ? "No@0" : rank + "@" + scores[name];
		case "addscore.php":
			string hash = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(name + query["score"] + secretKey)));
			if (query["hash"] != hash) return null;
			scores[name] = int.Parse(query["score"]);
			return "";
		case "picture":
			return "";
		case "":
			string id = query["ids"] ?? "";
			return Names.ContainsKey(id) ? "{\"" + id + "\":{\"name\":\"" + Names[id] + "\",\"id\":\"" + id + "\"}}" : null;
		}
		return null;
	}
}

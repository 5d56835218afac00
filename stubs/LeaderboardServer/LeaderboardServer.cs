// Stands in for the game's leaderboard server: answers VelrinorBoard's five POST endpoints (form
// field "request") with the JSON its parser reads, keeping scores per board and profiles per
// device in memory. It listens on loopback only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

public class LeaderboardServer
{
	class Entry { public string device; public int score; public long order; }

	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, List<Entry>> boards = new Dictionary<string, List<Entry>>();
	readonly Dictionary<string, JsonObject> profiles = new Dictionary<string, JsonObject>();
	long submissions;

	public const int DefaultPort = 8765;

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : DefaultPort;
		LeaderboardServer server = new LeaderboardServer(port);
		server.Start();
		Console.WriteLine("leaderboard server on http://127.0.0.1:" + port + "/velrinor");
		Thread.Sleep(Timeout.Infinite);
	}

	public LeaderboardServer(int port)
	{
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
	}

	public void Start()
	{
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		listener.Close();
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			string reply;
			lock (boards)
			{
				try { reply = Answer(context.Request.Url.AbsolutePath, ReadRequest(context.Request)); }
				catch (Exception) { reply = null; }
			}
			context.Response.StatusCode = reply == null ? 400 : 200;
			byte[] body = System.Text.Encoding.UTF8.GetBytes(reply ?? "{}");
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	static JsonNode ReadRequest(HttpListenerRequest request)
	{
		string form = new StreamReader(request.InputStream).ReadToEnd();
		foreach (string pair in form.Split('&'))
		{
			string[] kv = pair.Split('=');
			if (kv.Length == 2 && WebUtility.UrlDecode(kv[0]) == "request") return JsonNode.Parse(WebUtility.UrlDecode(kv[1]));
		}
		return null;
	}

	/// <summary>The reply to one request, by the endpoint's path.</summary>
	string Answer(string path, JsonNode request)
	{
		JsonNode data = request["data"];
		string gameId = (string)request["gameid"];
		string requestId = (string)data["request_id"];
		string device = (string)(data["deviceId"] ?? data["device_info"]["deviceId"]);
		string board = requestId.Substring(gameId.Length);
		JsonObject reply = new JsonObject
		{
			["data"] = new JsonObject { ["code"] = "0000", ["result"] = "success", ["requestid"] = requestId },
			["deviceid"] = device
		};
		JsonNode requestData = data["request"]["data"];
		if (path.EndsWith("/api/parse"))
			reply["userprofile"] = Profile(device).DeepClone();
		else if (path.EndsWith("/sendscoreapi/parse"))
		{
			Submit(board, device, int.Parse((string)requestData["score"]));
			reply["scores"] = Scores(board, device);
		}
		else if (path.EndsWith("/fetchScoreAndRankApi/parse"))
			reply["scores"] = Scores(board, device);
		else if (path.EndsWith("/fetchscoreapi/parse"))
		{
			reply["scores"] = Scores(board, device);
			reply["rankedPlayers"] = Players(board, int.Parse((string)requestData["startingrank"]), int.Parse((string)requestData["endingrank"]));
		}
		else if (path.EndsWith("/updateuserapi/parse"))
		{
			JsonObject profile = Profile(device);
			profile["userName"] = (string)requestData["userName"];
			if (requestData["email"] != null) profile["email"] = requestData["email"].DeepClone();
			reply["userprofile"] = profile.DeepClone();
		}
		else return null;
		return reply.ToJsonString();
	}

	JsonObject Profile(string device)
	{
		JsonObject profile;
		if (!profiles.TryGetValue(device, out profile))
			profiles[device] = profile = new JsonObject { ["userName"] = "Player " + device.Substring(0, Math.Min(6, device.Length)), ["email"] = new JsonArray() };
		return profile;
	}

	/// <summary>Keeps the device's best score on the board.</summary>
	void Submit(string board, string device, int score)
	{
		List<Entry> list;
		if (!boards.TryGetValue(board, out list)) boards[board] = list = new List<Entry>();
		Entry e = list.FirstOrDefault(x => x.device == device);
		if (e == null) list.Add(new Entry { device = device, score = score, order = submissions++ });
		else if (score > e.score) { e.score = score; e.order = submissions++; }
	}

	List<Entry> Ranked(string board)
	{
		List<Entry> list;
		return boards.TryGetValue(board, out list) ? list.OrderByDescending(e => e.score).ThenBy(e => e.order).ToList() : new List<Entry>();
	}

	JsonObject Scores(string board, string device)
	{
		List<Entry> ranked = Ranked(board);
		int rank = ranked.FindIndex(e => e.device == device) + 1;
		return new JsonObject
		{
			["globalrank"] = rank.ToString(),
			["hrsrank"] = rank.ToString(),
			["top24hrsPlayers"] = Players(board, 1, 5)
		};
	}

	JsonArray Players(string board, int first, int last)
	{
		List<Entry> ranked = Ranked(board);
		JsonArray players = new JsonArray();
		for (int rank = Math.Max(first, 1); rank <= last && rank <= ranked.Count; rank++)
			players.Add(new JsonObject
			{
				["rank"] = rank,
				["userName"] = (string)Profile(ranked[rank - 1].device)["userName"],
				["score"] = ranked[rank - 1].score.ToString()
			});
		return players;
	}
}

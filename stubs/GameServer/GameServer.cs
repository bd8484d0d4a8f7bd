// Stand-in for the game server (GameServer, global namespace): a small HTTP server on 127.0.0.1 whose port
// comes from the GAME_SERVER_PORT setting. It answers the requests the game sends (NetworkAPI: a JSON POST
// of {"account_id": ...} to /<query>) from its own state, kept in memory for as long as it runs:
//   /load_data      {"success":true,"info":0,"detail":"<base64 of the save_data file>"} for the account's
//                   cloud save, info 3 (no data) when it holds none, info 1 when the request has no account
//   /get_mail_list  {"success":true,"info":0,"mail_list":[...]} the account's mails (texts)
// and the game's own protocol (BaseProtocol: replies {"err_num":0,"data":{...}}, err_num 1 for no data):
//   /login            {"data":{"token":...}} a new token for the account
//   /get_notice_info  {"data":{"notice_list":[...]}} the notices held, in order
//   GET /notice/<LANG>/<file>  a notice's content (a text or an image file)
// Notices are added by a test, or read at start from the folder named by GAME_SERVER_NOTICES: each file of
// its EN/ folder is a notice in name order, and <LANG>/<file> is served from the folder beside it.
// Any other path answers 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public sealed class GameServer : IDisposable
{
	public const string PORT_SETTING = "GAME_SERVER_PORT";

	public readonly int port;
	/// <summary>Each account's cloud save: the raw bytes of its save_data file.</summary>
	public readonly Dictionary<string, byte[]> saves = new Dictionary<string, byte[]>();
	/// <summary>Each account's mails.</summary>
	public readonly Dictionary<string, List<string>> mails = new Dictionary<string, List<string>>();
	/// <summary>The paths asked for, in order ("/login", "/get_notice_info", "/load_data", "/notice/EN/n1.txt"...).</summary>
	public readonly List<string> requests = new List<string>();
	/// <summary>The token given to each account by its last login.</summary>
	public readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
	/// <summary>The notices get_notice_info answers, in order.</summary>
	public readonly List<Notice> notices = new List<Notice>();
	/// <summary>Notice contents by "LANG/file".</summary>
	public readonly Dictionary<string, byte[]> noticeFiles = new Dictionary<string, byte[]>();

	public const string NOTICES_SETTING = "GAME_SERVER_NOTICES";

	/// <summary>One notice: its content file, and its period (UTC, "yyyy-MM-ddTHH:mm:ssZ"; none when equal).</summary>
	public sealed class Notice
	{
		public int id;
		public string fileName;
		public string startDate = "";
		public string endDate = "";
		public string linkedUrl = "";
	}

	readonly HttpListener listener = new HttpListener();

	GameServer(int port)
	{
		this.port = port;
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		string folder = Environment.GetEnvironmentVariable(NOTICES_SETTING);
		if (!string.IsNullOrEmpty(folder)) LoadNotices(folder);
		Task.Run(Serve);
	}

	/// <summary>Starts answering on 127.0.0.1:port.</summary>
	public static GameServer Start(int port)
	{
		return new GameServer(port);
	}

	/// <summary>A port on 127.0.0.1 that nothing listens on now.</summary>
	public static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int free = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return free;
	}

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			try { Answer(context); }
			catch (Exception ex) { Console.Error.WriteLine("[server] " + ex.Message); }
		}
	}

	void Answer(HttpListenerContext context)
	{
		string path = context.Request.Url.AbsolutePath;
		string body;
		using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
		string account = AccountOf(body);

		string reply = null;
		byte[] content = null;
		lock (this)
		{
			requests.Add(path);
			if (path == "/load_data")
			{
				byte[] save;
				if (account == null) reply = Reply(1, null);
				else if (saves.TryGetValue(account, out save)) reply = Reply(0, "\"detail\":" + JsonSerializer.Serialize(Convert.ToBase64String(save)));
				else reply = Reply(3, "\"detail\":\"\"");
			}
			else if (path == "/get_mail_list")
			{
				List<string> list;
				if (account == null) reply = Reply(1, null);
				else reply = Reply(0, "\"mail_list\":" + JsonSerializer.Serialize(mails.TryGetValue(account, out list) ? list : new List<string>()));
			}
			else if (path == "/login")
			{
				if (account == null) reply = "{\"err_num\":1}";
				else reply = "{\"err_num\":0,\"data\":{\"token\":\"" + (tokens[account] = Guid.NewGuid().ToString("N")) + "\"}}";
			}
			else if (path == "/get_notice_info") reply = NoticeList();
			else if (path.StartsWith("/notice/")) noticeFiles.TryGetValue(path.Substring(8), out content);
		}

		byte[] bytes = content ?? Encoding.UTF8.GetBytes(reply ?? "");
		context.Response.StatusCode = reply == null && content == null ? 404 : 200;
		context.Response.ContentType = content == null ? "application/json" : "application/octet-stream";
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	void LoadNotices(string folder)
	{
		foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
			noticeFiles[Path.GetRelativePath(folder, file).Replace('\\', '/')] = File.ReadAllBytes(file);
		string[] names = Directory.Exists(Path.Combine(folder, "EN")) ? Directory.GetFiles(Path.Combine(folder, "EN")) : new string[0];
		Array.Sort(names, StringComparer.Ordinal);
		foreach (string name in names) notices.Add(new Notice { id = notices.Count + 1, fileName = Path.GetFileName(name) });
	}

	string NoticeList()
	{
		var list = new List<Dictionary<string, object>>();
		foreach (Notice n in notices)
		{
			list.Add(new Dictionary<string, object> {
				{ "id", n.id }, { "start_date", n.startDate }, { "end_date", n.endDate }, { "linked_url", n.linkedUrl },
				{ "image_url", "http://127.0.0.1:" + port + "/notice/" + n.fileName }, { "notice_file_name", n.fileName } });
		}
		return "{\"err_num\":0,\"data\":{\"notice_list\":" + JsonSerializer.Serialize(list) + "}}";
	}

	static string Reply(int info, string more)
	{
		return "{\"success\":true,\"info\":" + info + (more == null ? "" : "," + more) + "}";
	}

	static string AccountOf(string body)
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(body))
			{
				JsonElement id;
				if (doc.RootElement.TryGetProperty("account_id", out id) && id.ValueKind == JsonValueKind.String) return id.GetString();
			}
		}
		catch (JsonException) { }
		return null;
	}

	public void Dispose()
	{
		listener.Close();
	}
}

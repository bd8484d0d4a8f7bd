// Stand-in for the game server (GameServer, global namespace): a small HTTP server on 127.0.0.1 whose port
// comes from the GAME_SERVER_PORT setting. It answers the requests the game sends (NetworkAPI: a JSON POST
// of {"account_id": ...} to /<query>) from its own state, kept in memory for as long as it runs:
//   /load_data      {"success":true,"info":0,"detail":"<base64 of the save_data file>"} for the account's
//                   cloud save, info 3 (no data) when it holds none, info 1 when the request has no account
//   /get_mail_list  {"success":true,"info":0,"mail_list":[...]} the account's mails (texts)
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
	/// <summary>The paths asked for, in order ("/load_data"...).</summary>
	public readonly List<string> requests = new List<string>();

	readonly HttpListener listener = new HttpListener();

	GameServer(int port)
	{
		this.port = port;
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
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
		}

		byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "");
		context.Response.StatusCode = reply == null ? 404 : 200;
		context.Response.ContentType = "application/json";
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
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

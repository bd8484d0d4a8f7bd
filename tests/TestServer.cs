using System;
using System.Linq;

/// <summary>The game server stand-in on a free port, named by GAME_SERVER_PORT while it runs.</summary>
public sealed class TestServer : IDisposable
{
	public readonly GameServer server = GameServer.Start(GameServer.FreePort());

	public TestServer()
	{
		Environment.SetEnvironmentVariable(GameServer.PORT_SETTING, server.port.ToString());
	}

	public void AddNotice(string file, byte[] content, string start = "", string end = "")
	{
		lock (server)
		{
			server.notices.Add(new GameServer.Notice { id = server.notices.Count + 1, fileName = file, startDate = start, endDate = end });
			server.noticeFiles["EN/" + file] = content;
		}
	}

	public string[] Requests()
	{
		lock (server) return server.requests.ToArray();
	}

	/// <summary>The account requests: the cloud save's load and the mail list.</summary>
	public string[] AccountRequests()
	{
		return Requests().Where(p => p == "/load_data" || p == "/get_mail_list").ToArray();
	}

	public void Save(string account, byte[] save)
	{
		lock (server) server.saves[account] = save;
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable(GameServer.PORT_SETTING, null);
		server.Dispose();
	}
}

/// <summary>
/// Where the game server is: the base URL of every BaseProtocol request, without a trailing "/".
/// It is the local server whose port NetworkAPI reads from its setting; empty when none is set.
/// </summary>
public static class HttpInfoData
{
	public static string HTTP_URI
	{
		get { return NetworkAPI.GetServerUrl() ?? string.Empty; }
	}
}

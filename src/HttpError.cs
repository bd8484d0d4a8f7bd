/// <summary>
/// Error numbers of a server reply (err_num). 0 is success; the client's own failures are negative:
/// -1 when the reply is empty or not the server's, -100 when the request timed out.
/// </summary>
public class HttpError
{
	public enum ERROR_NO
	{
		SUCCESS = 0,
		DISCONNECT = -1,
		TIMEOUT = -100,
		DATA_NOT_FOUND = 1,
		ALREADY_CLEARED_QUEST = 2,
	}
}

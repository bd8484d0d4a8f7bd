using LitJson;

/// <summary>
/// Reply of "login": {"token":str}, the token the server gives the account.
/// </summary>
public class HttpData_Auth : IData
{
	public string token;

	public HttpData_Auth()
	{
		token = null;
	}

	public void parse(JsonData json)
	{
		token = JsonIO.getStringValue(json, "token", null);
	}
}

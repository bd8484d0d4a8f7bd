/// <summary>
/// HTTP method of a request. UNDEFINED is a request that has not been given a method.
/// </summary>
public enum HttpMethods
{
	UNDEFINED,
	GET,
	POST,
}

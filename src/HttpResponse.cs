/// <summary>
/// Holds a reply body as text, and starts as an empty string rather than null.
/// </summary>
public class HttpResponse
{
    public string text;

    public HttpResponse()
    {
        this.text = string.Empty;
    }
}

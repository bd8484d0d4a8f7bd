using System;

/// <summary>
/// A request whose reply arrives off the main thread: the reply is left in m_sendData.efResponse
/// (null until then), and HttpUpdateDelegator hands it to m_callback from Update.
/// </summary>
public class AsyncHttpRequest
{
    public SendData m_sendData = new SendData();
    public Action<AsyncHttpRequest, HttpResponse> m_callback;

    public class SendData
    {
        public HttpResponse efResponse;
    }
}

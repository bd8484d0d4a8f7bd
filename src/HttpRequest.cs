/*
 * Builds a form-encoded body and sends it with HttpWebRequest, blocking the calling thread until
 * the whole reply is read. addField calls append key=value pairs joined by &. send writes them as
 * the POST body, reads the reply as UTF-8 and passes it to the callback in an HttpResponse.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine;

public class HttpRequest : MonoBehaviour
{
    private int addFieldCount;
    private StringBuilder m_requestDataParams;
    private Action<HttpRequest, HttpResponse> m_callback;
    private Uri m_uri;
    private HttpMethods m_method;
    private HttpUpdateDelegator m_efDelegator;

    public HttpRequest(Uri uri, HttpMethods methodType, Action<HttpRequest, HttpResponse> callback)
    {
        this.m_efDelegator = HttpUpdateDelegator.getInstance();
        this.m_uri = uri;
        this.m_method = methodType;
        this.m_callback = callback;
        this.m_requestDataParams = new StringBuilder();
    }

    public void addField(string key, string value)
    {
        // The field count decides whether to add the & separator, so the first field never gets
        // one.
        if (0 < this.addFieldCount)
        {
            this.m_requestDataParams.Append("&");
        }
        this.m_requestDataParams.Append(key + "=" + value);
        this.addFieldCount++;
    }

    public void addField(string key, string[] values)
    {
        if (0 < this.addFieldCount)
        {
            this.m_requestDataParams.Append("&");
        }
        // Arrays are written as key=['a','b'], and an empty array gives key=[].
        this.m_requestDataParams.Append(key + "=[");
        int num = 0;
        foreach (string str in values)
        {
            if (0 != num)
            {
                this.m_requestDataParams.Append(",");
            }
            this.m_requestDataParams.Append("'" + str + "'");
            num++;
        }
        this.m_requestDataParams.Append("]");
        this.addFieldCount++;
    }

    public void send()
    {
        EFDebug.LogHttp("HttpRequest::send=" + this.m_requestDataParams.ToString());
        // Encoded once, so ContentLength matches exactly the bytes written to the stream below.
        byte[] bytes = Encoding.UTF8.GetBytes(this.m_requestDataParams.ToString());
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(this.m_uri);
        if (this.m_method == HttpMethods.POST)
        {
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = (long)bytes.Length;
        }
        else if (this.m_method == HttpMethods.UNDEFINED)
        {
        }
        // Only a POST carries a body; a GET cannot open a request stream.
        if (this.m_method == HttpMethods.POST)
        {
            Stream requestStream = request.GetRequestStream();
            requestStream.Write(bytes, 0, bytes.Length);
            requestStream.Close();
        }
        // Set after the body is written, so this 20-second limit applies to GetResponse.
        request.Timeout = 20000;
        string text;
        // The using blocks close the response and its streams even when reading throws.
        using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
        using (Stream responseStream = response.GetResponseStream())
        using (StreamReader reader = new StreamReader(responseStream, Encoding.UTF8))
        {
            text = reader.ReadToEnd();
        }
        HttpResponse param = new HttpResponse {
            text = text
        };
        // The callback runs on the thread that called send, after the reply has been read in full.
        this.m_callback(this, param);
    }
}

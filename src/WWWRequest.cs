/*
 * Wraps a Unity WWW call whose constructor fixes the URL, a JSON content type and the reply
 * callback. Data can be sent as form fields or as a raw JSON string. Each send starts a coroutine
 * on the WWWUpdateDelegator that waits for the reply or gives up after about ten seconds. The
 * coroutine then hands the callback either the reply text or a generated timeout JSON. send(str)
 * keeps its body so that sendRetry can repeat it; send() posts the form instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using UnityEngine;
using LitJson;

public class WWWRequest
{
	private string m_url;
	private string m_sendStr;
	private StringBuilder m_paramsBuilder;
	private HttpMethods m_methodType;
	public Action<string> m_callbackAction;
	private WWWUpdateDelegator m_updateDelegate;
	
	private Dictionary<string, string> m_dicData;

	private WWWForm m_wwwform;
	private Dictionary<string, string> m_headers;

	public WWWRequest(string url, HttpMethods methodType, Action<string> callback)
	{
		
		m_url = url;
		m_methodType = methodType;
		m_callbackAction = callback;

		m_dicData = new Dictionary<string, string>();

		m_updateDelegate = WWWUpdateDelegator.getInstance();

		m_wwwform = new WWWForm();
		// Headers start from the form's own set and then get a JSON content type; only the string
		// sends below use them.
		m_headers = m_wwwform.headers;
		m_headers["Content-Type"] = "application/json";

		string _val = string.Empty;
		if(_val != null)
		{
			m_headers["Authorization"] = _val;
		}
		m_paramsBuilder = new StringBuilder();
	}
	
	public delegate HttpResponse EFResponse();
	
	public void addField(string key, string value)
	{
		m_wwwform.AddField(key, value);
		// m_paramsBuilder only builds a log line; the form carries the actual data.
		m_paramsBuilder.Append("[key:" + key + ", value:" + value + "]");
	}
	
	public void addField(string key, string[] values)
	{
		StringBuilder paramsBuilder = new StringBuilder();
		paramsBuilder.Append(key + "=[");
		int valCount = 0;
		foreach(string val in values)
		{
			if(0 != valCount)
			{
				paramsBuilder.Append(",");
			}
			paramsBuilder.Append("'" + val + "'");
			valCount++;
		}
		paramsBuilder.Append("]");
		
		m_wwwform.AddField(key, paramsBuilder.ToString());
		m_paramsBuilder.Append("[key:" + key + ", value:" + values + "]");
	}
	
	public void addField(string key, int value)
	{
		m_wwwform.AddField(key, value);
		m_paramsBuilder.Append("[key:" + key + ", value:" + value + "]");
	}
	
	public void addField(string key, int[] values)
	{
		StringBuilder paramsBuilder = new StringBuilder();
		paramsBuilder.Append(key + "=[");
		int valCount = 0;
		foreach(int val in values)
		{
			if(0 != valCount)
			{
				paramsBuilder.Append(",");
			}
			paramsBuilder.Append(val);
			valCount++;
		}
		paramsBuilder.Append("]");
		
		m_wwwform.AddField(key, paramsBuilder.ToString());
		m_paramsBuilder.Append("[key:" + key + ", value:" + values + "]");
	}
	
	public void send()
	{
		if(m_paramsBuilder != null)
		{
			EFDebug.LogHttp(m_url + "::send=" + m_paramsBuilder.ToString());
		}
		WWW _www = new WWW(m_url, m_wwwform);
		m_updateDelegate.setCoroutine(WaitForRequest(_www));
	}

	public void send(string str, string responseText = null)
	{
		// A given responseText skips the network and goes straight to the callback, synchronously.
		if(responseText != null)
		{
			m_callbackAction(responseText);
			return;
		}

		if(str == null)
		{
			str = "{}";
		}

		m_sendStr = str;


		EFDebug.LogHttp(m_url + "::send=" + str);
		
		byte[] bytes = System.Text.Encoding.Default.GetBytes(str);
		
		WWW _www = new WWW(m_url, bytes, m_headers);
		m_updateDelegate.setCoroutine(WaitForRequest(_www));
	}

	public void sendRetry()
	{
		// Only valid after send(str) has stored m_sendStr.
		EFDebug.LogHttp(m_url + "::send retry=" + m_sendStr);
		
		byte[] bytes = System.Text.Encoding.Default.GetBytes(m_sendStr);
		WWW _www = new WWW(m_url, bytes, m_headers);
		
		m_updateDelegate.setCoroutine(WaitForRequest(_www));
	}


	IEnumerator WaitForRequest(WWW www)
	{
		float timer = 0;
		bool timeoutFailed = false;

		while(www.isDone == false)
		{
			// The timer adds up real frame time, so the limit is just over 10 seconds; at 60 fps
			// that is about 600 frames.
			if(timer > 10)
			{
				timeoutFailed = true;
				break;
			}
			timer += Time.deltaTime;
			yield return null;
		}

		if( m_callbackAction != null)
		{
			HttpResponse _response = new HttpResponse();

			if(timeoutFailed)
			{
				JsonWriter _writer = new JsonWriter();
				_writer.WriteObjectStart();
				_writer.WritePropertyName("err_num");
				// The timeout reply carries err_num -100 as a string, which BaseReceive reads back
				// with int.Parse.
				_writer.Write((-100).ToString());
				_writer.WritePropertyName("name");
				_writer.Write("Network Timeout");
				_writer.WriteObjectEnd();
				_response.text = _writer.TextWriter.ToString();
			}
			else
			{
				_response.text = www.text;
			}

			EFDebug.LogHttp(m_url + "::receive=" + _response.text);
			m_callbackAction(_response.text);
		}

		
		// Disposed after the callback, whether or not the request timed out and even when no
		// callback is set.
		www.Dispose();
	}
}

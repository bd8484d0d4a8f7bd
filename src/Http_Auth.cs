/*
 * Sends the login call with the account id as a JSON body and keeps the parsed HttpData_Auth on
 * the shared instance. GetData and GetToken read that last result and return null until a login
 * reply has been parsed.
 */
using System;
using UnityEngine;
using LitJson;


public class Http_Auth : BaseProtocol<Http_Auth, HttpData_Auth> {

	//	로그인
	public Http_Auth()
	{
	}

	public static void Request(string account_id, System.Action<object, string> resultAction, bool async = false)
	{
		// m_async must be set before request, because BaseRequest reads it to decide on the lock
		// screen.
		GetInstance().m_async = async;
		Http_Auth instance = GetInstance();
		instance.request(account_id, resultAction);
	}

	public void request(string account_id, System.Action<object, string> resultAction)
	{
		
		m_resultAction = resultAction;
		
		var requestData = new RequestData();
		requestData.account_id = account_id;
		
		string _json = JsonMapper.ToJson(requestData);

		// BaseRequest only builds the request; the JSON is sent by send below.
		WWWRequest _www = BaseRequest("login", receive, _json);
		
		if(_www == null) return;

		_www.send(_json);
	}


	public HttpResponse testResponse()
	{
		return null;
	}
	
	//	서버로 부터 받았을 경우
	private void receive(JsonData jsonData)
	{
	}

	public class RequestData
	{
		public string account_id;
	}

	public static HttpData_Auth GetData()
	{
		if(	GetInstance() == null
		   || GetInstance().m_data == null
		  )
		{
			return null;
		}

		return GetInstance().m_data;
	}

	public static string GetToken()
	{
		if(	GetInstance() == null
		   || GetInstance().m_data == null
		   )
		{
			return null;
		}

		return GetInstance().m_data.token;
	}



}

/*
 * Sends each server call and turns its reply into typed data, with every subclass T used as a
 * lazily created singleton. BaseRequest stores the query and the subclass callback, shows the
 * network lock screen unless m_async is set, and builds a POST to HTTP_URI/query whose reply goes
 * to BaseReceive. BaseReceive works out an error number, name and message from the reply. On
 * success it fills m_data, calls the subclass callback and then m_resultAction with the data. On
 * failure it calls m_resultAction with the error number and text, then errorHandler. The query and
 * callbacks are fields on the shared instance, so a second request of the same type replaces them.
 */
using System;
using UnityEngine;
using LitJson;

public class BaseProtocol<T, D> where T : new() where D : new() {
	public WWWRequest m_wwwRequest;
	private float m_retryCount;
	protected System.Action<object, string> m_resultAction;
	protected System.Action<JsonData> m_receiveCallback;
	private string m_query;

	public D m_data;

	/// <summary>
	/// Static fields are shared per closed generic type, so each BaseProtocol&lt;T, D&gt; pairing
	/// keeps its own instance.
	/// </summary>
	protected static T m_instance;

	protected static string m_query_name = string.Empty;

	/// <summary>
	/// When false, the lock screen stays up from BaseRequest until BaseReceive runs; each
	/// subclass's static Request sets this before calling request.
	/// </summary>
	protected bool m_async;

	public BaseProtocol()
	{
	}

	public static T GetInstance()
	{
		if(BaseProtocol<T, D>.m_instance == null)
		{
			BaseProtocol<T, D>.m_instance = new T();
		}
		return BaseProtocol<T, D>.m_instance;
	}


	/// <summary>
	/// Returns the WWWRequest without sending it; the caller must call send, and the lock screen
	/// stays on until a reply reaches BaseReceive.
	/// </summary>
	protected WWWRequest BaseRequest(string _query, Action<JsonData> receiveCallback, string _request_param = null)
	{
		m_query = _query;
		m_receiveCallback = receiveCallback;
		if(!m_async)
		{
			GameManager.instance.NetworkLockScreen(true, m_query);
		}
		m_wwwRequest = RequestServer(_query, BaseReceive);
		return m_wwwRequest;
	}

	protected WWWRequest RequestServer(string _query, Action<string> callback)
	{
		WWWRequest www = new WWWRequest(HttpInfoData.HTTP_URI + "/" + _query, HttpMethods.POST, callback);
		return www;
	}

	//	받은거 처리
	private void BaseReceive(string responseText)
	{
		if(!m_async)
		{
			GameManager.instance.NetworkLockScreen(false, m_query);
		}


		string _name = null;
		string _msg = null;
		int _err = 0;

		JsonData _jsonData = new JsonData();

		// A reply starting with <html> is not parsed as JSON and becomes error -1 with a fixed
		// name.
		if(responseText.StartsWith("<html>"))
		{
			_err = -1;
			_name = "Host not fount 2";
		}
		else
		{
			_jsonData = JsonIO.getTextToJsonData(responseText);
			
			if(_jsonData.Keys.Contains("err_num"))
			{
				_err = int.Parse(_jsonData["err_num"].ToString());
			}
			
			if(_jsonData.Keys.Contains("name"))
			{
				_name = _jsonData["name"].ToString();
				if(_jsonData.Keys.Contains("message"))
				{
					_msg = _jsonData["message"].ToString();
				}
			}

			if(responseText == string.Empty)
			{
				_err = -1;
			}
		}



		// A reply with a name but err_num 0 or missing still counts as an error: {"name":"X"} ends
		// with _err -1.
		if(_err == 0 && _name != null)
		{
			_err = -1;
		}


		//		정상적으로 동작한 경우
		if(_err == 0)
		{
			JsonData _data = _jsonData;
			// Only the "data" part is parsed into D, but the subclass callback still gets the
			// whole reply.
			if(_data.Keys.Contains("data"))
			{
				_data = _jsonData["data"];
			}
			
			SetJsonData(_data);
			
			// Exceptions from the subclass callback are swallowed, so m_resultAction still
			// receives the parsed data.
			try
			{
				m_receiveCallback(_jsonData);
			}
			catch(Exception)
			{
			}
			m_retryCount = 0;
			if(m_resultAction != null) m_resultAction(m_data, null);
		}
		else
		{
			
			// An error -1 with neither a name nor a message gets a generic text, so the result
			// action and the popup have something to show.
			if(_name == null && _msg == null && _err == -1)
			{
				_msg = "Network is not connected.";
			}


			string _errorMessage = makeErrorMessage(_name, _msg);

			// On failure the first argument is the int error number rather than D, so callers must
			// check the string for null before casting.
			if(m_resultAction != null) 
			{
				m_resultAction(_err, _errorMessage);
			}

			errorHandler(_err, _name, _msg);
		}
	}

	private void SetJsonData(JsonData jsonData)
	{
		if(jsonData == null) return;

		// A payload that is not a JSON object leaves m_data as it was after the previous call.
		if(jsonData.IsObject)
		{
			// A fresh D replaces any earlier result before parsing; D must implement IData,
			// because the cast result is used without a check.
			m_data = new D();
			D m_httpResData = m_data;
			if(m_httpResData == null)
			{
				m_httpResData = new D();
			}
			IData _data = m_httpResData as IData;
			_data.parse(jsonData);
			m_data = m_httpResData;
		}
	}

	public HttpResponse testResponse()
	{

		HttpResponse _response = null;

		return _response;
	}

	public virtual void receiveError(int err, string msg)
	{
	}

	/// <summary>
	/// 요청한 Http에 통신 이상이 발생한 경우 처리 
	/// </summary>
	public void errorHandler(int errNo, string errorName, string errorMsg)
	{
		// The subclass hook runs before the logging and the popup choice.
		this.receiveError(errNo, errorMsg);

		string errorLog = string.Format("path:[{0}], err: {1},  name: {2}  , msg: {3}", m_query, errNo, errorName, errorMsg);
		EFDebug.LogHttp(errorLog);
		
		// Known codes show a localized network popup or nothing; any other code shows the server's
		// name and message in a system popup.
		switch((HttpError.ERROR_NO)errNo)
		{
		case HttpError.ERROR_NO.TIMEOUT:
			GameManager.instance.LoadNetworkErrorPopup(TextLocalization.GetLocalText("NETWORK_TIMEOUT_TEXT"));
			break;
		case HttpError.ERROR_NO.DISCONNECT:
			GameManager.instance.LoadNetworkErrorPopup(TextLocalization.GetLocalText("NO_NETWORK_CONNECTION"));
			break;
		case HttpError.ERROR_NO.SUCCESS:
			break;
		case HttpError.ERROR_NO.DATA_NOT_FOUND:
			break;
		case HttpError.ERROR_NO.ALREADY_CLEARED_QUEST:
			GameManager.instance.LoadNetworkErrorPopup(TextLocalization.GetLocalText("NETWORK_ERROR_MSG_QUEST_FAILED"));
			break;
		default:
			string _errorMessage = makeErrorMessage(errorName, errorMsg);
			// Only messages longer than three characters open a popup, so a code with no name and
			// no message shows nothing.
			if(_errorMessage != null && _errorMessage.Length > 3)
			{
				GameManager.instance.LoadSystemErrorPopup(_errorMessage);
			}
			
			break;
		}
	}

	/// <summary>
	/// Joins name and message with a newline, uses whichever one is non-empty on its own, and
	/// returns null when both are null or empty.
	/// </summary>
	private string makeErrorMessage(string _name, string _msg)
	{
		string _errorMessage = null;
		
		if(_name != null && _name != string.Empty)
		{
			if(_msg != null && _msg != string.Empty)
			{
				_errorMessage = _name + "\n" + _msg;
			}
			else
			{
				_errorMessage = _name;
			}
		}
		else if(_msg != null && _msg != string.Empty)
		{
			_errorMessage = _msg;
		}
		
		return _errorMessage;
	}
}

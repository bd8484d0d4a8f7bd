/*
 * Fetches notice info with an empty body and keeps the parsed HttpData_NoticeInfo on the shared
 * instance. GetData returns it, or null until a reply has been parsed.
 */
using UnityEngine;
using LitJson;

public class Http_GetNoticeInfo : BaseProtocol<Http_GetNoticeInfo, HttpData_NoticeInfo> {

	public Http_GetNoticeInfo()
	{
	}
	
	public static void Request(System.Action<object, string> resultAction, bool async = false)
	{
		GetInstance().m_async = async;
		Http_GetNoticeInfo instance = GetInstance();
		instance.request(resultAction);
	}
	
	public void request(System.Action<object, string> resultAction)
	{
		m_resultAction = resultAction; 

		WWWRequest _www = BaseRequest("get_notice_info", receive, null);
		
		if(_www == null) return;

		// WWWRequest.send turns a null body into {}.
		_www.send(null);
	}
	
	//	서버로 부터 받았을 경우
	private void receive(JsonData jsonData)
	{
	}
	
	public static HttpData_NoticeInfo GetData()
	{
		if(	GetInstance() == null
		   || GetInstance().m_data == null
		   )
		{
			return null;
		}
		
		return GetInstance().m_data;
	}
}

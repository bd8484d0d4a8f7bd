using System.Collections.Generic;
using LitJson;

/// <summary>
/// Reply of "get_notice_info": the notices to show, in the order the server sends them.
/// {"notice_list":[{notice}, ...]}; see HttpData_NoticeData for one notice.
/// </summary>
public class HttpData_NoticeInfo : IData
{
	/// <summary>
	/// Never null: a reply without a list gives an empty one.
	/// </summary>
	public List<HttpData_NoticeData> noticeList = new List<HttpData_NoticeData>();

	public HttpData_NoticeInfo()
	{
	}

	public void parse(JsonData json)
	{
		noticeList = new List<HttpData_NoticeData>();

		if (json == null || !json.IsObject)
		{
			return;
		}

		JsonData list = JsonIO.getJsonData(json, "notice_list");
		if (list == null || !list.IsArray)
		{
			return;
		}

		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] == null || !list[i].IsObject)
			{
				continue;
			}

			HttpData_NoticeData notice = new HttpData_NoticeData();
			notice.parse(list[i]);
			noticeList.Add(notice);
		}
	}
}

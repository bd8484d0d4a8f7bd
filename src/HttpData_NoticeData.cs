using System;
using System.Globalization;
using LitJson;

/// <summary>
/// One notice of the server's notice list:
/// {"id":int, "start_date":"yyyy-MM-ddTHH:mm:ssZ", "end_date":"...", "linked_url":str,
///  "image_url":str, "notice_file_name":str}.
/// Dates are UTC; equal start and end dates (also both missing) mean the notice has no period.
/// image_url is the address of the content file, whose name is notice_file_name (".txt" for a text
/// notice, else an image); without image_url there is no content to load.
/// </summary>
public class HttpData_NoticeData : IData
{
	public int id;
	public DateTime start_date;
	public DateTime end_date;
	public string linked_url;
	public string image_url;
	public string notice_file_name;

	public HttpData_NoticeData()
	{
		id = 0;
		start_date = new DateTime(0, DateTimeKind.Utc);
		end_date = new DateTime(0, DateTimeKind.Utc);
		linked_url = null;
		image_url = null;
		notice_file_name = null;
	}

	public HttpData_NoticeData(JsonData jsonData) : this()
	{
		parse(jsonData);
	}

	public void parse(JsonData jsonData)
	{
		if (jsonData == null || !jsonData.IsObject)
		{
			return;
		}

		if (jsonData.Keys.Contains("id") && jsonData["id"] != null)
		{
			// The id may come as a number or as a numeric string.
			int.TryParse(jsonData["id"].ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out id);
		}

		start_date = ParseDate(JsonIO.getStringValue(jsonData, "start_date", null));
		end_date = ParseDate(JsonIO.getStringValue(jsonData, "end_date", null));

		linked_url = JsonIO.getStringValue(jsonData, "linked_url", null);

		image_url = JsonIO.getStringValue(jsonData, "image_url", null);
		if (image_url != null && image_url.Length == 0)
		{
			image_url = null;
		}

		notice_file_name = JsonIO.getStringValue(jsonData, "notice_file_name", null);
	}

	/// <summary>
	/// A date without a zone is taken as UTC; a missing or unreadable date gives the zero date.
	/// </summary>
	private static DateTime ParseDate(string text)
	{
		DateTime date;
		if (text != null && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out date))
		{
			return DateTime.SpecifyKind(date, DateTimeKind.Utc);
		}

		return new DateTime(0, DateTimeKind.Utc);
	}
}

/*
 * Builds a gift entry from JSON or from explicit values and writes it back as JSON; parse and
 * ToJson use the same key names.
 */
using UnityEngine;
using LitJson;

public class PostData
{
	public RewardData.REASON_TYPE		gift_type;
	public DataType.Item		item_type;
	public int					count;
	public int					gift_id;
	private string				strTime;
	public System.DateTime		date;
	public System.DateTime		endTime;

	public PostData() {}

	public PostData(JsonData jsonData)
	{
		parse(jsonData);
	}

	public PostData(RewardData.REASON_TYPE _gift_type, DataType.Item _item_type, int _count)
	{
		gift_type = _gift_type;
		item_type = _item_type;
		count = _count;
	}

	public void parse(JsonData jsonData) 
	{
		// Missing keys become 0, which for gift_type is REASON_TYPE.NONE.
		gift_type	= (RewardData.REASON_TYPE)JsonIO.getIntValue(jsonData, "gift_type", 0);
		item_type	= (DataType.Item)JsonIO.getIntValue(jsonData, "item_type", 0);
		count		= JsonIO.getIntValue(jsonData, "count", 0);
		gift_id		= JsonIO.getIntValue(jsonData, "gift_id", 0);
		
		if(jsonData.Keys.Contains("date"))
		{
			strTime 	= JsonIO.getStringValue(jsonData, "date", string.Empty);
			
			// Only a non-empty date is parsed; without one, date and endTime keep DateTime's
			// default. DateTime.Parse throws on text it cannot read.
			if(! strTime.CompareTo(string.Empty).Equals(0))
			{
				// UTC로 변환
				date		= System.DateTime.Parse(strTime).ToUniversalTime();
				// Expiry is seven days after the UTC date: 09:00 UTC on day 1 gives 09:00 UTC on
				// day 8.
				endTime	= date.AddDays(7);
			}
		}
	}

	public void ToJson(LitJson.JsonWriter writer)
	{		
		writer.WriteObjectStart();{
			writer.WritePropertyName("gift_type");
			writer.Write((int)gift_type);

			writer.WritePropertyName("item_type");
			writer.Write((int)item_type);
			
			writer.WritePropertyName("count");
			writer.Write(count);

			writer.WritePropertyName("gift_id");
			writer.Write(gift_id);	
			
			writer.WritePropertyName("date");
			// Written in the round-trip format, which keeps the UTC marker for the parse step.
			writer.Write(date.ToString("o"));	
		}
		writer.WriteObjectEnd();
	}
}

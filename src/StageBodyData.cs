/*
 * Holds the foothold, villian and eventflag sections of stage JSON as raw JsonData. Parse replaces
 * only the sections present in the input, so absent ones keep their empty defaults.
 */
using UnityEngine;
using LitJson;

public class StageBodyData
{
	public JsonData	footholdData	= new JsonData();

	public JsonData	villianData		= new JsonData();

	public JsonData	eventflagData		= new JsonData();

	public StageBodyData()
	{
	}

	public StageBodyData(JsonData jsonData)
	{
		Parse(jsonData);
	}

	public void Parse(JsonData jsonData)
	{
		if(jsonData == null) return;

		//	Foothold
		if(jsonData.Keys.Contains("foothold"))
		{
			footholdData	= jsonData["foothold"];
		}
		if(jsonData.Keys.Contains("villian"))
		{
			villianData	= jsonData["villian"];
		}
		if(jsonData.Keys.Contains("eventflag"))
		{
			eventflagData	= jsonData["eventflag"];
		}
	}
}

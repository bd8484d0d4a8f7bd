/*
 * Reads a stage's version, length and scroll speed from JSON, changing only the fields whose keys
 * are present.
 */
using UnityEngine;
using LitJson;

public class StageHeaderData
{
	public string	version	= "0.0.0";

	public float	mapLength;

	public float	scrollSpeed;
	
	public StageHeaderData()
	{
	}

	public StageHeaderData(JsonData jsonData)
	{
		Parse(jsonData);
	}

	public void Parse(JsonData jsonData)
	{
		//	Foothold
		if(jsonData.Keys.Contains("version"))
		{
			version	= JsonIO.getStringValue(jsonData, "version", string.Empty);
		}

		if(jsonData.Keys.Contains("length"))
		{
			mapLength	= JsonIO.getFloatValue(jsonData, "length", 0);
		}

		if(jsonData.Keys.Contains("scrollSpeed"))
		{
			scrollSpeed	= JsonIO.getFloatValue(jsonData, "scrollSpeed", 0);
		}

		// Any version sorting below 0.1.0 as a string forces a scroll speed of 2, including the
		// 0.0.0 default when no version is given.
		if(version.CompareTo("0.1.0") < 0)
		{
			scrollSpeed	= 2f;
		}
	}
}

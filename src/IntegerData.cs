/*
 * Stores one integer in an ObscuredInt and saves it to save_data under its tag. SetValue saves at
 * once, and Load goes through SetValue, so loading also writes the value back.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class IntegerData
{
	private ObscuredInt	value;

	private string		tag;

	public IntegerData()
	{
	}

	public IntegerData(string _tag)
	{
		tag	= _tag;
	}
	
	public int GetValue()	{ return value.GetDecrypted(); }
	
	public void SetValue(int val)
	{
		value	= val;
		Save();
	}
	
	public void Save()
	{
		Util.ES2Save<int>	("save_data", tag, GetValue());
		
		if(NetworkAPI.instance.serverTime != 0)
		{
			//	홈 화면이 안 켜진 상태에서 1분이 지나버리는 경우를 방지
	    	DataManager.instance.userData.last_save_time	= NetworkAPI.instance.serverTime;
	   	}
	}
	
	public void Load()
	{
		SetValue(Util.ES2Load<int>("save_data", tag, 0));
	}
}

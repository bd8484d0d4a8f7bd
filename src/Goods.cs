using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A currency amount in an ObscuredInt, kept in memory as encrypted.
/// </summary>
public class Goods
{
	private ObscuredInt	amount;

	private string		tag;

	public Goods()	{}

	public Goods(string _tag)
	{
		tag	= _tag;
	}
	
	public int GetAmount()					{ return amount.GetDecrypted(); }
	
	/// <summary>
	/// Does not save, unlike AddAmount.
	/// </summary>
	public void SetAmount(int val)			{ amount = val; }
	
	//	used this when AddGoldHeart or AddPearl
	public int AddAmount(int val)			
	{ 
		// No overflow or negative check. A negative val subtracts.
		amount = (int)amount + val;
		Save();
		return (int) amount;
	}
	
	public void Save()
	{
		Util.ES2Save<int>("save_data", tag, GetAmount());
		
		if(NetworkAPI.instance.serverTime != 0)
		{
			//	홈 화면이 안 켜진 상태에서 1분이 지나버리는 경우를 방지
	    	DataManager.instance.userData.last_save_time	= NetworkAPI.instance.serverTime;
	   	}
	}
	
	public void Load()
	{
		SetAmount(Util.ES2Load<int>("save_data", tag, 0));
	}
}

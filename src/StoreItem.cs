/*
 * Parses one store entry from JSON keys such as STORE_ID, ITEM_TYPE, PURCHASE_TYPE and PRICE;
 * missing numbers become 0.
 */
using UnityEngine;
using LitJson;

public class StoreItem {

	public int			store_item_id;

	public DataType.Item	item_type;

	public int			value;

	public DataType.Goods	price_type	= DataType.Goods.NONE;

	public float		price_value;

	public string		android_code	= string.Empty;
	
	public string		ios_code	= string.Empty;

	public StoreItem() {}
	
	public StoreItem(JsonData jsonData)
	{	
		parse(jsonData);
	}
	
	/// <summary>
	/// Returns android_code; ios_code is not used here.
	/// </summary>
	public string sku
	{
		get
		{
			return android_code;
		}
	}

	public void parse(JsonData jsonData)
	{
		store_item_id	= JsonIO.getIntValue(jsonData, "STORE_ID", 0);
		item_type	= (DataType.Item)JsonIO.getIntValue(jsonData, "ITEM_TYPE", 0);
		value		= JsonIO.getIntValue(jsonData, "VALUE", 0);
		price_type	= (DataType.Goods)JsonIO.getIntValue(jsonData, "PURCHASE_TYPE", 0);
		price_value	= JsonIO.getFloatValue(jsonData, "PRICE", 0);

		// Platform purchase codes are read and trimmed of surrounding whitespace only for
		// CASH-priced items; other items keep empty codes.
		if(price_type == DataType.Goods.CASH)
		{
			android_code	= JsonIO.getStringValue(jsonData, "AND_CODE", string.Empty).Trim();
			ios_code	= JsonIO.getStringValue(jsonData, "IOS_CODE", string.Empty).Trim();
		}
	}
}

/*
 * Builds the igloo skin catalogue from the bundled igloo_store JSON, keyed by item id, as soon as
 * the manager is created.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class IglooDataManager 
{
    public Dictionary<int, IglooSkin> skin_list;
	public IglooDataManager()
	{
		Load ();
	}

	~IglooDataManager()
	{
        skin_list.Clear();
        skin_list = null;
	}

	public void Load()
	{
        LoadFromJson();
	}

    void LoadFromJson()
    {
        string path = "Data";
        string fileName = "igloo_store";
        string content = Global.instance.LoadFileFromJson(path, fileName,".json");
        if (content == null) {
            EFDebug.LogError("File load error : " + fileName);
            return;
        }

        // If the file cannot be read, skin_list stays null, because the dictionary is created only
        // once text exists.
        skin_list = new Dictionary<int, IglooSkin>();
        JsonData jsonData = JsonIO.getTextToJsonData(content);
        if (jsonData == null)
            return;

        if (jsonData.Keys.Contains("store"))
        {
            JsonData storeJsonList = jsonData["store"];
            for (int i = 0; i < storeJsonList.Count; ++i)
            {
                JsonData data = storeJsonList[i];
                IglooSkin itemData = new IglooSkin (data);
                // Dictionary.Add throws on a repeated ITEM_ID, which ends the loop with the
                // earlier skins already added.
                skin_list.Add(itemData.itemID, itemData);
            }
        }
    }
}

/*
 * Loads the store catalogue from the bundled store JSON and splits it into four lists by item
 * type: character, fish, ice and no-ads. The fish, ice and character lists are sorted by value
 * after loading. Lookups search by store item id, by type and index, or by character value.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class StoreDataManager
{
    public List<StoreItem> store_character_list;
    public List<StoreItem> store_fish_list;
    public List<StoreItem> store_ice_list;
    public List<StoreItem> store_unlock_no_ads;
    
    /// <summary>
    /// Loading runs in the constructor, so the lists are ready for DataManager lookups.
    /// </summary>
    public StoreDataManager()
    {
        Load();
    }

    ~StoreDataManager()
    {
        store_character_list.Clear();
        store_character_list = null;

        store_fish_list.Clear();
        store_fish_list = null;

        store_unlock_no_ads.Clear();
        store_unlock_no_ads = null;

        store_ice_list.Clear();
        store_ice_list = null;
    }

    /// <summary>
    /// Replaces all four lists before parsing, so a reload drops the earlier items. If the file is
    /// missing, the lists stay empty rather than null.
    /// </summary>
    public void Load()
    {
        store_character_list = new List<StoreItem>();
        store_fish_list = new List<StoreItem>();
        store_unlock_no_ads = new List<StoreItem>();
        store_ice_list = new List<StoreItem>();
        LoadFromJson();
    }

    void LoadFromJson()
    {
        string path = "Data";
        string fileName = "store";
        string content = Global.instance.LoadFileFromJson(path, fileName, ".json");
        if (content == null)
        {
            EFDebug.LogError("File load error : " + fileName);
            return;
        }

        JsonData jsonData = JsonIO.getTextToJsonData(content);
        if (jsonData == null)
            return;

        if (jsonData.Keys.Contains("store"))
        {
            JsonData storeJsonList = jsonData["store"];
            for (int i = 0; i < storeJsonList.Count; ++i)
            {
                JsonData data = storeJsonList[i];
                // Each entry's item_type decides which list it joins.
                StoreItem itemData = new StoreItem(data);
                AddStoreData(itemData);
            }
        }

        // The no-ads list keeps its file order. The other three are sorted by ascending value, so
        // index 0 holds the lowest value.
        store_fish_list.Sort(SortByValue);
        store_ice_list.Sort(SortByValue);
        store_character_list.Sort(SortByValue);
    }

    public void AddStoreData(StoreItem data)
    {
        // NONE, MAX and any type not listed here are dropped and appear in no list.
        switch (data.item_type)
        {
            case DataType.Item.NONE:
                break;
            case DataType.Item.FISH:
                store_fish_list.Add(data);
                break;
            case DataType.Item.CHARACTER:
                store_character_list.Add(data);
                break;
            case DataType.Item.NO_ADS_ITEM:
                store_unlock_no_ads.Add(data);
                break;
            case DataType.Item.ICE:
                store_ice_list.Add(data);
                break;
            case DataType.Item.MAX:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// List.Sort is not stable, so items with equal values may come out in any order.
    /// </summary>
    private int SortByValue(StoreItem data1, StoreItem data2)
    {
        if (data1.value > data2.value)
            return 1;
        else if (data1.value < data2.value)
            return -1;
        return 0;
    }

    /// <summary>
    /// Types without a list, such as NONE or MAX, count as 0.
    /// </summary>
    public int GetCount(DataType.Item itemType)
    {
        switch (itemType)
        {
            case DataType.Item.FISH:
                return store_fish_list.Count;
            case DataType.Item.CHARACTER:
                return store_character_list.Count;
            case DataType.Item.NO_ADS_ITEM:
                return store_unlock_no_ads.Count;
            case DataType.Item.ICE:
                return store_ice_list.Count;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Searches the fish list, then the character, no-ads and ice lists, and returns the first id
    /// match or null.
    /// </summary>
    public StoreItem GetData(int store_item_id)
    {
        for (int i = 0; i < store_fish_list.Count; ++i)
        {
            if (store_fish_list[i].store_item_id == store_item_id)
                return store_fish_list[i];
        }
        for (int i = 0; i < store_character_list.Count; ++i)
        {
            if (store_character_list[i].store_item_id == store_item_id)
                return store_character_list[i];
        }
        for (int i = 0; i < store_unlock_no_ads.Count; ++i)
        {
            if (store_unlock_no_ads[i].store_item_id == store_item_id)
                return store_unlock_no_ads[i];
        }
        for (int i = 0; i < store_ice_list.Count; ++i)
        {
            if (store_ice_list[i].store_item_id == store_item_id)
                return store_ice_list[i];
        }

        return null;
    }

    /// <summary>
    /// An index at or past the list's count, or a type without a list, returns null.
    /// </summary>
    public StoreItem GetData(DataType.Item itemType, int index )
    {
        switch (itemType)
        {
            case DataType.Item.FISH:
                if(index < store_fish_list.Count)
                    return store_fish_list[index];
                break;
            case DataType.Item.ICE:
                if(index < store_ice_list.Count)
                    return store_ice_list[index];
                break;
            case DataType.Item.CHARACTER:
                if (index < store_character_list.Count)
                    return store_character_list[index];
                break;
            case DataType.Item.NO_ADS_ITEM:
                if (index < store_unlock_no_ads.Count)
                    return store_unlock_no_ads[index];
                break;
        }
        return null;
    }

    /// <summary>
    /// Returns the manager's own list rather than a copy, so callers that change it change the
    /// store. Unknown types give null.
    /// </summary>
    public List<StoreItem> GetDataList(DataType.Item itemType)
    {
        switch (itemType)
        {
            case DataType.Item.FISH:
                return store_fish_list;
            case DataType.Item.CHARACTER:
                return store_character_list;
            case DataType.Item.NO_ADS_ITEM:
                return store_unlock_no_ads;
            case DataType.Item.ICE:
                return store_ice_list;
            default:
                return null;
        }
    }

    /// <summary>
    /// Matches on value, not on store item id. Because the list is sorted by value, the match with
    /// the lowest position in that order is returned.
    /// </summary>
    public StoreItem GetCharacterData(int char_id)
    {
        for (int j = 0; j < store_character_list.Count; ++j)
        {
            if (store_character_list[j].value == char_id)
            {
                return store_character_list[j];
            }
        }

        return null;
    }
}

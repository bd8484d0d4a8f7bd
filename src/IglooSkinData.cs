/*
 * Describes igloo skins and stores which ones the player has bought and is using. IglooSkin holds
 * one catalogue entry parsed from JSON plus the purchased and used flags. IglooSkinData saves
 * those flags for every skin in the igloo manager's catalogue under skin_item in the save store,
 * and on load copies the stored flags back onto the matching catalogue entries. The catalogue must
 * therefore be loaded before Load or Save runs.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;

public class IglooSkin
{
    public int itemID = 0;
    public int type = 0;
    public int part = 0;
    public string nameTag = string.Empty;
    public int priceFish = 0;
    public int priceIce = 0;
    public int iglooLevel = 0;
    public int index = 0;

    /// <summary>
    /// Not part of the catalogue JSON; IglooSkinData sets these from the save store.
    /// </summary>
    public bool purchased;
    public bool used;

    public IglooSkin(JsonData jsonData)
    {
        parse(jsonData);
    }

    /// <summary>
    /// Reads catalogue fields only, so purchased and used keep their current values.
    /// </summary>
    public void parse(JsonData jsonData)
    {
        nameTag = JsonIO.getStringValue(jsonData, "NAME_TAG", string.Empty);
        itemID = JsonIO.getIntValue(jsonData, "ITEM_ID", 0);
        type = JsonIO.getIntValue(jsonData, "TYPE", 0);
        part = JsonIO.getIntValue(jsonData, "PART", 0);
        priceFish = JsonIO.getIntValue(jsonData, "PRICE_FISH", 0);
        priceIce = JsonIO.getIntValue(jsonData, "PRICE_ICE", 0);
        iglooLevel = JsonIO.getIntValue(jsonData, "IGLOO_LEVEL", 0);
        index = JsonIO.getIntValue(jsonData, "INDEX", 0);
    }
}

public class IglooSkinData {

    public IglooSkinData()
    {
    }

    public void Load()
    {
        LoadFromFile();
    }

    /// <summary>
    /// Expects an object with data.skin_item. A null data node leaves every flag unchanged.
    /// </summary>
    void LoadFromFile()
    {
        string content = LoadJsonData();
        if(content!=null) {
            JsonData tempJsonData = JsonIO.getTextToJsonData(content);
            JsonData data = JsonIO.getJsonData(tempJsonData, "data");

            LoadSkinData(data);
        }
    }

    /// <summary>
    /// When nothing is stored, Save writes the current flags and null is returned, so no parse
    /// follows on this first run.
    /// </summary>
    string LoadJsonData() {
        string content = null;
        if (Util.ES2Exists("save_data", "skin_item"))
        {
            content = Util.ES2Load<string>("save_data", "skin_item", content);
        }

        if (content == null) {   
            Save();
        }
        return content;
    }

    public void Save()
    {
        JsonWriter writer = new JsonWriter();
        writer.PrettyPrint = true;

        writer.WriteObjectStart();
        {
            writer.WritePropertyName("data");
            writer.WriteObjectStart();

            this.DataToJson(writer);

            writer.WriteObjectEnd();
        }
        writer.WriteObjectEnd();

        Util.ES2Save<string>("save_data", "skin_item", writer.TextWriter.ToString());

        // A zero server time leaves last_save_time unchanged.
        if(NetworkAPI.instance.serverTime != 0)
            DataManager.instance.userData.last_save_time = NetworkAPI.instance.serverTime;

    }

    /// <summary>
    /// Each catalogue skin becomes one object with itemID, purchased and used, and no other fields
    /// are saved.
    /// </summary>
    public void DataToJson(JsonWriter writer)
    {
        writer.WritePropertyName("skin_item");
        writer.WriteArrayStart();

        foreach (KeyValuePair<int, IglooSkin> item in DataManager.instance.iglooDataManager.skin_list)
        {
            IglooSkin s = item.Value;
            writer.WriteObjectStart();
            {
                writer.WritePropertyName("itemID");
                writer.Write(s.itemID);

                writer.WritePropertyName("purchased");
                writer.Write(s.purchased);

                writer.WritePropertyName("used");
                writer.Write(s.used);
            }
            writer.WriteObjectEnd();
        }

        writer.WriteArrayEnd();
    }

    private void LoadSkinData(JsonData _data)
    {
        if (_data == null)
            return;
        
        JsonData skin_data_list = JsonIO.getJsonData(_data, "skin_item");

        // Changes the catalogue's own IglooSkin objects, so the flags show wherever the igloo
        // manager's entries are used.
        Dictionary<int, IglooSkin> skin_data = DataManager.instance.iglooDataManager.skin_list;
        if (skin_data_list != null)
        {
            for (int i = 0; i < skin_data_list.Count; ++i)
            {
                int itemID = JsonIO.getIntValue(skin_data_list[i], "itemID");
                // An item id missing from the current catalogue is skipped.
                IglooSkin s;
                if (!skin_data.TryGetValue(itemID, out s))
                    continue;
                s.purchased = JsonIO.getBoolValue(skin_data_list[i], "purchased");
                s.used = JsonIO.getBoolValue(skin_data_list[i], "used");
            }
        }
    }
}

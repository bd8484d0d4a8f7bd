/*
 * Holds stat rows for characters and bosses, and a character table filled from the bundled hero
 * JSON, or from a fixed built-in set when that file cannot be read or parsed. Lookups pick a row
 * by hero type and level, and names come from localized text keys.
 */
using UnityEngine;
using System;
using LitJson;

/// <summary>
/// One boss entry read from a JSON object, with each of its three ints taken from its upper-case
/// key through JsonIO.
/// </summary>
public class BossData
{
    public int          boss_id;
    public int          boss_hp;
    public int          hero_hp;

    public BossData()
    {

    }

    public BossData(JsonData jsonData)
    {
        boss_id = JsonIO.getIntValue(jsonData, "BOSS_ID", 0);
        boss_hp = JsonIO.getIntValue(jsonData, "BOSS_HP", 0);
        hero_hp = JsonIO.getIntValue(jsonData, "HERO_HP", 0);
    }
}


/// <summary>
/// One row of the character table: stats for one character key at one level, plus three skill slots
/// whose ids in skill line up by index with the values in pos.
/// </summary>
public class CharacterData
{
    public int              key;
    public int              level;
    public int              attack_power;
    public float            slTime;
    public float            slDistance;
    public int[]            skill = new int[3];
    public float[]          pos = new float[3];

    public CharacterData()
    {
		
    }
	
    /// <summary>
    /// Used by the built-in table. The int pos arguments are widened to float, and slTime and
    /// slDistance stay at 0.
    /// </summary>
    public CharacterData(int _key, int _lv, int _att, int _skill1, int _pos1, int _skill2, int _pos2, int _skill3, int _pos3)
    {
        key = _key;
        level = _lv;
        attack_power = _att;
        skill[0] = _skill1;
        pos[0] = _pos1;
        skill[1] = _skill2;
        pos[1] = _pos2;
        skill[2] = _skill3;
        pos[2] = _pos3;
    }

    /// <summary>
    /// attack_power is read from the ST key. skill and pos are filled slot by slot from SKILL_n and
    /// POS_n, for n = 1 to 3.
    /// </summary>
    public CharacterData(JsonData jsonData)
    {
        key             = JsonIO.getIntValue(jsonData, "CHARACTER_ID", 0);
        level           = JsonIO.getIntValue(jsonData, "LV", 0);
        attack_power    = JsonIO.getIntValue(jsonData, "ST", 0);

        skill[0]        = JsonIO.getIntValue(jsonData, "SKILL_1", 0);
        pos[0]          = JsonIO.getFloatValue(jsonData, "POS_1", 0);
        skill[1]        = JsonIO.getIntValue(jsonData, "SKILL_2", 0);
        pos[1]          = JsonIO.getFloatValue(jsonData, "POS_2", 0);
        skill[2]        = JsonIO.getIntValue(jsonData, "SKILL_3", 0);
        pos[2]          = JsonIO.getFloatValue(jsonData, "POS_3", 0);

        slTime          = JsonIO.getFloatValue(jsonData, "SL_TIME", 0);
        slDistance      = JsonIO.getFloatValue(jsonData, "SL_DISTANCE", 0);
    }
}

public class CharacterDataTable
{
    public System.Collections.Generic.List<CharacterData> dataList;

    /// <summary>
    /// The list must exist before LoadData appends to it, and loading runs here so a new table is
    /// ready to query.
    /// </summary>
    public CharacterDataTable()
    {
        dataList = new System.Collections.Generic.List<CharacterData>();

        LoadData();
    }

    /// <summary>
    /// Keeps what the JSON loader added when it reports success. Otherwise it appends 15 fixed
    /// rows: keys 1 to 3, levels 1 to 5, and attack 10 + 2 × (level − 1), so key 2 at level 4 has
    /// attack 16. Calling it again appends rather than replaces.
    /// </summary>
    public void LoadData()
    {
		if(LoadDataFromJson())
		{
			return;
		}

        CharacterData data = new CharacterData(1, 1, 10, 0, 0, 0, 0, 0, 0);
        dataList.Add(data);
        data = new CharacterData(1, 2, 12, 0, 0, 0, 0, 0, 0);
        dataList.Add(data);
        data = new CharacterData(1, 3, 14, 0, 0, 0, 0, 0, 0);
        dataList.Add(data);
        data = new CharacterData(1, 4, 16, 0, 0, 0, 0, 0, 0);
        dataList.Add(data);
        data = new CharacterData(1, 5, 18, 0, 0, 0, 0, 0, 0);
        dataList.Add(data);

        data = new CharacterData(2, 1, 10, 1, 1, 0, 0, 0, 0);
        dataList.Add(data);
        data = new CharacterData(2, 2, 12, 1, 1, 0, 0, 0, 0);
        dataList.Add(data);
        data = new CharacterData(2, 3, 14, 1, 2, 0, 0, 0, 0);
        dataList.Add(data);
        data = new CharacterData(2, 4, 16, 1, 2, 6, 10, 0, 0);
        dataList.Add(data);
        data = new CharacterData(2, 5, 18, 1, 2, 6, 10, 0, 0);
        dataList.Add(data);

        data = new CharacterData(3, 1, 10, 1, 1, 0, 0, 0, 0);
        dataList.Add(data);
        data = new CharacterData(3, 2, 12, 1, 1, 0, 0, 0, 0);
        dataList.Add(data);
        data = new CharacterData(3, 3, 14, 1, 2, 0, 0, 0, 0);
        dataList.Add(data);
        data = new CharacterData(3, 4, 16, 1, 2, 6, 10, 0, 0);
        dataList.Add(data);
        data = new CharacterData(3, 5, 18, 1, 2, 6, 10, 0, 0);
        dataList.Add(data);
    }

    /// <summary>
    /// Returns false only when the file text or its parse is null. A file that parses but has no
    /// character array still returns true, which leaves the list empty and skips the fallback.
    /// </summary>
    private bool LoadDataFromJson()
    {
        string path = "Data";
        string fileName = "hero";
        string content = Global.instance.LoadFileFromJson(path, fileName, ".json");
        if (content == null)
        {
            EFDebug.LogError("File load error : " + fileName);
            return false;
        }

        JsonData jsonData = JsonIO.getTextToJsonData(content);
        if (jsonData == null)
            return false;

        if (jsonData.Keys.Contains("character"))
        {
            JsonData stageJsonList = jsonData["character"];
            for (int i = 0; i < stageJsonList.Count; ++i)
            {
                JsonData data = stageJsonList[i];
                CharacterData characterData = new CharacterData(data);
                AddData(characterData);
            }
        }

		return true;
    }

    public void AddData(CharacterData data)
    {
        dataList.Add(data);
    }

    /// <summary>
    /// Only types 1 to 6 map to a localized key; type 3, for example, reads CHARACTER_NAME_3. Any
    /// other type yields an empty string.
    /// </summary>
    public string GetCharacterName(DataType.HeroType type)
    {
        if (0 < type && (int)type < 7)
        {
            return TextLocalization.GetLocalText("CHARACTER_NAME_" + (int)type);
        }
        return String.Empty;
    }

    /// <summary>
    /// A level of 0 or below is treated as 5. Returns the first row that matches both key and
    /// level, or null when none does, such as for a level above those loaded.
    /// </summary>
    public CharacterData GetCharacterTableData(DataType.HeroType type, int level)
    {
        if (level <= 0)
        {
            level = 5;
        }
        var _c = dataList.Find(_data => _data.key == (int)type && _data.level == level);
        return _c;
    }
}

/*
 * Holds one owned character's id and level plus a cache of effect values for each skill type.
 * SetSkillEffect fills the cache from the inventory's table lookup, and GetSkillEffect reads it.
 */
using UnityEngine;

public class HttpData_Character {

	public int character_id;
	public int level;

	/// <summary>
	/// Indexed by SkillType value. Entries stay 0 until SetSkillEffect runs and must be recomputed
	/// after the level changes.
	/// </summary>
	private float[]	skillEffect	= new float[ (int)SkillData.SkillType.Max ];

	public HttpData_Character()
	{
		character_id = 1;
		level = 1;
	}

	public HttpData_Character( int _id, int _lv)
	{
		character_id = _id;
		level = _lv;
	}

	public HttpData_Character(LitJson.JsonData jsonData)
	{
		character_id	= JsonIO.getIntValue(jsonData, "character_id", 0);
		level			= JsonIO.getIntValue(jsonData, "level", 0);
	}

	public void parse(LitJson.JsonData jsonData)
	{
		if(jsonData == null) return;

		// Only keys that are present with non-null values overwrite the fields; int.Parse throws
		// if the text is not an integer.
		if(jsonData.Keys.Contains("character_id"))
		{
			if(jsonData["character_id"] != null)
			{
				character_id = int.Parse(jsonData["character_id"].ToString());
			}
		}

		if(jsonData.Keys.Contains("level"))
		{
			if(jsonData["level"] != null)
			{
				level = int.Parse(jsonData["level"].ToString());
			}
		}
	}

	public void ToJson(LitJson.JsonWriter writer)
	{		
		writer.WriteObjectStart();			{
			writer.WritePropertyName("character_id");
			writer.Write(character_id);

			writer.WritePropertyName("level");
			writer.Write(level);
		}
		writer.WriteObjectEnd();
	}

	public void SetSkillEffect()
	{
		for(int i = 0; i < (int)SkillData.SkillType.Max; ++i)
		{
			skillEffect[i] = DataManager.instance.userData.characterInven.GetSkillEffect(character_id, level, (SkillData.SkillType)i);
		}
	}

	public float GetSkillEffect(SkillData.SkillType type)
	{
		return skillEffect[(int)type];
	}
}

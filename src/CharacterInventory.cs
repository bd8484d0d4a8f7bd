/*
 * Keeps owned characters keyed by character id with their levels, and saves them with the selected
 * hero as one JSON string under the characters key of save_data. Load reads the selected hero back
 * into Global and rebuilds each entry through AddCharacter. AddCharacter also caches each
 * character's skill effects, and that cache calls back into GetSkillEffect here, which looks up
 * table rows through DataManager. Save writes the whole inventory at once, so changes made in
 * memory persist only once Save runs.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

//	2016.06.10	캐릭터들과 레벨을 저장하는 인벤토리.
public class CharacterInventory {

	Dictionary<int, HttpData_Character>				data;

	public CharacterInventory()
	{
		data	= new Dictionary<int, HttpData_Character>();
	}

	public void Load()
	{
		LoadFromFile();
	}

	public void RemoveData()
	{
		data.Clear();

		Save();
	}

	private void LoadFromFile()
	{
		string	str	= Util.ES2Load<string>("save_data", "characters", null);
		if(str == null)
		{
			// Nothing is saved yet, so the current selected hero and in-memory inventory are
			// written out, and later loads find a record.
			Save();
			return;
		}

		JsonData	json	= JsonIO.getTextToJsonData(str);
		if(json == null) return;

		// A missing use_character_id keeps whichever hero Global already has selected.
		int use_character_id = JsonIO.getIntValue(json, "use_character_id", (int)Global.instance.characterType);
		Global.instance.characterType = (DataType.HeroType) use_character_id;

		JsonData	invens	= JsonIO.getJsonData(json, "inventory");

		if(invens != null)
		{
			for(int i = 0; i < invens.Count; i++)
			{
				int key = JsonIO.getIntValue( invens[i], "character_id", 0);
				int level = JsonIO.getIntValue( invens[i], "level", 0);

				// An entry with no level loads as level 0. A repeated character_id later in the
				// array overwrites the earlier entry's level.
				AddCharacter( key, level, 0 );	//	캐릭터는 customizing key 사라짐.
			}
		}
	}

	public void Save()
	{
		LitJson.JsonWriter writer = new LitJson.JsonWriter();
		writer.PrettyPrint = true;
		writer.WriteObjectStart(); //Start
		{
			JsonIO.WriteKeyValue(writer, "use_character_id", (int)Global.instance.characterType);
			DataToJson(writer);

		}//End
		writer.WriteObjectEnd();

		Util.ES2Save<string>("save_data", "characters", writer.TextWriter.ToString());

		//	안벗어나는 경우 방지
		if(NetworkAPI.instance.serverTime != 0)
		{
			//	홈 화면이 안 켜진 상태에서 1분이 지나버리는 경우를 방지
	    	DataManager.instance.userData.last_save_time	= NetworkAPI.instance.serverTime;
	   	}

	}//Save

	public void DataToJson(LitJson.JsonWriter writer)
	{
		// Writes only a property and its array, so the caller must already have an object open on
		// the writer, as Save does.
		writer.WritePropertyName("inventory");

		// Keys are copied into an array so entries can be read by index; output order follows the
		// dictionary's enumeration order.
		int[] keyCollector	= new int[data.Keys.Count];
		data.Keys.CopyTo(keyCollector, 0);

		writer.WriteArrayStart();
		
		for(int i = 0; i < data.Count; ++i)
		{
			HttpData_Character		chData	= data[keyCollector[i]];
			
			writer.WriteObjectStart(); {
				writer.WritePropertyName("character_id");
				writer.Write(keyCollector[i]);

				writer.WritePropertyName("level");
				writer.Write(chData.level);
			}
			writer.WriteObjectEnd();
		}

		writer.WriteArrayEnd();

		CheckQuestCharacterLevel();

	}//DataToJson

	public HttpData_Character AddCharacter( DataType.HeroType character_type )
	{
		return AddCharacter((int)character_type);
	}

	public HttpData_Character AddCharacter( int character_id )
	{		
		return AddCharacter(character_id, 1, 0);
	}

	public HttpData_Character AddCharacter( HttpData_Character chData )
	{		
		return AddCharacter(chData.character_id, chData.level, 0);
	}

	public HttpData_Character AddCharacter( int character_id, int level, int customizing_key = 0 )
	{		
		// Skill effects are computed on the new object before the lookup. If the id already
		// exists, only the stored entry's level changes and its effects are recomputed, and the
		// new object is returned rather than the stored one.
		HttpData_Character chData = new HttpData_Character(character_id,level);
		chData.SetSkillEffect();

		if(data.ContainsKey(chData.character_id))
		{
			if(data[chData.character_id].level != chData.level)
			{
				data[chData.character_id].level = chData.level;
				data[chData.character_id].SetSkillEffect();
			}
		}
		else
		{
			data.Add(chData.character_id, chData);
		}

		return chData;
	}

	public HttpData_Character GetCharacterInvenData( int	character_id )
	{
		if(data.ContainsKey(character_id))
		{
			return data[character_id];
		}

		return null;
	}

	public bool IsAlready( int character_id )
	{
		if(data.ContainsKey(character_id))
		{
			return true;
		}

		return false;
	}

	public bool IsAlready( DataType.HeroType character_id )
	{
		return IsAlready((int)character_id);
	}

	public int GetLevel( DataType.HeroType character_id )
	{
		return GetLevel((int)character_id);
	}

	/// <summary>
	/// Returns -1 for a character that is not owned, so callers can tell that apart from any stored
	/// level, including 0.
	/// </summary>
	public int GetLevel( int character_id )
	{
		HttpData_Character chData;

		data.TryGetValue(character_id, out chData);

		if(chData != null)
		{
			return chData.level;
		}

		return -1;
	}

	public void SetLevel(int character_id, int level)
	{
		if(data.ContainsKey(character_id))
		{
			data[character_id].level = level;
			data[character_id].SetSkillEffect();
		}
	}

	/// <summary>
	/// A level of 0 or less means use the owned level. Asking for owned id 3 with no level returns
	/// the table row for its stored level, while an unowned id with no level returns null.
	/// </summary>
	public CharacterData GetCharacterTableData( int character_id, int level = 0 )
	{
		if(level <= 0 && data.ContainsKey(character_id))
		{
			level = data[character_id].level;
		}

		if(level <= 0)
		{
			return null;
		}

		CharacterData chData = DataManager.instance.GetCharacterTableData((DataType.HeroType) character_id, level );

		return chData;
	}

	public float GetSkillEffect(int character_id, int level, SkillData.SkillType type)
	{
		CharacterData chData = GetCharacterTableData(character_id, level);
		if(chData == null)
		{
			return 0;
		}

		// Scans the three skill slots from index 2 down, so when a type sits in several slots the
		// highest index wins. With slots holding types 1, 2 and 1, type 1 returns the value at
		// index 2. A type found in no slot gives 0.
		for(int i=2; i>=0; i--)
		{
			if(chData.skill[i] == (int)type)
			{
				return chData.pos[i];
			}
		}
		
		return 0;
	}

	public float GetSkillEffectValue(int character_id, SkillData.SkillType type)
	{
		if(data.ContainsKey(character_id))
		{
			return data[character_id].GetSkillEffect(type);
		}
		return 0; 
	}	

	public float GetSkillEffectValue(SkillData.SkillType type)
	{
		int character_id = (int)Global.instance.characterType;
		
		return GetSkillEffectValue(character_id, type);
	}

	public float GetPassiveSkillEffect(SkillData.SkillType type)
	{
		float effect = 0;

		// Adds up the cached effects of owned characters with ids 0 through 6; owned ids outside
		// that range are not counted.
		for(int i=0; i < 7; i++)
		{
			HttpData_Character chData = GetCharacterInvenData(i);
			if(chData != null)
			{
				effect += chData.GetSkillEffect(type);
			}

		}		
		
		return effect;
	}

	public void AllCharacterSkillApply()
	{
		for(int i=0; i < (int)SkillData.SkillType.Max; i++)
		{
			SkillData.SkillType skillType = (SkillData.SkillType)i;
			SkillData skillData = DataManager.instance.characterDataManager.skillTable.GetSkillData(skillType);
			
			float effect = 0f;

			if(skillData == null)
			{
				continue;
			}

			if(skillData.trigger_type == SkillData.TriggerType.Passive)
			{
				switch(skillType)
				{
					case SkillData.SkillType.HeartChargeTermDown:
						effect = GetPassiveSkillEffect(skillType);
						break;
					case SkillData.SkillType.HeartSlotAdd:
						effect = GetPassiveSkillEffect(skillType);
						break;
					case SkillData.SkillType.ChallengeTicketAdd:
						break;
					case SkillData.SkillType.RaceTimeAdd:
						break;
					default:
						break;
				}
			}
		}
	}

	//	캐릭터들의 현재 레벨을 체크
	public void CheckQuestCharacterLevel()
	{
		int over3Level = 0;
		int over5Level = 0;

		foreach(KeyValuePair<int, HttpData_Character> eachData in data)
		{
			int level = eachData.Value.level;

			if(level >= 3)
				over3Level++;

			if(level >= 5)
				over5Level++;
		}
	}
}

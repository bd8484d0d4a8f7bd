/*
 * Loads every skill from Data/skill.json when constructed and finds skills by type with a linear
 * scan. Name and description lookups pass the stored text through TextLocalization and return an
 * empty string for unknown types.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class SkillDataTable
{
	public List<SkillData>	dataList;

	public SkillDataTable()
	{
		dataList	= new List<SkillData>();

		LoadData();
	}

	public void LoadData()
	{
		if(LoadDataFromJson())
			return;
	}

	private bool LoadDataFromJson()
	{
		//	데이터 파일
		string		path	= "Data";
		string		file	= "skill";

		string		json	= Global.instance.LoadFileFromJson(path,
			 file, ".json");
		
		// A missing file logs an error and leaves the list empty, while a file whose object has no
		// skill key still counts as loaded.
		if(json == null)
		{
			EFDebug.LogError("File load error : " + file);
			return false;
		}
		
		JsonData jsonData	= JsonIO.getTextToJsonData(json);
		if(jsonData == null) return false;
		
		if(jsonData.Keys.Contains("skill"))
		{
			JsonData skillSet	= jsonData["skill"];
			for(int i = 0; i < skillSet.Count; ++i)
			{
				JsonData skillData	= skillSet[i];
				SkillData newSkillData = new SkillData(skillData);

				AddData(newSkillData);
			}
		}

		return true;
	}
	
	/// <summary>
	/// Appends without checking for an existing key; since GetSkillData returns the first match, a
	/// later duplicate is never found.
	/// </summary>
	public void AddData(SkillData data)
	{
		dataList.Add(data);
	}

	public SkillData GetSkillData(SkillData.SkillType key)
	{
		for(int i = 0; i < dataList.Count; ++i)
		{
			if(dataList[i].key == key)
			{
				return dataList[i];
			}
		}
		return null;
	}

	public SkillData.TriggerType GetSkillTriggerType(SkillData.SkillType key)
	{
		SkillData data = GetSkillData(key);
		if(data != null)
		{
			return data.trigger_type;
		}
		// Unknown types report TriggerType.None, which is neither Passive nor Active.
		return SkillData.TriggerType.None;
	}

	public string GetSkillName(SkillData.SkillType key)
	{
		SkillData data = GetSkillData(key);
		if(data != null)
		{
			return TextLocalization.GetLocalText(data.name);
		}
		return string.Empty;
	}

	public string GetSkillDescription(SkillData.SkillType key)
	{
		SkillData data = GetSkillData(key);
		if(data != null)
		{
			return TextLocalization.GetLocalText(data.description);
		}
		return string.Empty;
	}
}

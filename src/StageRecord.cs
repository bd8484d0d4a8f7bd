/*
 * Tracks play records keyed by stage key, plus the open stage, the last played stage and their
 * field numbers. Records and the open stage key are saved as one JSON string under stage_record in
 * save_data, split into a header object and a data object. Loading parses that string, then
 * recomputes the open stage from the user's cleared stage count when DataManager is ready. The
 * last played stage and both field numbers are then derived from the open stage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class StageRecord
{
	Dictionary<int, StageRecordData>	dataDic;

	int									_openStageKey;

	int									_openFieldNo;
	
	int									_lastPlayStageKey;

	int									_lastPlayFieldNo;

	public StageRecord()
	{
		openStageKey	= 1;

		lastPlayStageKey	= openStageKey;
		
		// Field numbers group 25 stages, so stage 1 is in field 1 and stage 26 would be in field
		// 2.
		openFieldNo			= (openStageKey - 1) / 25 + 1;

		lastPlayFieldNo		= openFieldNo;
		
		dataDic			= new Dictionary<int, StageRecordData>();
	}

	public int openStageKey
	{
		get
		{
			return _openStageKey;
		}
		set
		{
			_openStageKey = value;
		}
	}

	public int openFieldNo
	{
		get
		{
			return _openFieldNo;
		}
		set
		{
			_openFieldNo = value;
		}
	}

	public int lastPlayStageKey
	{
		get
		{
			return _lastPlayStageKey;
		}
		set
		{
			_lastPlayStageKey = value;
		}
	}

	public int lastPlayFieldNo
	{
		get
		{
			return _lastPlayFieldNo;
		}
		set
		{
			_lastPlayFieldNo = value;
		}
	}

	public void Load()
	{
		LoadFromFile();
	}

	/// <summary>
	/// Only the open stage is reset here; the last played stage and the field numbers keep their
	/// values until the next Load.
	/// </summary>
	public void RemoveData()
	{
		dataDic.Clear();
		// Back to the constructor's start value: stage 1 is open.
		openStageKey	= 1;

		Save();
	}

	private void LoadFromFile()
	{
		string	json	= LoadJsonData();	
		if(json != null)
		{
			JsonData recordData	= JsonIO.getTextToJsonData(json);

			JsonData headerData	= JsonIO.getJsonData(recordData, "header"); 
			JsonData dataData	= JsonIO.getJsonData(recordData, "data");

			// The header is read before LoadOpenStageKey runs, so its openStageKey is kept only
			// when that method returns early.
			LoadHeaderData(headerData);
			LoadRecordData(dataData);

		}

		LoadOpenStageKey();
		// The last played stage is reset to the open stage on every load; open stage 31 gives
		// field (31 - 1) / 25 + 1 = 2 for both.
		lastPlayStageKey	= openStageKey;
		openFieldNo			= (openStageKey - 1) / 25 + 1;
		lastPlayFieldNo		= openFieldNo;
	}

	private string LoadJsonData()
	{
		string json = null;
		if(Util.ES2Exists("save_data", "stage_record"))
		{
			json	= Util.ES2Load<string>("save_data", "stage_record", json);
		}

		// When nothing is stored, Save writes the current in-memory state so later loads find a
		// record, and null is returned so the caller skips parsing.
		if(json == null)
		{
			Save ();
		}
		return json;
	}

	private void LoadHeaderData(JsonData _data)
	{
		if(_data == null)
			return;

		openStageKey = JsonIO.getIntValue(_data, "openStageKey", openStageKey);
	}

	private void LoadRecordData(JsonData _data)
	{
		if(_data == null)
			return;

		JsonData recordData = JsonIO.getJsonData(_data, "stage_record");

		if(recordData != null)
		{
			for(int i = 0; i < recordData.Count; ++i)
			{
				StageRecordData sData	= new StageRecordData();
				
				// Missing numbers load as 0 and missing flags as false; a repeated key keeps the
				// first entry.
				int key				= JsonIO.getIntValue(recordData[i], "key", 0);
				sData.totalFish		= JsonIO.getIntValue(recordData[i], "fishRecord", 0);
				sData.score			= JsonIO.getIntValue(recordData[i], "scoreRecord", 0);
				sData.retryCount	= JsonIO.getIntValue(recordData[i], "tryCount", 0);
				sData.isClear		= JsonIO.getBoolValue(recordData[i], "isClear", false);
				sData.isGotIce		= JsonIO.getBoolValue(recordData[i], "isGotIce", false);
				
				if(dataDic.ContainsKey(key) == false)
				{
					dataDic.Add(key, sData);
				}
			}
		}
	}

	private bool LoadOpenStageKey()
	{
		if(DataManager.instance == null
			|| DataManager.instance.userData  == null
			|| DataManager.instance.stageDataManager == null)
			return false;

		// A cleared stage count above the number of stages is clamped down, and SetValue saves the
		// clamped value.
		if(DataManager.instance.userData.cleared_stage_no.GetValue() > DataManager.instance.stageDataManager.GetStageCount())
		{
			DataManager.instance.userData.cleared_stage_no.SetValue(DataManager.instance.stageDataManager.GetStageCount());
		}


		//클리어 스테이지가 마지막 스테이지일 경우
		if(DataManager.instance.userData.cleared_stage_no.GetValue() < DataManager.instance.stageDataManager.lastStageNo)
		{
			// With 100 as the last stage, 10 cleared opens stage 11, while 100 cleared keeps stage
			// 100 open rather than pointing past the end.
			openStageKey	= DataManager.instance.userData.cleared_stage_no.GetValue() + 1;
		}
		else
		{
			openStageKey	= DataManager.instance.userData.cleared_stage_no.GetValue();
		}

		return true;
	}

	public void Save()
	{
		LitJson.JsonWriter writer = new LitJson.JsonWriter();
		writer.PrettyPrint = true;
		writer.WriteObjectStart(); //Start
		{
			writer.WritePropertyName("header");
			writer.WriteObjectStart();
			{
				writer.WritePropertyName("openStageKey");
				writer.Write(openStageKey);
			}
			writer.WriteObjectEnd();

			writer.WritePropertyName("data");
			writer.WriteObjectStart();
			{
				// DataToJson writes the stage_record property, so it needs the data object opened
				// just above.
				DataToJson(writer);
			}
			writer.WriteObjectEnd();

		}//End
		writer.WriteObjectEnd();

		Util.ES2Save<string>("save_data", "stage_record", writer.TextWriter.ToString());
		
		//	안벗어나는 경우 방지
		if(NetworkAPI.instance.serverTime != 0)
		{
			//	홈 화면이 안 켜진 상태에서 1분이 지나버리는 경우를 방지
	    	DataManager.instance.userData.last_save_time	= NetworkAPI.instance.serverTime;
	   	}

	}//Save

	public void DataToJson(LitJson.JsonWriter writer)
	{
		writer.WritePropertyName("stage_record");

		int[] keyCollector	= new int[dataDic.Keys.Count];
		// Keys are copied out so records can be read by index; array order follows the
		// dictionary's enumeration order.
		dataDic.Keys.CopyTo(keyCollector, 0);

		writer.WriteArrayStart();
		for(int i = 0; i < dataDic.Count; ++i)
		{
			StageRecordData data	= dataDic[keyCollector[i]];
			
			writer.WriteObjectStart();
			writer.WritePropertyName("key");
			writer.Write(keyCollector[i]);

			writer.WritePropertyName("fishRecord");
			writer.Write(data.totalFish);

			writer.WritePropertyName("scoreRecord");
			writer.Write(data.score);

			writer.WritePropertyName("tryCount");
			writer.Write(data.retryCount);

			writer.WritePropertyName("isClear");
			writer.Write(data.isClear);
			
			writer.WritePropertyName("isGotIce");
			writer.Write(data.isGotIce);

			writer.WriteObjectEnd();
		}

		writer.WriteArrayEnd();

	}//DataToJson

	public StageRecordData GetStageRecord(int stageKey)
	{
		StageRecordData value = null;

		if(dataDic.TryGetValue(stageKey, out value))
			return value;
		return null;
	}

	public StageRecordData[] GetStageRecordList(int fieldNo)
	{
		StageData[] stageDatas		= DataManager.instance.stageDataManager.GetDataList(fieldNo);
		// The array has one slot per stage in the field. Records found are packed at the front in
		// stage order, and the remaining slots stay null.
		StageRecordData[] records	= new StageRecordData[stageDatas.Length];
		StageRecordData record = null;

		for(int i = 0, j = 0; i < stageDatas.Length; ++i)
		{
			record	= GetStageRecord(stageDatas[i].stage_key);
			
			if(record != null)
			{
				records[j] = record;
				j++;
			}
		}

		return records;
	}

	public int GetTotalScore()
	{
		if(DataManager.instance == null
			|| DataManager.instance.stageDataManager == null)
			return 0;

		// Sums scores over the stages GetDataList returns for 0, skipping stages that have no
		// record.
		StageData[] stageDatas	= DataManager.instance.stageDataManager.GetDataList(0);
		int totalscore = 0;

		StageRecordData record = null;
		for(int i = 0; i < stageDatas.Length; ++i)
		{
			record	= GetStageRecord(stageDatas[i].stage_key);
			
			if(record != null)
			{
				totalscore += record.score;
			}
		}

		return totalscore;
	}

	public int GetStageScore(int find_no)
	{
		if(DataManager.instance == null
			|| DataManager.instance.stageDataManager == null)
			return 0;

		// A stage with no record and a stage with a recorded score of 0 both return 0.
		StageRecordData record = GetStageRecord(find_no);
		if(record == null)
		{
			return 0;
		}

		return record.score;
	}

	public int GetTotalStarForField(int fieldNo)
	{
		int starCnt = 0;

		return starCnt;
	}

	/// <summary>
	/// Inserts or replaces the record for the key and returns the same object; nothing is saved
	/// until Save runs.
	/// </summary>
	public StageRecordData SetStageRecord(int stageKey, StageRecordData data)
	{
		if(dataDic.ContainsKey(stageKey))
		{
			dataDic[stageKey]	= data;
		}
		else
		{
			dataDic.Add(stageKey, data);
		}

		return data;

	}//SetStageRecord

}

public class StageRecordData
{
	public int				totalFish;
	public int				score;

	public int				retryCount;
	public bool				isClear;
	public bool				isGotIce;
	
	public StageRecordData()
	{
		totalFish	= 0;
		score		= 0;
		retryCount	= 0;
		isClear		= false;
		isGotIce	= false;
	}


	public static int getIceNumber
	{
		get
		{
			return 1;
		}
	}
}

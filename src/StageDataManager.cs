/*
 * Loads the story-mode stage table from the bundled stage JSON and indexes the stage resource
 * folders by number. Stages are kept in file order, lastStageNo tracks the highest key and
 * lastFieldNo the number of 25-stage fields, and lookups scan the list linearly.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class StageDataManager
{
    /// <summary>
    /// Maps a stage number to its folder name under MapData/stage. It is filled during loading and
    /// never cleared, so repeated loads only add new numbers.
    /// </summary>
    public Dictionary<int, string> stage_file_list = new Dictionary<int, string>();

    public List<StageData> stageDataList;
    public int lastFieldNo;
    public int lastStageNo;


    /// <summary>
    /// Only creates the empty list; LoadStageData must be called to fill it.
    /// </summary>
    public StageDataManager()
	{
		stageDataList = new List<StageData>();
	}

	~StageDataManager()
	{
		stageDataList.Clear ();
		stageDataList = null;
	}

	public void LoadStageData ()
	{
		LoadStageDataFromJson();
	}

	private void LoadStageDataFromJson()
	{
		string path = "Data";
		string fileName = "stage";
		string content = Global.instance.LoadFileFromJson(path, fileName,".json");
		if (content == null) {
			EFDebug.LogError("File load error : " + fileName);
			return;
		}

        JsonData jsonData = JsonIO.getTextToJsonData (content);
        if (jsonData == null)
            return;

        string[] fileArray = Util.GetResourcesDirectories("MapData/stage");
        string fName = null;
        for (int i = 0; i < fileArray.Length; ++i)
        {
            fName = fileArray[i];
            if(fName.StartsWith("stage_"))
            {
                // The part after the first underscore is the number, so both stage_12 and
                // stage_12_b give 12. A part that is not a number is skipped, and the first folder
                // found for a number is kept.
                string[] tFileName = fName.Split('_');
                if(tFileName!= null && tFileName.Length > 1)
                {
                    int stageNo = 0;
                    if (int.TryParse(tFileName[1], out stageNo))
                    {
                        if (!stage_file_list.ContainsKey(stageNo))
                        {
                            stage_file_list.Add(stageNo, fName);
                        }
                    }
                }
            }

        }


        if (jsonData.Keys.Contains ("stage")) {
			JsonData stageJsonList = jsonData ["stage"];
			for (int i = 0; i < stageJsonList.Count; ++i) {
				JsonData data = stageJsonList [i];
                StageData stageData = new StageData (data, GameManager.GAME_MODE.STORY);
				AddStageData (stageData);
			}
		}
        // Set after the whole list is in, because the field count depends on the total.
        lastFieldNo = GetFieldCount();
    }

	public void AddStageData(StageData data)
	{
		stageDataList.Add(data);

		// Starts at 0, so only positive keys raise it.
		if( lastStageNo < data.stage_key )
		{
			lastStageNo = data.stage_key;
		}
	}

	public int GetStageCount()
	{
		if(stageDataList!=null)
		{
			return stageDataList.Count;
		}

		return 0;
	}

	/// <summary>
	/// Rounds the stage count up to whole fields of 25: 25 stages give 1 and 26 give 2. An empty
	/// list still gives 1, because -1 / 25 truncates to 0.
	/// </summary>
	public int GetFieldCount()
	{
		if(stageDataList!=null)
		{
			return (stageDataList.Count - 1) / 25 + 1;
		}

		return 0;
	}

	public StageData GetData(int _key)
	{
		for(int i = 0; i < stageDataList.Count; ++i)
		{
			if(stageDataList[i].stage_key == _key)
			{
				return stageDataList[i];
			}
		}

		return null;
	}

	public StageData GetData(int _field_no, int _stage_key)
	{
		for(int i = 0; i < stageDataList.Count; ++i)
		{
			if( stageDataList[i].field_no == _field_no && stageDataList[i].stage_key == _stage_key)
			{
				return stageDataList[i];
			}
		}

		return null;
	}

	/// <summary>
	/// A field number of 0 selects every stage. The result is a new array sorted by ascending stage
	/// key.
	/// </summary>
	public StageData[] GetDataList( int _field_no = 0 )
	{
		List<StageData> list = new List<StageData>();
		
		for(int i = 0; i < stageDataList.Count; ++i)
		{
			if(_field_no == 0 || stageDataList[i].field_no == _field_no)
			{
				list.Add (stageDataList[i]);
			}
		}
		
		list.Sort (sortByStageKey);
		
		return list.ToArray ();
	}
		
	private int sortByStageKey(StageData data1, StageData data2)
	{
		if(data1.stage_key > data2.stage_key)
			return 1;
		else if(data1.stage_key < data2.stage_key)
			return -1;
		return 0;
	}
}

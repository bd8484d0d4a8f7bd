/*
 * Builds a level from JSON. Each loader walks an enum's values, looks up the array stored under
 * each value's name, instantiates the prefab at that enum index and passes it the entry.
 * LoadFootHoldData also records the start and goal heights to set mapLength, and returns whether
 * the goal is a slide area. y_reposition, set by ClearFoothold when a relay keeps the old goal,
 * shifts every object loaded afterwards by the same amount, so clearing must come before loading
 * for the shift to apply.
 */
using UnityEngine;
using LitJson;

public class MapLoader : MonoBehaviour {

	public GameObject prefBigIceBerg;
	public GameObject[] prefFootholdList;
	public GameObject[] prefVillianList;
	public GameObject[] prefEventFlagList;
	public GameObject[] prefUnderOceanObject;



	#region privateValue
	private float mapStartY;
	private float mapEndY;
    public float mapLength;
    /// <summary>
    /// A vertical shift added to each loaded object while it is nonzero; it keeps its value between
    /// loads.
    /// </summary>
    private float y_reposition;
	#endregion

	#region Load Method
	/// <summary>
	/// Walks the children from last to first, so destroying one does not shift the indices still to
	/// visit. The goal foothold survives and becomes the new start: with a goal y of 500,
	/// relayGameDistance 480 and heroStartPosY 2, y_reposition is 20 and the goal moves to 22.
	/// </summary>
	public void ClearFoothold( Transform parent){
		if (parent == null) {
			return;
		}

		for (int i = parent.childCount-1; i >= 0; --i)
		{
			GameObject childObj = parent.GetChild(i).gameObject;
			if (childObj != null)
			{
				FootHold fh = childObj.GetComponent<FootHold>();
				if (fh != null && fh.isGoal)
				{
                    y_reposition = childObj.transform.localPosition.y - PlayManager.instance.relayGameDistance;
                    childObj.transform.localPosition = new Vector3(childObj.transform.localPosition.x, y_reposition + PlayManager.instance.heroStartPosY ,childObj.transform.localPosition.z);
                    SlideArea sa = fh.GetComponent<SlideArea>();
                    // A slide-area goal resets the shift to 0, so later objects load at their
                    // stored heights, and it clears the objects on its slope.
                    if( sa != null) {
                        y_reposition = 0f;
                        sa.SlidingAreaObjClear();
                    }

					fh.GoalUnSet();
					fh.isStart = true;
					fh.StartSetting();
				}else{
					DestroyImmediate(parent.GetChild(i).gameObject);
				}


			}

		}
	}

	public void ClearData(Transform parent){
		if (parent == null) {
			return;
		}
		
		// Walks backwards for the same index reason as ClearFoothold.
		for (int i = parent.childCount-1; i >= 0; --i)
		{
			DestroyImmediate( parent.GetChild(i).gameObject );
		}
	}

	public bool LoadFootHoldData(JsonData jsonData, Transform parent, bool isRelayGame, bool isEditor = false)
	{
		bool slideAreaExist = false;

		// The enum index doubles as the prefab index, and types beyond the prefab list are
		// skipped.
		for (int i = 0; i < (int)FootHold.TYPE.max; ++i)
		{
			string key = ((FootHold.TYPE)i).ToString();
			if (!jsonData.Keys.Contains(key))
				continue;

			for(int k = 0; k < jsonData[key].Count; ++k){
				JsonData data = jsonData[key][k];

				if (i >= prefFootholdList.Length)
				{
					continue;
				}
				// mapStartY comes from the entry's stored y, before any shift. In a relay game the
				// start itself is not created, because the kept goal takes its place.
				bool isStartData = JsonIO.getBoolValue(data, "isStart", false);
				if (isStartData)
				{
					mapStartY = JsonIO.getFloatValue(data, "y", 0.0f);
					if (isRelayGame)
					{
						continue;
					}
				}

				GameObject prefFh = prefFootholdList[i];
				FootHold tarFh = ((GameObject)Instantiate(prefFh)).GetComponent<FootHold>();
				tarFh.name = prefFh.name;
				if (parent != null)
				{
					tarFh.transform.SetParent(parent);
				}
				tarFh.SetData(data);


                if (y_reposition != 0f)
                {
                    tarFh.transform.localPosition = new Vector3(tarFh.transform.localPosition.x, tarFh.transform.localPosition.y + y_reposition, tarFh.transform.localPosition.z);
                }

				// Outside the editor, skeleton animations start disabled and are turned on by a
				// SKELETON_SWITCH trigger.
				if(!isEditor && tarFh.GetComponent<SkeletonSwitch>() != null){
					tarFh.GetComponent<SkeletonSwitch>().SwitchOff();
				}

				if (tarFh.isGoal)
				{


					if (tarFh.type == FootHold.TYPE.slideArea)
					{
						slideAreaExist = true;
						// mapEndY is a world height: the goal flag for a slide area, or the
						// foothold itself for an iceberg.
						mapEndY = tarFh.GetComponent<SlideArea>().goalFlagPosition.position.y;
						
					}
					else
					{
						//ice berg!
						tarFh.GetComponent<IceBerg>().isBonusMark = true;

						mapEndY = tarFh.transform.position.y;
					}
					
				}
			}
		}
        // If no entry is marked as start or goal, the value from an earlier load is used.
        mapLength = mapEndY - mapStartY;

        if (PlayManager.instanceEnabled)
        {
            PlayManager.instance.InitBonusCount();
        }
		return slideAreaExist;
	}

	public void LoadVillianData(JsonData jsonData, Transform parent, bool isEditor = false)
	{
		//villan
		for (int i = 0; i < (int)Villian.TYPE.count; ++i)
		{
			string key = ((Villian.TYPE)i).ToString();
			if (!jsonData.Keys.Contains(key))
				continue;
			
			for(int k = 0; k < jsonData[key].Count; ++k){
				JsonData data = jsonData[key][k];

				if (i >= prefVillianList.Length)
				{
					continue;
				}

				GameObject pref = prefVillianList[i];
				GameObject tar = (GameObject)Instantiate(pref);
				tar.name = pref.name;
				if (parent != null)
				{
					tar.transform.SetParent(parent);
				}
                
                tar.GetComponent<Villian>().SetData(data);

                if (y_reposition != 0f)
                {
                    tar.transform.localPosition = new Vector3(tar.transform.localPosition.x, tar.transform.localPosition.y + y_reposition, tar.transform.localPosition.z);
                }

				if(!isEditor && tar.GetComponent<SkeletonSwitch>() != null){
					tar.GetComponent<SkeletonSwitch>().SwitchOff();
				}
				
			}
		}
	}

	public void LoadEventFlagData(JsonData jsonData, Transform parent = null)
	{
		//eventflag
		int fishcount = 0; //fish issue - max 5 !
		// fishcount spans all three fish types together, so the sixth fish entry of any kind and
		// every one after it is skipped; the continue inside the switch moves on to the next
		// entry.
		for (int i = 0; i < (int)EventFlag.TYPE.max; ++i)
		{
			string key = ((EventFlag.TYPE)i).ToString();
			if (!jsonData.Keys.Contains(key))
				continue;

			
			for(int k = 0; k < jsonData[key].Count; ++k){
				JsonData data = jsonData[key][k];

				if (i >= prefEventFlagList.Length)
				{
					continue;
				}
				switch ((EventFlag.TYPE)i) {
				case EventFlag.TYPE.fish:
				case EventFlag.TYPE.fish_fly:
				case EventFlag.TYPE.fish_surface:
					fishcount++;
					if (fishcount > 5)
						continue;
					break;
				default:
					break;
				};
				GameObject pref = prefEventFlagList[i];
				GameObject tar = (GameObject)Instantiate(pref);
				tar.name = pref.name;
				if (parent != null)
				{
					tar.transform.SetParent(parent);
				}
				tar.GetComponent<EventFlag>().SetData(data);

                if (y_reposition != 0f)
                {
                    tar.transform.localPosition = new Vector3(tar.transform.localPosition.x, tar.transform.localPosition.y + y_reposition, tar.transform.localPosition.z);
                }
				
			}
		}

	}
	#endregion

	#region Create Method
	/// <summary>
	/// Runs only in GAME_MODE.MAX. Ten random objects are stacked upward: y starts at -10 and each
	/// object adds 10 to 15, so the first lands between 0 and 5 and the tenth between 90 and 140,
	/// with x between -3 and 3.
	/// </summary>
	public void CreateUnderOceanObject(Transform parent = null)
	{
		if (GameManager.instance.gameMode != GameManager.GAME_MODE.MAX) {
			return;
		}
		float y = -10.0f; //offset value from hero jump start pos
		
		for (int i = 0; i < 10; ++i)
		{
			int rand = Random.Range(0, prefUnderOceanObject.Length);
			GameObject tarObj = (GameObject)Instantiate(prefUnderOceanObject[rand]);
			
			y += Random.Range(10.0f, 15.0f); //10 - 15
			float x = Random.Range(-3.0f, 3.0f);
			
			// The world position is set before reparenting; SetParent keeps the world position by
			// default.
			tarObj.transform.position = new Vector3(x, y, 0.0f);
			if (parent != null)
			{
				tarObj.transform.SetParent(parent);
			}
		}
	}
	#endregion
}

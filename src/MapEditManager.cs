/*
 * Builds a map under three manager objects (footholds, villains, event flags), either from a JSON
 * file with header and data sections or from a CSV grid of five cells per row, and saves those
 * three groups back to JSON. Both loaders clear every manager first. The JSON path hands each
 * section to MapLoader, while the CSV path creates each object itself through the managers'
 * CreateObject and AddObjectToLast. Saving first folds renderer offsets into parent positions and
 * renumbers foothold ids, then writes objects grouped by type and moves any existing file into a
 * timestamped backup. ClearMap zeroes scrollSpeed, the header may set it, and saving writes it
 * only when it is nonzero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Usable only on properties; it has no members, so it acts purely as a tag on the manager
/// properties below.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Property)]
public class ExposePropertyAttribute : System.Attribute
{

}

public class MapEditManager : MonoBehaviour {
	/// <summary>
	/// Each manager reference is stored in a hidden serialized private field and reached through a
	/// tagged property; LoadMapFromFile and LoadMapFromCSVFile assign mapLoader through the
	/// property when it is missing.
	/// </summary>
	[HideInInspector, SerializeField] MapLoader     _mapLoader;
					[Space]
	[ExposeProperty]
	public	MapLoader mapLoader
	{
		get { return _mapLoader;}
		set { _mapLoader = value;}
	}

	[HideInInspector, SerializeField] FootHoldManager	_footHoldManager;
	[ExposeProperty]
	public	FootHoldManager footHoldManager
	{
		get { return _footHoldManager;}
		set { _footHoldManager = value;}
	}

	[HideInInspector, SerializeField] VillianManager	_villianManager;
	[ExposeProperty]
	public	VillianManager villianManager
	{
		get { return _villianManager;}
		set { _villianManager = value;}
	}
	[HideInInspector, SerializeField] EventFlagManager _eventFlagManager;
	[ExposeProperty]
	public	EventFlagManager eventFlagManager
	{
		get { return _eventFlagManager;}
		set { _eventFlagManager = value;}
	}

	[HideInInspector, SerializeField] SizeController   _mapSize;
	[ExposeProperty]
	public	SizeController	 mapSize
	{
		get { return _mapSize;}
		set { _mapSize = value;}
	}

	[HideInInspector] [Space] public string			curVersionText = "0.1.0";
	[HideInInspector] 		  public string			lastBuildDateText = "2017.02.15";

	[Space]
	public float			scrollSpeed;
	[Space]
	public string			fileName;

	// Unity lifecycle

	void Awake()
	{
	}


	/// <summary>
	/// Set only when a loaded header has a "version" key and never cleared between loads, so a
	/// later header without that key is judged by the version of the previous load.
	/// </summary>
	string		LoadingVersion = null;

	/// <summary>
	/// Reads and parses the whole file, then returns without touching the scene if parsing yields
	/// null. Otherwise it clears the map and loads the header and each known data section that is
	/// present; absent sections are simply skipped.
	/// </summary>
	public void LoadMapFromFile(string path)
	{
		string jsonData = FileIO.loadFileStream(path);
		LitJson.JsonData		iceBergJsonData = JsonIO.getTextToJsonData(jsonData);

		if (iceBergJsonData == null)	{
			return;
		}

		if (mapLoader == null)	{
			// Falls back to the child object named "MapLoader" when no loader was assigned.
			mapLoader = transform.Find("MapLoader").GetComponent <MapLoader>();
		}

		// Clearing happens only after parsing succeeds, so an unreadable file leaves the current
		// map in place. It also runs before the header, so scrollSpeed starts at 0 for every load.
		ClearMap();
		if (iceBergJsonData.Keys.Contains("header"))	{
			LoadHeaderData(iceBergJsonData["header"]);
		}
		if (iceBergJsonData.Keys.Contains("data"))	{
			var		dataJson = iceBergJsonData["data"];
			if (dataJson.Keys.Contains("foothold"))	{
				mapLoader.LoadFootHoldData( dataJson["foothold"], footHoldManager.transform, false, true);
			}
			if (dataJson.Keys.Contains("villian"))	{
				mapLoader.LoadVillianData( dataJson["villian"], villianManager.transform, true);
			}
			if (dataJson.Keys.Contains("eventflag"))	{
				mapLoader.LoadEventFlagData( dataJson["eventflag"], eventFlagManager.transform);
			}
		}
	}

	/// <summary>
	/// Coroutine that waits one frame, then calls SwitchOff on every direct child of the foothold
	/// and villain managers that has a SkeletonSwitch; children without one are skipped, and deeper
	/// descendants are not visited.
	/// </summary>
	IEnumerator AllSkeletonSwitchOff()
	{
		// footHoldManager 본 off
		yield return null;

		for (int i = 0; i < footHoldManager.transform.childCount; i++) {
			if (footHoldManager.transform.GetChild(i).GetComponent<SkeletonSwitch>() != null) {
				footHoldManager.transform.GetChild (i).GetComponent<SkeletonSwitch> ().SwitchOff ();
			}
		}

		// villianManager 본 off
		for (int i = 0; i < villianManager.transform.childCount; i++) {
			if (villianManager.transform.GetChild(i).GetComponent<SkeletonSwitch>() != null) {
				villianManager.transform.GetChild (i).GetComponent<SkeletonSwitch> ().SwitchOff ();
			}
		}
	}

	/// <summary>
	/// Turns each CRLF into a comma so the file becomes one flat list of cells, read as rows of
	/// five. Each cell may hold several tokens split by '/', and each token places one object at
	/// that cell's grid position.
	/// </summary>
	public void LoadMapFromCSVFile(string path)
	{
		if (mapLoader == null)	{
			mapLoader = transform.Find("MapLoader").GetComponent <MapLoader>();
		}

		string jsonData = FileIO.loadFileStream(path);	//여기에 CSV파일이 들어온다.

		if (jsonData == null)
		{
			return;
		}

		ClearMap();
		// For example, "st,,,,\r\ngl,,,," becomes ten cells. A trailing line break adds one empty
		// cell, which is why a count of 5n+1 is also accepted below.
		string	line = jsonData.Replace("\r\n", ",");
		string[] data = line.Split (',');

		// 1. 파라미터
		float topMargin = 2.5f;
		float lineMargin = 1.7f;
		float slidArea = 1.3f;
		float baseScale = 2.3f;		// 아래 scale 요, 작은 버전임
		float middleScale = baseScale * 0.75f;	// b면 2.3, m면 1.725
		float smallScale = baseScale * 4f / 9f;	// b면 2.3, s면 1.022

		// 2. 데이터 체크
		if (0 != data.Length % 5 && 1 != data.Length % 5) {
			// A bad cell count is only logged. Decoding still runs over data.Length / 5 full rows,
			// and any leftover cells are ignored.
			string fileName = path.Split ('/') [path.Split ('/').Length - 1];
			Debug.LogError (fileName + " 파일에 오류가 있음.");

			Debug.LogError ("파일 확인이 필요함.");
		}

		// 3. 라인 수 체크 + 초기좌표 x 계산
		int lineCount = data.Length / 5;
		// Maps column offsets -2..2 to x = -3.4, -1.7, 0, 1.7, 3.4; cell column j looks up j - 2.
		Dictionary <int, float> lineX = new Dictionary<int, float> ();
		for (int i = -2; i <= 2; i++) {
			lineX.Add (i, lineMargin * i);
		}

		// 4. 디코드
		GameObject pref = null;
		GameObject obj = null;

		// True between an "le" token and the next "ll". While set, x uses the narrower 1.3
		// spacing, "gl" is ignored, and "ho", "cr", "dg" and "zd" go into the current sliding
		// area.
		bool flag = false;
		GameObject parent = null;
		Transform slidingAreaManager = null;
		int slidingAreaStartLine = 0;
		int buildingIndex = 0;

		// Tokens are handled in file order, row by row, left to right, so state such as flag,
		// parent and buildingIndex carries from earlier cells to later ones.
		for (int i = 0; i < lineCount; i++) {
			for (int j = 0; j < 5; j++) {
				int index = i * 5 + j;

				// The first file row is placed highest. With 4 rows, row 0 gives y = 3 * 2.5 - 3 =
				// 4.5 and row 3 gives y = -3.
				float y = (lineCount - 1 - i) * topMargin - 3;	// 45도 단위에서 맨처음 x 계산의 편의를 위해 -1 해줌
				float x = lineX [j - 2];
				Vector3 position = new Vector3 (x, y, 0);;

				string[] dataS = data [index].Split ('/');
				for (int k = 0; k < dataS.Length; k++) {
					if (flag) {
						// Inside a sliding area, column 4 lands at x = 2 * 1.3 = 2.6 instead of
						// 3.4.
						x = (j - 2) * slidArea; // 2
						position = new Vector3 (x, y, 0);
					}

					string block = dataS [k];
					// Tokens matching no case, including empty cells, place nothing.
					switch (block) {
					case "gl":
						if (flag) {
							break;
						}
						pref = mapLoader.prefFootholdList [0];
						obj = footHoldManager.CreateObject (pref, position);
						footHoldManager.AddObjectToLast (obj);

						obj.transform.localScale = new Vector3 (baseScale, baseScale, 0);
						obj.GetComponent <IceBerg> ().isGoal = true;
						break;
					case "st":
						pref = mapLoader.prefFootholdList [0];
						obj = footHoldManager.CreateObject (pref, position);
						footHoldManager.AddObjectToLast (obj);

						obj.transform.localScale = new Vector3 (baseScale, baseScale, 0);
						obj.GetComponent <IceBerg> ().isStart = true;
						break;

					case "le":		// 슬라이딩 구간 시작, 다음 남은 세로줄 수를 세기 위하여, 다음에 ll이 나올때 까지 체크한다.
						{
							// 다음 남은 line 수 체크
							int endIndex = 0;
							// Scans forward from the current cell for the first cell whose whole
							// text is "ll"; a cell holding "ll" together with other tokens does
							// not match. If no cell matches, endIndex stays 0 and the area is
							// placed at the top row's y.
							for (int index2 = index; index2 < data.Length; index2++) {
								if (data [index2] == "ll") {
									endIndex = index2;
									break;
								}
							}

							// 슬라이딩 구간 생성
							float y2 = (lineCount - 1 - endIndex / 5) * topMargin - 3;
							position = new Vector3 (x, y2, 0);

							pref  = mapLoader.prefFootholdList [10];
							obj = footHoldManager.CreateObject (pref, position);
							footHoldManager.AddObjectToLast (obj);

							obj.transform.localScale = new Vector3 (1f, 1f, 0);
							obj.GetComponent <FootHold> ().isGoal = true;

							// These values stay set for the following tokens: parent is resized by
							// "ll", and slidingAreaManager receives the area's objects.
							flag = true;
							parent = obj;
							slidingAreaManager = obj.transform.Find ("SlidingAreaObject");
							slidingAreaStartLine = i;
						}
						break;
					case "ll":		// 슬라이딩 구간 끝, 슬라이딩 구간의 Scale 조절
						flag = false;

						// Height covers every row from "le" to "ll" inclusive. For example, rows 2
						// to 5 give 4 * 2.5 = 10. The size controller is centred at half that
						// height so it extends upward from the anchor.
						Transform sizeController = parent.transform.Find ("SizeController").transform;
						float height = (i - slidingAreaStartLine + 1) * topMargin;
						sizeController.localScale = new Vector3 (sizeController.localScale.x, height, sizeController.localScale.z);
						sizeController.localPosition = new Vector3 (sizeController.localPosition.x, height / 2f, sizeController.localPosition.z);
						parent.GetComponent <SlideArea> ().DeleteArea ();
						parent.GetComponent <SlideArea> ().ApplyArea ();

						break;

					case "ho":
						// Only meaningful inside a sliding area; outside one the token is dropped.
						// The prefab index follows the column: leftmost 1, rightmost 2, any middle
						// column 0.
						if (!flag) {
							break;
						}
						int type = 0;
						if (j == 0) {
							type = 1;
						} else if (j == 4) {
							type = 2;
						} else {
							type = 0;
						}

						pref = slidingAreaManager.GetComponent<SlidingAreaObjectManager> ().prefList [type];
						obj = slidingAreaManager.GetComponent<SlidingAreaObjectManager> ().CreateObject (pref, position);
						slidingAreaManager.GetComponent<SlidingAreaObjectManager> ().AddObjectToLast (obj);

						obj.transform.localScale = pref.transform.localScale;
						break;
						
					case "cr":
						if (!flag) {
							break;
						}

						pref = slidingAreaManager.GetComponent<SlidingAreaObjectManager> ().prefList [5];	// 5 통취명
						obj = slidingAreaManager.GetComponent<SlidingAreaObjectManager> ().CreateObject (pref, position);
						slidingAreaManager.GetComponent<SlidingAreaObjectManager> ().AddObjectToLast (obj);

						break;

					case "dg":
					case "zd":
						// Inside a sliding area the object is created there, and its run speed
						// depends on the column: 7.4, 5.2, 3, 4.1 and 6.3 for columns 0 to 4.
						// Outside a sliding area the token becomes a villain from
						// prefVillianList[6] instead.
						if (flag) {	// 범고래 & 가니샥
							int prefNum = 0;
							if (dataS [k] == "dg") {
								prefNum = 4;	// 4 - 범고래
							} else {
								prefNum = 3;	// 3 - 가니샥
							}
							pref = slidingAreaManager.GetComponent<SlidingAreaObjectManager> ().prefList [prefNum];
							obj = slidingAreaManager.GetComponent<SlidingAreaObjectManager> ().CreateObject (pref, position);
							slidingAreaManager.GetComponent<SlidingAreaObjectManager> ().AddObjectToLast (obj);

							// Because j is always 0..4 here, one of the cases below always
							// replaces this 5.
							float speed = 5;

							switch (j) {
							case 0:
								speed = 7.4f;
								break;
							case 1:
								speed = 5.2f;
								break;
							case 2:
								speed = 3;
								break;
							case 3:
								speed = 4.1f;
								break;
							case 4:
								speed = 6.3f;
								break;
							default:
								break;
							}

							obj.GetComponent <Seal> ().runSpeed = speed;
						} else {	// 물개 빌런
							pref = mapLoader.prefVillianList [6];
							obj = villianManager.CreateObject (pref, position);
							villianManager.AddObjectToLast (obj);
						}

						// Both branches end with the prefab's own scale, which discards nothing
						// CreateObject had not already set.
						obj.transform.localScale = pref.transform.localScale;
						break;

					case "bb":
					case "mm":
					case "ss":
					{
						// The case labels admit only b, m and s as the first letter, so one branch
						// below always sets the scale: 2.3, 1.725 or about 1.022.
						float scl = middleScale;
						if ("b" [0] == dataS [k] [0]) {
							scl = baseScale;
						} else if ("m" [0] == dataS [k] [0]) {
							scl = middleScale;
						} else if ("s" [0] == dataS [k] [0]) {
							scl = smallScale;
						}

						pref = mapLoader.prefFootholdList [0];
						obj = footHoldManager.CreateObject (pref, position);
						footHoldManager.AddObjectToLast (obj);

						obj.transform.localScale = new Vector3 (scl, scl, 0);
						break;
					}
					case "bc":
					case "mc":
					case "sc":
					{
						float scl = middleScale;
						if ("b" [0] == dataS [k] [0]) {
							scl = baseScale;
						} else if ("m" [0] == dataS [k] [0]) {
							scl = middleScale;
						} else if ("s" [0] == dataS [k] [0]) {
							scl = smallScale;
						}

						// Same size rule as above, with prefab index 7; the "be" group below uses
						// index 8.
						pref = mapLoader.prefFootholdList [7];
						obj = footHoldManager.CreateObject (pref, position);
						footHoldManager.AddObjectToLast (obj);

						obj.transform.localScale = new Vector3 (scl, scl, 0);

						break;
					}
					case "be":
					case "me":
					case "se":
					{
						float scl = middleScale;
						if ("b" [0] == dataS [k] [0]) {
							scl = baseScale;
						} else if ("m" [0] == dataS [k] [0]) {
							scl = middleScale;
						} else if ("s" [0] == dataS [k] [0]) {
							scl = smallScale;
						}

						pref = mapLoader.prefFootholdList [8];
						obj = footHoldManager.CreateObject (pref, position);
						footHoldManager.AddObjectToLast (obj);

						obj.transform.localScale = new Vector3 (scl, scl, 0);
						break;
					}
					case "si":
						pref = mapLoader.prefFootholdList [9];
						obj = footHoldManager.CreateObject (pref, position);
						footHoldManager.AddObjectToLast (obj);

						obj.transform.localScale = new Vector3 (baseScale, baseScale, 0);
						break;

					case "bv":
					case "mv":
					case "sv":
					{
						float scl = middleScale;
						if ("b" [0] == dataS [k] [0]) {
							scl = baseScale;
						} else if ("m" [0] == dataS [k] [0]) {
							scl = middleScale;
						} else if ("s" [0] == dataS [k] [0]) {
							scl = smallScale;
						}

						// Computes a horizontal move toward the opposite outer column. sx2 = 3.4
						// flips to -3.4 when x > 0, and finalX is the offset from x to that
						// target; time is |finalX / 1.7|. For x = -3.4: finalX = 6.8, time 4. For
						// x = 1.7: finalX = -5.1, time 3. For x = 0: finalX = 3.4, time 2.
						float sx2 = (lineMargin * 2);

						if (x > 0) {
							sx2 = -sx2;
						}

						float finalX = sx2 - position.x;

						float time = finalX / lineMargin;
						if (time == 0) {
							time = 2f;
						} else if (time < 0) {
							time *= -1;
						}

						pref = mapLoader.prefFootholdList [1];
						obj = footHoldManager.CreateObject (pref, position);
						footHoldManager.AddObjectToLast (obj);

						obj.transform.localScale = new Vector3 (scl, scl, 0);
						// The marker is a child of the scaled object, so dividing by scl cancels
						// the object's own scale and keeps the marker finalX away before any outer
						// scaling.
						obj.transform.Find ("MarkerDest").transform.localPosition = new Vector3 (finalX / scl, 0, 0);
						obj.GetComponent <IceBergMove> ().movedTime = time;
						break;
					}
					case "bu":
					case "mu":
					case "su":
					case "bd":
					case "md":
					case "sd":
					{
						float scl = middleScale;
						if ("b" [0] == dataS [k] [0]) {
							scl = baseScale;
						} else if ("m" [0] == dataS [k] [0]) {
							scl = middleScale;
						} else if ("s" [0] == dataS [k] [0]) {
							scl = smallScale;
						}

						// The second letter picks the duration, 3 for 'u' and 5 for 'd'. The
						// marker is always 4 up in local space and is not divided by scale, unlike
						// the horizontal case.
						float time = 3f;
						if ("u" [0] == dataS [k] [1]) {
							time = 3f;
						} else if ("d" [0] == dataS [k] [1]) {
							time = 5f;
						}

						float moveHeight = 4f;

						pref = mapLoader.prefFootholdList [2];	// 위아래로 섬을 2로 변경
						obj = footHoldManager.CreateObject (pref, position);
						footHoldManager.AddObjectToLast (obj);

						obj.transform.localScale = new Vector3 (scl, scl, 0);
						obj.transform.Find ("MarkerDest").transform.localPosition = new Vector3 (0, moveHeight, 0);
						obj.GetComponent <IceBergMove> ().movedTime = time;
						break;
					}

					// 빌런
					case "fb":
						pref = mapLoader.prefEventFlagList [0];
						obj = eventFlagManager.CreateObject (pref, position);
						eventFlagManager.AddObjectToLast (obj);

						obj.transform.localScale = new Vector3 (1, 1, 0);
						break;
					case "fa":
						pref = mapLoader.prefEventFlagList [1];
						obj = eventFlagManager.CreateObject (pref, position);
						eventFlagManager.AddObjectToLast (obj);

						obj.transform.localScale = new Vector3 (1, 1, 0);
						break;
					case "tu":
						pref = mapLoader.prefVillianList [5];
						obj = villianManager.CreateObject (pref, position);
						villianManager.AddObjectToLast (obj);

						obj.transform.localScale = new Vector3 (2, 2, 0);
						break;
					case "sh":
						pref = mapLoader.prefVillianList [2];
						obj = villianManager.CreateObject (pref, position);
						villianManager.AddObjectToLast (obj);

						obj.transform.localScale = new Vector3 (1, 1, 0);
						break;
					case "wh":
						pref = mapLoader.prefVillianList [4];
						obj = villianManager.CreateObject (pref, position);
						villianManager.AddObjectToLast (obj);

						obj.transform.localScale = new Vector3 (1, 1, 0);
						break;
					case "ot":
						pref = mapLoader.prefVillianList [7];
						obj = villianManager.CreateObject (pref, position);
						villianManager.AddObjectToLast (obj);

						obj.transform.localScale = new Vector3 (1, 1, 0);
						break;
					case "sf":
						// buildingIndex counts every "sf" across the whole file, so the 1st, 3rd,
						// 5th and so on get isUp, while the others keep the prefab's value.
						buildingIndex += 1;

						pref = mapLoader.prefVillianList [3];
						obj = villianManager.CreateObject (pref, position);
						villianManager.AddObjectToLast (obj);

						obj.transform.localScale = new Vector3 (1, 1, 0);

						//	2인 불가사리
						if (buildingIndex % 2 == 1) {
							obj.GetComponent <StarFish> ().isUp = true;
						}
						break;
					case "sw":
						// A centre-column token is shifted to 1.7 before creation. Local x is then
						// multiplied by 1.7, so a local x of 1.7 becomes about 2.89.
						if (0 == position.x) {
							position.x = lineX [1];
						}
						pref = mapLoader.prefVillianList [1];
						obj = villianManager.CreateObject (pref, position);
						villianManager.AddObjectToLast (obj);

						obj.transform.localPosition = new Vector3 (obj.transform.localPosition.x * 1.7f, obj.transform.localPosition.y, obj.transform.localPosition.z);
						obj.transform.localScale = new Vector3 (1, 1, 0);
						break;
					case "bf":
						pref = mapLoader.prefVillianList [0];
						obj = villianManager.CreateObject (pref, position);
						villianManager.AddObjectToLast (obj);

						obj.transform.localScale = new Vector3 (1, 1, 0);
						break;
					}
				}
			}
		}
	}


	/// <summary>
	/// Asks each of the three managers to clear its objects and zeroes scrollSpeed, so a file that
	/// carries no scroll speed loads as 0.
	/// </summary>
	public void ClearMap()
	{
		footHoldManager.ClearMap();
		villianManager	.ClearMap();
		eventFlagManager.ClearMap();
	
		scrollSpeed = 0;
	}


	public void LoadHeaderData(LitJson.JsonData jsonData)
	{
		// Each key is read only if present. "length" becomes mapSize's y scale, with the current
		// scale as the fallback.
		if (jsonData.Keys.Contains("version"))	{
			LoadingVersion = JsonIO.getStringValue(jsonData, "version", curVersionText);
		}
		if (jsonData.Keys.Contains("length"))	{
			float LoadingMapLength = JsonIO.getFloatValue(jsonData,    "length", mapSize.transform.localScale.y);
			mapSize.transform.localScale = new Vector3(mapSize.transform.localScale.x, LoadingMapLength, mapSize.transform.localScale.z);
		}


		// Versions are compared as strings, not as numbers. Without a loaded version, or with one
		// ordering below "0.1.0", scrollSpeed is forced to 0.
		if (LoadingVersion != null && LoadingVersion.CompareTo("0.1.0") >= 0)	{
			scrollSpeed = JsonIO.getFloatValue(jsonData, "scrollSpeed", scrollSpeed);
		} else	{
			scrollSpeed = 0;
		}
	}


	/// <summary>
	/// Steps must stay in this order. Synchronization moves parents onto their meshes and
	/// ObjIdReAssign renumbers footholds by child order, both before any object writes itself, and
	/// the old file is moved away just before the new text is saved.
	/// </summary>
	public void SaveMapToFile(string path)
	{
		// 수정된 내용 - Layer FootHold -> Local Position(0, 0, 0)롤 옮겨야함.
		LitJson.JsonWriter writer = new LitJson.JsonWriter();
		writer.PrettyPrint = true;

		writer.WriteObjectStart();

		{	// header
			writer.WritePropertyName("header");
			writer.WriteObjectStart();

			writer.WritePropertyName("version");
			writer.Write(curVersionText);

			writer.WritePropertyName("length");
			// Rounds to two decimals by formatting as text and parsing back, e.g. 12.3456 is
			// written as 12.35.
			writer.Write(double.Parse(mapSize.transform.localScale.y.ToString("0.00")));

			// An omitted key reads back as 0, because ClearMap zeroes scrollSpeed before the
			// header is loaded and the header uses the current value as its fallback.
			if (scrollSpeed != 0)	{	// only can use version bigger than 0.1.0
				writer.WritePropertyName("scrollSpeed");
				writer.Write(double.Parse(scrollSpeed.ToString("0.00")));
			}

			writer.WriteObjectEnd();
		}

		{
			writer.WritePropertyName("data");
			writer.WriteObjectStart();

			{	// foothold
				writer.WritePropertyName("foothold");
				writer.WriteObjectStart();

				int	FootHold	= 0;
				int	Villian		= 0;
				int	EventFlag	= 0;

				Synchronization(ref FootHold ,ref Villian ,ref EventFlag);

				footHoldManager.ObjIdReAssign();

				// Writes one array per type id 0..10, named by the enum and empty when no child
				// has that type. Each child is checked once per type, and a child whose type lies
				// outside that range is not written.
				for (int type = 0; type < 11; type++)	{
					string name = ((global::FootHold.TYPE) type).ToString();
					writer.WritePropertyName(name);
					writer.WriteArrayStart();

					for (int i = 0; i < footHoldManager.transform.childCount; i++)	{
						var node = footHoldManager.transform.GetChild(i);
						var comp = node.GetComponent<global::FootHold>();
						if ((int)comp.type == type)	{
							writer.WriteObjectStart();
								comp.ToJsonData(writer);
							writer.WriteObjectEnd();
						}
					}
					writer.WriteArrayEnd();
				}
				writer.WriteObjectEnd();
			}

			{	// villian
				writer.WritePropertyName("villian");
				writer.WriteObjectStart();
				// Same layout for villains, with type ids 0..7.
				for (int type = 0; type < 8; type++)	{
					string name = ((Villian.TYPE) type).ToString();
					writer.WritePropertyName(name);
					writer.WriteArrayStart();

					for (int i = 0; i < villianManager.transform.childCount; i++)	{
						var node = villianManager.transform.GetChild(i);
						var villian = node.GetComponent<Villian>();
						if ((int) villian.type == type)	{
							writer.WriteObjectStart();
								villian.ToJsonData(writer);
							writer.WriteObjectEnd();
						}
					}
					writer.WriteArrayEnd();
				}
				writer.WriteObjectEnd();
			}

			{	// eventflag
				writer.WritePropertyName("eventflag");
				writer.WriteObjectStart();

				// Same layout for event flags, with type ids 0..2.
				for (int type = 0; type < 3; type++)	{
					string name	= ((EventFlag.TYPE) type).ToString();
					writer.WritePropertyName(name);
					writer.WriteArrayStart();

					for (int i = 0; i < eventFlagManager.transform.childCount; i++)	{
						var node		= eventFlagManager.transform.GetChild(i);
						var eventFlag	= node.GetComponent<EventFlag>();
						if ((int) eventFlag.type == type)	{
							writer.WriteObjectStart();
								eventFlag.ToJsonData(writer);
							writer.WriteObjectEnd();
						}
					}
					writer.WriteArrayEnd();
				}
				writer.WriteObjectEnd();
			}

			writer.WriteObjectEnd();		// data
		}
		writer.WriteObjectEnd();

		if (System.IO.File.Exists(path))	{
			string exportPath = path;
			// For "maps/a.json" the old file moves to
			// "maps/BackupStage/<yyyyMMdd_HHmmssfff>_a.json", with the time taken to the
			// millisecond. The folder is created first if needed. Only '/' counts as a separator;
			// a path without one yields a "BackupStage" folder relative to the working directory.
			int lastSlashIndex = exportPath.LastIndexOf('/');
			string backupStageFileName = exportPath.Substring(lastSlashIndex + 1);
			string FolderDestPath = (exportPath.Substring(0, lastSlashIndex+1)) + "BackupStage";
			string BackupDatetime = System.DateTime.Now.ToLocalTime().ToString("yyyyMMdd_HHmmssfff");
			string BackupFileName2 = BackupDatetime + "_" + backupStageFileName;

			if (!System.IO.Directory.Exists(FolderDestPath))
			{
				System.IO.Directory.CreateDirectory(FolderDestPath);
			}
			System.IO.File.Move(path, FolderDestPath + "/" + BackupFileName2);
		}

		// The original was moved away above, so this always writes a new file at path.
		FileIO.SaveFileStream(writer.TextWriter.ToString(), path);
	}

	// annotation : 알맹이들을 찾아보자!
	public void Synchronization(ref int FootHold, ref int Villian, ref int EventFlag) {
		// Any MeshRenderer under a manager whose local x or y is nonzero has its parent moved to
		// the renderer's world position and its own local position zeroed, so the mesh stays put
		// while the parent takes the offset. The counts report how many were moved; a pure z
		// offset is left alone.
		FootHold	= 0;
		Villian		= 0;
		EventFlag	= 0;

		MeshRenderer[]	sobj = footHoldManager.transform.GetComponentsInChildren <MeshRenderer>();	// 알맹이를 찾아보자!

		foreach(var r in sobj)	{
			Transform	t = r.transform;
			// Skipped so the sliding area's size controller keeps its offset, which holds the
			// area's height centre.
			if(t.name == "SizeController")	continue;
			if(t.localPosition.x != 0)	{
				t.parent.position	= t.position;
				t.localPosition		= new Vector3(0, 0, 0);
				
				FootHold++;
			} else {
				if(t.localPosition.y != 0)	{
					t.parent.position	= t.position;
					t.localPosition		= new Vector3(0, 0, 0);
					FootHold++;
				}
			}
		}

		// Villains and event flags follow the same rule, without the size-controller exception.
		sobj = villianManager.transform.GetComponentsInChildren <MeshRenderer>();
		foreach(var r in sobj)	{
			Transform	t = r.transform;
			if(t.localPosition.x != 0)	{
				t.parent.position	= t.position;
				t.localPosition		= new Vector3(0, 0, 0);
				
				Villian++;
			} else {
				if(t.localPosition.y != 0)	{
					t.parent.position	= t.position;
					t.localPosition		= new Vector3(0, 0, 0);
					Villian++;
				}
			}
		}

		sobj = eventFlagManager.transform.GetComponentsInChildren <MeshRenderer>();
		foreach(var r in sobj)	{
			Transform	t = r.transform;
			if(t.localPosition.x != 0)	{
				t.parent.position	= t.position;
				t.localPosition		= new Vector3(0, 0, 0);
				
				EventFlag++;
			} else {
				if(t.localPosition.y != 0)	{
					t.parent.position	= t.position;
					t.localPosition		= new Vector3(0, 0, 0);
					EventFlag++;
				}
			}
		}
	}
}

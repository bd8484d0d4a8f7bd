/*
 * Keeps the objects placed inside one sliding area as its children. SetData builds them from a
 * JSON array, and ToJsonData writes every child back as one array. CreateObject, AddObjectToLast
 * and RemoveLastObject add objects and undo them in insertion order, and OnDrawGizmos draws an
 * editing grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlidingAreaObjectManager : TORVITRO.AllObjectManagerBase
{
	public GameObject		SlidingArea;
	public GameObject[]		prefList;
	public Sprite[]			thumbImageList;
	[HideInInspector]
	public GameObject		selectedObject;
	List <GameObject>		lastObject = new List<GameObject>();

	// VillianManager와 공유한다.
	public void SetData(LitJson.JsonData jsonData)
	{
		// Entries whose type is 6 or more, lies beyond prefList, or has a null prefab are skipped.
		// Objects made here are not added to lastObject, so RemoveLastObject cannot undo them.
		for (int i = 0; i < jsonData.Count; i++) {
			var data = jsonData [i];
			int type = JsonIO.getIntValue (data, "type", 0);
			if(type >= 6)	{
				continue;
			}
			if(type >= prefList.Length)	{
				continue;
			}
			if (prefList [type] == null) {
				continue;
			}

			var obj = GameObject.Instantiate (prefList [type]) as GameObject;
			obj.name = prefList [type].name;
			obj.transform.SetParent (transform);
			obj.GetComponent <SlidingAreaObject> ().SetData (data);
			if (null != obj.GetComponent <SkeletonSwitch> ()) {
				obj.GetComponent <SkeletonSwitch> ().SwitchOff ();
			}
		}
	}

	public void ToJsonData(LitJson.JsonWriter writer)	{

		writer.WritePropertyName("SlidingAreaObject");
		writer.WriteArrayStart();

		for (int i = 0; i < transform.childCount; i++)
		{
			var node = transform.GetChild(i);
			writer.WriteObjectStart();
				// Each child must carry a SlidingAreaObject component.
				node.GetComponent <SlidingAreaObject> ().ToJsonData(writer);	// 배열
			writer.WriteObjectEnd();
		}

		writer.WriteArrayEnd();
	}

	public void DeleteArea() {
		// Walks from the last child down, so indices stay valid while children are destroyed
		// immediately.
		int i = transform.childCount;
		while (i-- > 0) {
			Transform Node = transform.GetChild (i);
			DestroyImmediate (Node.gameObject);
		}
	}

	/// <summary>
	/// Unlike the foothold version, this assigns no object id.
	/// </summary>
	public GameObject CreateObject(GameObject prefObj, Vector3 position)
	{
		GameObject	obj = Instantiate(prefObj) as GameObject;
		obj.name = prefObj.name;
		obj.transform.SetParent(transform);

		obj.transform.localScale = prefObj.transform.localScale;

		position.z = 0;
		obj.transform.position = position;
		
		return obj;
	}

	public void AddObjectToLast(GameObject obj)
	{
		lastObject.Add(obj);
	}

	// 최대 오브젝트 갯수는 정해졌으므로,
	// 전체 오브젝트를 돌려서 오브젝트 리스트를 읽어오면 비용이 많이든다.
	// 저장할때만 read, 나머지는 신경바이이다.
	public void RemoveLastObject()
	{
		if (lastObject.Count !=0)
		{
			GameObject lastAddObj = lastObject[lastObject.Count - 1];
			
			lastObject.RemoveAt(lastObject.Count - 1);

			DestroyImmediate(lastAddObj);
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.color = gizmoColor;

		float leftX = -5;
		float rightX = 5;
		float topY = -10;
		// Vertical lines span x -5..5 and horizontal lines y -10..GridHeight, both spaced by
		// gridSize.
		float bottomY = GridHeight;

		if (DrawGrid)
		{
			// 세로 격자 그리기	
			for (float y = leftX; y <= rightX; y += gridSize)	// x축 단위띄움, 세로 선을 그림
			{
				Gizmos.DrawLine(new Vector3(y, topY, 0), new Vector3(y, bottomY, 0));
			}


			// 가로 격자 그리기
			for (float x = topY; x <= bottomY; x += gridSize)	// y축 단위띄움. 가로 선을 그림.
			{
				Gizmos.DrawLine(new Vector3(leftX, x, 0), new Vector3(rightX, x, 0));	//NOTE : Scene 상의 Draw 그림을 볼 수 있음.
			}
		}
	}
}

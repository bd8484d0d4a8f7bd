using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Parent of all placed footholds. objId is static, so ids keep counting across maps until
/// ObjIdReAssign resets them.
/// </summary>
public class FootHoldManager : MonoBehaviour {
	static	public int objId = 0;	// 각 오브젝트에 Serialize(유니크)한 ID 달기 => 저장할때 ID순서대로 저장

	public MapEditManager mapManager;
	public Sprite[] thumbImageList;

	[HideInInspector] public FootHold.TYPE selectedObjTypeNo;

	[HideInInspector]
	public GameObject selectedObject;

	// Last 개념은 이동, Scale 등 오브젝트 Z축이 0이 아니기때문에 삭제하기가 어렵다. (Undo 버튼 레벨로 업그레이드해야함.)
	[HideInInspector, SerializeField]
	List <GameObject> lastObject = new List<GameObject>();

	public GameObject	CreateObject(GameObject prefObj, Vector3 position)
	{
		GameObject	obj = Instantiate(prefObj) as GameObject;
		obj.name = prefObj.name;
		obj.transform.SetParent(transform);
		FootHold.TYPE	type = obj.GetComponent<FootHold>().type = prefObj.GetComponent<FootHold>().type;

		obj.transform.localScale = prefObj.transform.localScale;

		position.z = 0;
		obj.transform.position = position;
		// Ids only grow here. Deleting objects leaves gaps until ObjIdReAssign numbers the
		// children again in order.
		obj.GetComponent<FootHold>().objId = objId++;
		return obj;
	}

	public void AddObjectToLast(GameObject obj)
	{
		lastObject.Add(obj);
		// The same object is also pushed to the shared list, so the two undo stacks stay in step.
		TORVITRO.AllObjectManager.AddObjectToLast(obj);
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
			// The same object leaves the shared list, wherever it stands there.
			TORVITRO.AllObjectManager.lastObject.Remove(lastAddObj);

			DestroyImmediate(lastAddObj);
		}
	}

	public void ClearMap()
	{
		int i = transform.childCount;
		// Walks backwards, because DestroyImmediate removes the child at once and would shift the
		// indices still to come.
		while (i-- > 0)
		{
			var obj = transform.GetChild(i).gameObject;
			DestroyImmediate(obj.gameObject);
		}
		lastObject.Clear();
	}

	/// <summary>
	/// Numbers the children 0..n-1 in hierarchy order and leaves the static counter at n, so the
	/// next new object continues from there.
	/// </summary>
	public void ObjIdReAssign()
	{
		objId = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			var foothold = transform.GetChild(i).GetComponent<FootHold>();
			foothold.objId = objId++;
		}
	}
}

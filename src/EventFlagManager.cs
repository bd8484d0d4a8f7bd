/*
 * Places event-flag objects as children of this object and lets the editor undo or clear them.
 * Each flag made by CreateObject should then be passed to AddObjectToLast, which records it both
 * in this manager's undo list and in the static shared list of AllObjectManager. RemoveLastObject
 * takes the newest flag out of both lists and destroys it. ClearMap destroys every child and
 * empties only the local list.
 */
using System.Collections.Generic;
using UnityEngine;

using TORVITRO;

public class EventFlagManager : MonoBehaviour {


	public MapEditManager mapManager;

	public Sprite[] thumbImageList;
	[HideInInspector]
	public EventFlag.TYPE selectedObjTypeNo;

	[HideInInspector]
	public GameObject selectedObject;

	/// <summary>
	/// Undo stack for flags placed through this manager. The newest entry is last.
	/// </summary>
	private List<GameObject> lastObject = new List<GameObject>();


	public GameObject CreateObject(GameObject prefObj, Vector3 position)
	{
		GameObject newObj = (GameObject)Instantiate(prefObj);
		newObj.name = prefObj.name;
		newObj.transform.SetParent(this.transform);
		newObj.transform.localScale = prefObj.transform.localScale;
		// Flags always sit at z 0, whatever depth the caller passes in.
		position.z = 0f;
		newObj.transform.position = position;

		return newObj;
	}

	public void AddObjectToLast(GameObject obj)
	{
		lastObject.Add(obj);
		AllObjectManager.AddObjectToLast(obj);
	}

	public void RemoveLastObject()
	{

		if (lastObject.Count > 0)
		{
			GameObject go = lastObject[lastObject.Count - 1];
			lastObject.RemoveAt(lastObject.Count - 1);
			// The same flag leaves the shared list, wherever it stands there.
			AllObjectManager.lastObject.Remove(go);
			DestroyImmediate(go);
		}
	}

	public void ClearMap()
	{
		// Walks backwards because DestroyImmediate removes the child at once, which would shift
		// the indices of a forward loop.
		for (int i = this.transform.childCount - 1; i >= 0; i--)
		{
			GameObject obj = this.transform.GetChild(i).gameObject;
			DestroyImmediate(obj.gameObject);
		}

		lastObject.Clear();
	}
}

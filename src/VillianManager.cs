using UnityEngine;

using TORVITRO;

/// <summary>
/// The map editor's parent for sea creatures: places them under itself and records them in the
/// shared undo list, which removes them again.
/// </summary>
public class VillianManager : MonoBehaviour {

	public GameObject CreateObject(GameObject prefObj, Vector3 position)
	{
		GameObject newObj = (GameObject)Instantiate(prefObj);
		newObj.name = prefObj.name;
		newObj.transform.SetParent(this.transform);
		newObj.transform.localScale = prefObj.transform.localScale;
		position.z = 0f;
		newObj.transform.position = position;

		return newObj;
	}

	public void AddObjectToLast(GameObject obj)
	{
		AllObjectManager.AddObjectToLast(obj);
	}

	public void ClearMap()
	{
		for (int i = this.transform.childCount - 1; i >= 0; i--)
		{
			DestroyImmediate(this.transform.GetChild(i).gameObject);
		}
	}
}

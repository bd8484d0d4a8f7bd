/*
 * Places footholds and villains in the map editor. CreateObject sends each prefab, by group, to a
 * creator that instantiates it under a sibling named "FootHold" or "Villian" at z 0. Footholds
 * also get the next value of a static id counter. The static lastObject list is the undo record
 * shared with EventFlagManager. ClearMap empties the three sibling managers and that list. The
 * base class holds grid settings, which OnDrawGizmos draws in the editor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TORVITRO
{
    public class AllObjectManager : AllObjectManagerBase {
    

	[HideInInspector] [SerializeField]
	 public static List<GameObject> lastObject = new List<GameObject>();


	public MapEditManager mapManager;

	public Sprite[] thumbImageList_FootHold;
	public Sprite[] thumbImageList_Villian;
	[HideInInspector]
	public FootHold.TYPE selectedObjTypeNo_FootHold;
	public Villian.TYPE selectedObjTypeNo_Villian;

	[HideInInspector]
	public GameObject selectedObject;

	public FootHoldManager footHoldManager;
	public VillianManager villianManager;
	public EventFlagManager eventFlagManager;

	public float ControlSpace = 0.5f;
	/// <summary>
	/// Static counter that gives each new foothold the next id. Nothing shown resets it.
	/// </summary>
	public static int objId = 0;



		/// <summary>
		/// Any group other than the two handled ones returns null.
		/// </summary>
		public GameObject CreateObject(GameObject prefObj, OBJGROUP eGroup, Vector3 position)
		{
			GameObject returnGO = null;

			if (eGroup == OBJGROUP.E_OBJGROUP_FOOTHOLD)
			{
				returnGO = CreateObject_FootHold(prefObj, position);
			}

			else if (eGroup == OBJGROUP.E_OBJGROUP_VILLIAN)
			{
				returnGO = CreateObject_Villian(prefObj, position);
			}

			return returnGO;
		}

	public GameObject CreateObject_FootHold(GameObject prefObj, Vector3 position)
	{
		GameObject newObj = (GameObject)Instantiate(prefObj);
		newObj.name = prefObj.name;
		// The parent is found by name under this object's parent. If Find returns null,
		// SetParent(null) leaves the object at the scene root.
		newObj.transform.SetParent(this.transform.parent.Find("FootHold"));
		// Copies the prefab's foothold type onto the new instance's component.
		FootHold.TYPE type = newObj.GetComponent<FootHold>().type = prefObj.GetComponent<FootHold>().type;
		newObj.transform.localScale = prefObj.transform.localScale;
		position.z = 0f;
		newObj.transform.position = position;
		newObj.GetComponent<FootHold>().objId = objId++;


		return newObj;
	}

	public GameObject CreateObject_Villian(GameObject prefObj, Vector3 position)
	{
		GameObject newObj = (GameObject)Instantiate(prefObj);
		newObj.name = prefObj.name;
		newObj.transform.SetParent(this.transform.parent.Find("Villian"));
		newObj.transform.localScale = prefObj.transform.localScale;
		position.z = 0f;
		newObj.transform.position = position;

		return newObj;
	}

	public static void AddObjectToLast(GameObject obj)
	{
		lastObject.Add(obj);
	}

	/// <summary>
	/// Pops the newest object from the shared list and destroys it at once. An empty list is
	/// ignored.
	/// </summary>
	public static void RemoveLastObject()
	{
		if (lastObject.Count > 0)
		{
			GameObject go = lastObject[lastObject.Count - 1];
			lastObject.RemoveAt(lastObject.Count - 1);
			DestroyImmediate(go);
		}
	}

	public void ClearMap()
	{
		// The placed objects sit under the sibling managers, which empty themselves and their own
		// undo lists, as the shared list is emptied here.
		footHoldManager.ClearMap();
		villianManager.ClearMap();
		eventFlagManager.ClearMap();

		lastObject.Clear();
	}

	public void ObjIdReAssign() {
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = gizmoColor;

		// The grid spans x from -5 to 5 and y from -10 to GridHeight in steps of gridSize. With a
		// step of 1 and a height of 100, that draws 11 vertical and 111 horizontal lines.
		float left = -5f, right = 5f, bottom = -10f, top = GridHeight;

		if(DrawGrid)
		{
			for (float x = left; x <= right; x += gridSize)
				Gizmos.DrawLine(new Vector3(x, bottom, 0f), new Vector3(x, top, 0f));

			for (float y = bottom; y <= top; y += gridSize)
				Gizmos.DrawLine(new Vector3(left, y, 0f), new Vector3(right, y, 0f));
		}

	}



}
	
public class AllObjectManagerBase:MonoBehaviour 
{
	public bool isAutoGrid = true;
    public bool DrawGrid = true;
    public int GridHeight = 100;
    public Color gizmoColor = Color.yellow;
    [HideInInspector]
    public float gridSize = 1f;

    [HideInInspector]
    public bool m_DrawGrid = true;

    /// <summary>
    /// Sets both flags together. GetDrawGrid reads m_DrawGrid, while the gizmos read DrawGrid.
    /// </summary>
    public void SetDrawGrid(bool _isDrawGrid)
    {
        m_DrawGrid = _isDrawGrid;
        DrawGrid = _isDrawGrid;
    }

    public bool GetDrawGrid()
    {
        return m_DrawGrid;
    }


}
}

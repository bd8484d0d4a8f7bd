/*
 * Adds a DataManager to this object only if none exists yet. Otherwise it destroys this object's
 * parent at once, so the object needs a parent.
 */
using UnityEngine;

public class DataManagerCreator : MonoBehaviour
{
	void Awake()
	{
		var inManager = FindObjectOfType(typeof(DataManager)) as DataManager;
		if (inManager == null) {
			gameObject.AddComponent(typeof(DataManager));
		} else {
			DestroyImmediate(transform.parent.gameObject);
		}
	}
}

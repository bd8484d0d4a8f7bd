/*
 * Gives code outside MonoBehaviours a place to run coroutines, using a component found in the
 * scene or a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WWWUpdateDelegator : MonoBehaviour
{
	private static WWWUpdateDelegator instance = null;
	
	public static WWWUpdateDelegator getInstance()
	{
		instance = FindObjectOfType(typeof(WWWUpdateDelegator)) as WWWUpdateDelegator;
		if(instance == null)
		{
			GameObject go = new GameObject("WWWUpdateDelegator");
			// Not marked DontDestroyOnLoad, so a scene change destroys it and ends its coroutines.
			instance = go.AddComponent<WWWUpdateDelegator>();
		}
		return instance;
	}
	
	public void setCoroutine(IEnumerator action)
	{
		StartCoroutine(action);
	}
}

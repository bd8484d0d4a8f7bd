/*
 * Empty class with a parameterless constructor and no state or behavior.
 */
using UnityEngine;

public class EditorCoroutine
{
	public EditorCoroutine()
	{
	}
}

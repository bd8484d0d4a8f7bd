/*
 * Keeps a crab prefab and a count; on Start it allocates an empty Crab array of numCrab slots
 * (default 1) and fills none of them.
 */
using UnityEngine;

public class CrabLine : MonoBehaviour
{
	private Crab[] crabs;
	public GameObject prefCrab;
	public int numCrab;

	public CrabLine()
	{
		numCrab = 1;
	}

	private void Start()
	{
		crabs = new Crab[numCrab];
	}

	private void Update()
	{
	
	}
}

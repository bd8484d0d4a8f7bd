/*
 * An empty manager that initData creates but that holds no data.
 */
using UnityEngine;

public class MapDataManager
{
	public MapDataManager()
	{
	}
}

using UnityEngine;

/// <summary>
/// Full-screen cover that blocks touches while something runs (prefabs "LockScreen" and
/// "NetworkLockScreen"). GameManager instantiates one per key and keeps the list; the cover stays
/// until it is unlocked with its own key, or goes away with the scene.
/// </summary>
public class LockScreen : MonoBehaviour
{
	private string _key = null;

	/// <summary>
	/// The name of what holds the lock (a request's query, "map_setting", "ads_lock"...); null for
	/// an unnamed lock.
	/// </summary>
	public string key
	{
		get { return _key; }
		set { _key = value; }
	}

	/// <summary>
	/// Removes the cover when the key is this lock's key, and returns true, so the caller drops it
	/// from its list (also when the cover is already gone with its scene). Another key leaves it.
	/// </summary>
	public bool UnLock(string _unlockKey)
	{
		if (_key != _unlockKey)
		{
			return false;
		}

		if (gameObject != null)
		{
			Destroy(gameObject);
		}

		return true;
	}
}

using UnityEngine;

/// <summary>
/// The camera rig (PlayManager.zimmyZip): keeps the hero at its height unless isUnfollow, as the
/// bonus stage sets it to scroll on its own.
/// </summary>
public class CameraWork : MonoBehaviour
{
	public bool isUnfollow = false;
	public float offsetY = 3.0f;

	void LateUpdate()
	{
		if (isUnfollow || !PlayManager.instanceEnabled || PlayManager.instance.curHero == null)
		{
			return;
		}

		Vector3 pos = transform.position;
		transform.position = new Vector3(pos.x, PlayManager.instance.curHero.transform.position.y + offsetY, pos.z);
	}
}

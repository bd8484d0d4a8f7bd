/*
 * Sets the map cursor character's Spine animation through its SkeletonParent; both methods loop
 * the Worldmap_Jump clip on track 0.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using static DataType;

public class HeroCursor : MonoBehaviour
{
	public GameObject cursorObj;

	public void SetIdle()
	{
		cursorObj.GetComponent<SkeletonParent>().SetAnimation(0, "Worldmap_Jump", true);
	}

	public void SetJump()
	{
		cursorObj.GetComponent<SkeletonParent>().SetAnimation(0, "Worldmap_Jump", true);
	}

}

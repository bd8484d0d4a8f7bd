/*
 * Forwards animation requests to a SkeletonAnimation's state and does nothing when no animation is
 * assigned.
 */
using UnityEngine;
using Spine.Unity;

public class SkeletonParent : MonoBehaviour
{
	public SkeletonAnimation ani;
	

	public void SetAnimation(int trackIndex, string animationName, bool loop)
	{
		if (ani != null)
		{
			ani.state.SetAnimation(trackIndex, animationName, loop);
		}
	}

	public void AddAnimation(int trackIndex, string animationName, bool loop, float delay)
	{
		if (ani != null)
		{
			// Queues the animation after the current one on that track instead of replacing it.
			ani.state.AddAnimation(trackIndex, animationName, loop, delay);
		}
	}
}

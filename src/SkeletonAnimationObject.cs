/*
 * Queues Spine animations on a SkeletonAnimation, activating the GameObject before each call so
 * that the animation shows.
 */
using UnityEngine;
using Spine.Unity;

public class SkeletonAnimationObject : MonoBehaviour {
    public SkeletonAnimation ani;

    void Awake(){
        // Falls back to a SkeletonAnimation found among the children when none is assigned; Awake
        // runs when the object first becomes active.
        if( ani == null ){
            ani = TransformUtil.FindInChildren<SkeletonAnimation>( gameObject );
        }
    }


    // SkeletonAnimation에 추가 애니메이션 만들기
    public void SetAddAnimation(int trackIndex, string animation1Name, string animation2Name, bool loop)
    {
        gameObject.SetActive(true);

        // Replaces whatever is playing on the track with the first animation, then queues the
        // second to follow with no extra delay; loop applies only to the second.
        ani.state.SetAnimation(trackIndex, animation1Name, false);
        ani.state.AddAnimation(trackIndex, animation2Name, loop, 0.0f);

    }

    // SkeletonAnimation에 추가 애니메이션 만들기2
    public void AddAnimation(int trackIndex, string animationName, bool loop, float delay)
    {
        gameObject.SetActive(true);

        ani.state.AddAnimation(trackIndex, animationName, loop, delay);

    }

    public void ClearTrack(int trackIndex)
    {
    }

    public void ClearTracks()
    {
    }
}

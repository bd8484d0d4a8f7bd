/*
 * A one-shot ink splash that plays a random Shot animation, at double speed for the BLACK_PENGUIN
 * hero type, and destroys itself on completion.
 */
using UnityEngine;
using Spine;


public class OctopusInk : MonoBehaviour
{
    public Spine.Unity.SkeletonAnimation ani;

    // Use this for initialization
    void Start()
    {
        float speedVal = 0;
        if(Global.instance.characterType == DataType.HeroType.BLACK_PENGUIN)
        {
            speedVal = 1f;
        }

        ani.timeScale = 1f + speedVal;

        // The integer overload of Random.Range excludes its upper bound, so val is 1 to 5.
        int val = Random.Range(1, 6);
        ani.state.SetAnimation(0, "Shot_" + val, false);
        ani.state.Complete += delegate(TrackEntry trackEntry)
        {
            Destroy(gameObject);
        };
    }

}

using UnityEngine;

using Spine.Unity;
using Spine;

/// <summary>
/// Keeps a crack sprite pinned to the platform skeleton's "Top" bone as it animates.
/// </summary>
public class IceCrack : MonoBehaviour
{
    public Bone traceBone;
    private Vector3 iceLocalPos;
    private Vector3 iceLocalScale;

    public void SetBone(IceBerg _icebug)
    {
        Bone bone = _icebug.ani.skeleton.FindBone("Top");
        traceBone = bone;

        iceLocalScale = _icebug.transform.localScale;

        // Stores the offset between the crack and the bone, scaled as in Update, at attach time,
        // reapplied each frame.
        iceLocalPos = transform.localPosition - new Vector3(traceBone.x * iceLocalScale.x, traceBone.y * iceLocalScale.y, transform.position.z);
    }

    public void RemoveCrack()
    {
        Destroy(gameObject);
    }

    void Update()
    {
        if(traceBone != null)
        {
            // Bone coordinates are scaled by the platform's scale as captured at attach time.
            transform.localPosition = new Vector3(traceBone.x * iceLocalScale.x, traceBone.y * iceLocalScale.y, transform.position.z) + iceLocalPos;
        }
    }
}

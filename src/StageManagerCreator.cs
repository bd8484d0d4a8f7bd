/*
 * On Awake, adds a StageMapManager to this object only when the scene has none yet.
 */
using UnityEngine;

public class StageManagerCreator : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        StageMapManager stageManager = FindObjectOfType(typeof(StageMapManager)) as StageMapManager;
        if (stageManager == null)
        {
            gameObject.AddComponent(typeof(StageMapManager));
        }
    }
}

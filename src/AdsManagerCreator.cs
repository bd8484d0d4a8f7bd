/*
 * Adds an AdsManager to this object on Awake when the scene contains none.
 */
using UnityEngine;

public class AdsManagerCreator : MonoBehaviour
{
    void Awake()
    {
        AdsManager adsManager = FindObjectOfType(typeof(AdsManager)) as AdsManager;
        if(adsManager == null)
        {
            gameObject.AddComponent(typeof(AdsManager));
        }
    }
}

/*
 * Adds an AnalyticsManager to this object only when the scene has none, so this path never makes a
 * second one.
 */
using UnityEngine;

public class AnalyticsManagerCreator : MonoBehaviour {

    void Awake()
    {
        AnalyticsManager stage = FindObjectOfType(typeof(AnalyticsManager)) as AnalyticsManager;
        if (stage == null)
        {
            this.gameObject.AddComponent(typeof(AnalyticsManager));

        }
    }
}

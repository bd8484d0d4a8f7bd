/*
 * Keeps one AnalyticsManager component, created on demand, that starts Google Analytics tracking
 * through the Android plugin when it wakes and passes events on to it. Awake both records the
 * instance and sets up the tracker, so tracking starts as soon as the component exists.
 */
using SimpleAndroidNotifications.PropertyEditor;
using UnityEngine;
using SA.Common.Pattern;

public class AnalyticsManager : MonoBehaviour
{
    public static AnalyticsManager instance
    {   
        get{
            // AddComponent runs Awake on the new object, and Awake sets _instance, so the getter
            // returns the new component without assigning it here.
            if (_instance == null )
            { 
                GameObject go = new GameObject("AnalyticsManager");
                go.AddComponent<AnalyticsManager>();
            }
            return _instance;
        }
    }

    private static AnalyticsManager _instance = null;

    void Awake()
    {
        _instance = this;
        Singleton<AndroidGoogleAnalytics>.Instance.StartTracking();
        Singleton<AndroidGoogleAnalytics>.Instance.SetTrackerID("YOUR_TRACKER_ID");
    }

    public void SendEvent(string category, string action, string label)
    {
        Singleton<AndroidGoogleAnalytics>.Instance.SendEvent(category, action, label);
    }

    public void SendEvent_Purchase()
    {  
    }

    public void SendEvent_Ad(string adType, string viewScene)
    {
    }


    private void InitializeFirebase()
    {
        EFDebug.Log("Enabling data collection.");

        EFDebug.Log("Set user properties.");
    }
}

using UnityEngine;

public class SnowTrail : MonoBehaviour {

    public TrailRenderer trail;

    // Use this for initialization
    void Start () {
        // The sorting layer must exist in the project settings for this to take effect.
        trail.sortingLayerName = "FootPrint";
	}
}

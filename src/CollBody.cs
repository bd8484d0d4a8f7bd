using UnityEngine;

/// <summary>
/// Body with no behaviour.
/// </summary>
public class CollBody : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

using UnityEngine;

/// <summary>
/// The area's size is kept in this object's localScale, and its y is the map length.
/// </summary>
public class SizeController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

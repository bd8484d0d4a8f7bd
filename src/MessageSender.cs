/*
 * When a collider with targetObjTag enters, sends message to the parent, then removes this object
 * if isOnce is set; a null tag accepts any collider.
 */
using UnityEngine;

public class MessageSender : MonoBehaviour {

	public string targetObjTag;
	public string message;
	public bool isOnce = true;

	public void OnTriggerEnter2D (Collider2D coll){
		if (targetObjTag != null && (!coll.CompareTag (targetObjTag))) {
			return;
		}
		transform.parent.SendMessage (message);

		if (isOnce) {
			Destroy (gameObject);
		}
	}
}

/*
 * Turns an object's Spine animation on while it overlaps a SKELETON_SWITCH trigger and off when it
 * leaves; MapLoader switches it off right after loading.
 */
using UnityEngine;
using Spine.Unity;

public class SkeletonSwitch : MonoBehaviour
{
	public SkeletonAnimation ani;

	/// <summary>
	/// Unless assigned, the animation is taken from the first of IceBerg, Villian or
	/// SlidingAreaObject that provides one. A trigger BoxCollider2D is added when the object has no
	/// collider, so switch triggers can reach it.
	/// </summary>
	private void Awake()
	{
		if (ani == null)
		{
			IceBerg ib = GetComponent<IceBerg>();
			if (ib != null)
			{
				ani = ib.ani;
			}
		}
		if (ani == null)
		{
			Villian v = GetComponent<Villian>();
			if (v != null)
			{
				ani = v.ani;
			}
		}
		if (ani == null)
		{
			SlidingAreaObject sao = GetComponent<SlidingAreaObject>();
			if (sao != null)
			{
				ani = sao.ani;
			}
		}
		Collider2D col = GetComponent<Collider2D>();
		if (col == null)
		{
			gameObject.AddComponent<BoxCollider2D>();
			col = GetComponent<BoxCollider2D>();
			col.isTrigger = true;
		}
	}
	public void OnTriggerEnter2D( Collider2D collision ){
		if (collision.CompareTag ("SKELETON_SWITCH")) {
			if (ani != null) {
				SwitchOn ();
			}
		}
	}

	public void OnTriggerExit2D( Collider2D collision ){
		// Exits that arrive while this collider is disabled or inactive leave the animation as it
		// is.
		if( !GetComponent<Collider2D>().isActiveAndEnabled ) {
			return;
		}
		if( collision.CompareTag( "SKELETON_SWITCH" ) ) {
			if( ani != null ) {
				SwitchOff();
			}
		}
	}

	public void SwitchOn(){
		if (ani != null) {
			ani.enabled = true;
		}
	}
	public void SwitchOff(){
		if (ani != null) {
			ani.enabled = false;
		}
	}
}

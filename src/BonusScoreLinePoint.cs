/*
 * Plays the Crush_R animation once, on track 0, when the hero enters this trigger.
 */
using UnityEngine;

public class BonusScoreLinePoint : MonoBehaviour {


	public Spine.Unity.SkeletonAnimation ani;
	public void OnTriggerEnter2D( Collider2D collision ){
		if (collision.CompareTag ("HERO")) {
			ani.state.SetAnimation (0, "Crush_R", false);
		}
	}
}

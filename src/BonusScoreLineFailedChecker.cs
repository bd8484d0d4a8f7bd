/*
 * When a grounded hero enters this trigger, it disables itself and reports failure to the parent
 * BonusScoreLine.
 */
using UnityEngine;

public class BonusScoreLineFailedChecker : MonoBehaviour {

	public void OnTriggerEnter2D( Collider2D collision ){
		if( collision.CompareTag( "HERO" ) ) {
			if( !PlayManager.instance.hero.isOnGround ) {
				return;
			}
			GetComponent<Collider2D>().enabled = false;
			transform.parent.GetComponent<BonusScoreLine>().Failed();
		}
	}
}

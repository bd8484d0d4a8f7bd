/*
 * Relays this object's trigger enter, stay and exit events to the current hero when there is one.
 */
using UnityEngine;

public class HeroChecker : MonoBehaviour {

	#region Mono
	public void OnTriggerEnter2D( Collider2D _collision ) {
		if( PlayManager.instance.hero ) {
			PlayManager.instance.hero.TriggerEnter2D(_collision);
		}
	}

	public void OnTriggerExit2D( Collider2D _collision ) {
		// Exit events that arrive while this collider is disabled or inactive are dropped, so
		// disabling it does not count as leaving.
		if( !GetComponent<Collider2D>().isActiveAndEnabled ) {
			return;
		}

		if( PlayManager.instance.hero ) {
			PlayManager.instance.hero.TriggerExit2D(_collision);
		}
	}

	public void OnTriggerStay2D( Collider2D _collision ) {

		
		if( PlayManager.instance.hero ) {
			PlayManager.instance.hero.TriggerStay2D(_collision);
		}
	}
	#endregion
}

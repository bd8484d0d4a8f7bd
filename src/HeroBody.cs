/*
 * Scales the hero body from 1 toward 1.5 over 0.6 seconds while the hero is jumping up, and back
 * down at the same rate otherwise; it does nothing when no PlayManager exists.
 */
using UnityEngine;

public class HeroBody : MonoBehaviour {


	float currentLerpTime = 0.0f;
	#region Unity functions

	Vector3 tarScale = new Vector3 (1.5f, 1.5f, 1.5f);
	public void Update() {

		if (!PlayManager.instanceEnabled) {
			return;
		}

		if (PlayManager.instance.hero.isJumpUp) {
			currentLerpTime += Time.deltaTime;
			if (currentLerpTime > 0.6f) {
				currentLerpTime = 0.6f;
			}

			// After 0.3 s of rising, tarPercent is 0.5 and the scale is 1.25.
			float tarPercent = currentLerpTime / 0.6f;
			transform.localScale = Vector3.Lerp (Vector3.one, tarScale, tarPercent);
		} else {
			currentLerpTime -= Time.deltaTime;
			if (currentLerpTime < 0.0f) {
				currentLerpTime = 0.0f;
			}

			float tarPercent = currentLerpTime / 0.6f;
			transform.localScale = Vector3.Lerp (Vector3.one, tarScale, tarPercent);
		}



	}
	#endregion

}

/*
 * Shrinks the hero's shadow from 1 toward 0.75 over 0.6 seconds while the hero is jumping up, and
 * grows it back at the same rate otherwise.
 */
using UnityEngine;

public class HeroShadow : MonoBehaviour {

	float currentLerpTime = 0.0f;
	#region Unity functions

	Vector3 tarScale = new Vector3 (0.75f, 0.75f, 0.75f);
	public void Update() {



		if (PlayManager.instance.hero.isJumpUp) {
			currentLerpTime += Time.deltaTime;
			if (currentLerpTime > 0.6f) {
				currentLerpTime = 0.6f;
			}

			// After 0.3 s of rising, tarPercent is 0.5 and the scale is 0.875.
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

/*
 * Shows the device's current accelerometer reading in dark blue text, with x, y and z to two
 * decimals, at the bottom-right of the screen on every GUI pass.
 */
using UnityEngine;

public class AccelerationDisplay : MonoBehaviour {

	private float deltaTime = 0.0f;

	void OnGUI(){
		int w = Screen.width;
		int h = Screen.height;
		//텍스트 출력 스타일
		GUIStyle style = new GUIStyle();

		// Integer math: on a 1000 px high screen the strip is 40 px tall at y 960, and the font is
		// 20 px.
		Rect rect = new Rect(0, h - h * 2 / 50, w, h * 2 / 50); //텍스트 출력 좌표
		style.alignment = TextAnchor.LowerRight;
		style.fontSize = h * 2/ 100;
		style.normal.textColor = new Color (0.0f, 0.0f, 0.5f, 1.0f);

		Vector3 a = Input.acceleration;
		string text = string.Format("x : {0:0.00}\ny : {1:0.00}\nz : {2:0.00}",a.x,a.y,a.z);
		GUI.Label(rect, text, style); //텍스트 출력
	}
}

/*
 * Shows frame time and frame rate in the top-right corner of the screen: Update keeps a smoothed
 * frame time while the game runs, and OnGUI draws it on each GUI pass.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	float deltaTime = 0.0f;

	void Update()
	{
        if (Time.timeScale == 0)
        {
            return;
        }

        // Exponential moving average that moves 10% toward each new frame time, e.g. 0.020
        // followed by a 0.030 frame gives 0.021.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	void OnGUI()
	{
		int w = Screen.width, h = Screen.height;

		GUIStyle style = new GUIStyle();

		Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperRight;
		style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color (0.0f, 0.0f, 0.5f, 1.0f);
		float msec = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
		GUI.Label(rect, text, style);
	}
}

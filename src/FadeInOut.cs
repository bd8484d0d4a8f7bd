using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

/// <summary>
/// Full-screen fade. FadeIn takes the overlay Image from opaque to clear in fadeTime seconds of
/// real time (a paused game still fades), hides the Image so it no longer covers the screen, then
/// runs the handler. The handler always runs on a later frame than the call.
/// </summary>
public class FadeInOut : MonoBehaviour
{
	public float	fadeTime	= 0.5f;

	/// <summary>
	/// The overlay; taken from this object when not set. Without one the fade only waits.
	/// </summary>
	public Image	fadeImage	= null;

	private Action	completeHandler	= null;

	public void FadeIn(Action onComplete)
	{
		completeHandler	= onComplete;

		if (fadeImage == null)
		{
			fadeImage = GetComponent<Image>();
		}

		if (fadeImage != null)
		{
			fadeImage.enabled = true;
		}

		StartCoroutine(Fade(1.0f, 0.0f));
	}

	IEnumerator Fade(float from, float to)
	{
		SetAlpha(from);

		float elapsed = 0.0f;
		do
		{
			yield return null;

			elapsed += Time.unscaledDeltaTime;
			SetAlpha(fadeTime > 0.0f ? Mathf.Lerp(from, to, elapsed / fadeTime) : to);
		}
		while (elapsed < fadeTime);

		SetAlpha(to);

		// Faded in: the clear overlay is switched off so it hides and blocks nothing.
		if (fadeImage != null && to <= 0.0f)
		{
			fadeImage.enabled = false;
		}

		Action handler	= completeHandler;
		completeHandler	= null;

		if (handler != null)
		{
			handler();
		}
	}

	void SetAlpha(float alpha)
	{
		if (fadeImage == null)
		{
			return;
		}

		Color color		= fadeImage.color;
		color.a			= alpha;
		fadeImage.color	= color;
	}
}

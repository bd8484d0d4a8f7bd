using UnityEngine;

/// <summary>
/// A part of the persistent HUD (the top bar, the bottom buttons) that ButtonInfo sets up for each
/// scene: shown or hidden, and arranged for the scene by the subclasses.
/// </summary>
public class UIButton : MonoBehaviour
{
	public virtual void Init(bool _isOn, GameSceneManager.TYPE scene = GameSceneManager.TYPE.NONE)
	{
		gameObject.SetActive(_isOn);
	}
}

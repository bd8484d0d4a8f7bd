/*
 * Answers the test scene's start request with a deprecation popup, ignoring the type argument.
 */
using UnityEngine;

public class TestSceneManager : MonoBehaviour 
{
	public void OnGameStart(int type)
	{
		GameManager.instance.LoadSystemPopup("Deprecated\n사용할 수 없습니다.");
	}
}

/*
 * Plays one cutscene frame: after one second its image and button activate, and a click or Escape
 * either shows the next frame and hides this one or, on the last frame, starts the game.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CutAnimation : MonoBehaviour {
	public GameObject imgGo;
	public GameObject nextCut;

	void Start () {
		StartCoroutine (_EnableGo ());
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			NextCut ();
		}
	}

	IEnumerator _EnableGo()
	{
		yield return new WaitForSeconds (1f);
		imgGo.SetActive (true);
		GetComponent<Button> ().enabled = true;
	}

	public void NextCut()
	{
		if (nextCut != null)
		{
			nextCut.SetActive (true);
			gameObject.SetActive (false);
		}
		else
		{
			// On the last frame the manager is found by the object name "CutSceneManager".
			CutSceneManager cutSceneManager = GameObject.Find ("CutSceneManager").GetComponent<CutSceneManager>();
			cutSceneManager.OnButtonGoGame ();
		}
	}
}

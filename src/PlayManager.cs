using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a stage in the play scene. Only the part the loading and title code reaches so far: the
/// singleton, the relay goal number and the 3-2-1 count that (re)starts play after a pause.
/// </summary>
public class PlayManager : MonoBehaviour
{
	private static PlayManager _instance = null;
	public static PlayManager instance { get { return _instance; } }
	public static bool instanceEnabled { get { return _instance != null; } }

	/// <summary>
	/// Skin number of the next goal flag in a relay; 0 is the default flag.
	/// </summary>
	public int goalNumber = 0;

	/// <summary>
	/// Seconds of the count shown before play goes on.
	/// </summary>
	public int countSeconds = 3;

	/// <summary>
	/// The acceleration the tilt is measured from (TiltController, TiltPointer).
	/// </summary>
	public Vector3 initAccel = Vector3.zero;

	private Coroutine countCoroutine = null;

	void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// Takes the device's current tilt as the neutral one, folded as TiltController folds it when
	/// the screen faces down.
	/// </summary>
	public void InitAccel()
	{
		Vector3 accel = Input.acceleration;
		if (accel.z > 0)
		{
			accel.y = -accel.y - 2f;
		}
		initAccel = accel;
	}

	/// <summary>
	/// Counts down in real time (the game is paused with timeScale 0), then lifts the pause and
	/// marks the game as playing.
	/// </summary>
	public void CountGame()
	{
		if (countCoroutine != null)
		{
			StopCoroutine(countCoroutine);
		}
		countCoroutine = StartCoroutine(CountDown());
	}

	IEnumerator CountDown()
	{
		for (int i = countSeconds; i > 0; i--)
		{
			yield return new WaitForSecondsRealtime(1.0f);
		}

		countCoroutine = null;
		GameManager.instance.UnsetPause();
		GameManager.instance.isPlaying = true;
	}

	/// <summary>
	/// Goes on in the same scene with the next stretch of a relay: the next goal flag takes the
	/// next skin, and play restarts after the count.
	/// </summary>
	public void RelayStartGame()
	{
		goalNumber++;
		CountGame();
	}
}

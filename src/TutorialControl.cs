/*
 * A tutorial choice that sets the control mode to JOYSTICK for the pad and otherwise to DEGREE_45.
 * It recalibrates PlayManager's acceleration when PlayManager is present, then saves the options.
 * It then completes a running batch command or counts the game, and destroys its own object.
 */
using UnityEngine;

public class TutorialControl : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void SetControlMode(bool isPad)
	{
        GameOptions gameOptions = GameManager.instance.options;
        if (isPad == true)
        {
            gameOptions.tiltMode = GameOptions.TILT_MODE.JOYSTICK;
        }
        else
        {
            gameOptions.tiltMode = GameOptions.TILT_MODE.DEGREE_45;
        }

        if (PlayManager.instanceEnabled)
        {
            PlayManager.instance.InitAccel();
        }
		gameOptions.SaveOptions();
		
		if (Batch.instanceEnabled == true && Batch.instance.IsRun() == true)
		{
			Batch.instance.CommandComplete();
		} 
		else if (PlayManager.instanceEnabled == true)
		{
			PlayManager.instance.CountGame();
		}

		Destroy(gameObject);
    }
}

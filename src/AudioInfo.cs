/*
 * Holds one sound entry from the sound list: its numeric ID, file name, play type and loaded clip.
 * AudioManager fills these properties after construction and stores the entry under its JSON key.
 */
using UnityEngine;

public class AudioInfo {

    public AudioInfo()
    {
        switch ( playType )
        {
            case AudioManager.PlayType.BG_LOOP:
                {
                }
                break;

            case AudioManager.PlayType.BG_ONCE:
                {
                }
                break;

            case AudioManager.PlayType.FX_ONCE:
                {
                }
                break;

            case AudioManager.PlayType.FX_LOOP:
                {
                }
                break;

            default:
                break;
        }
    }

    public int ID
    {
        get;
        set;
    }

    public string fileName
    {
        get;
        set;
    }

    /// <summary>
    /// Decides which AudioSource AudioManager plays the entry on and whether it loops.
    /// </summary>
    public AudioManager.PlayType playType
    {
        get;
        set;
    }

    public AudioClip audioClip
    {
        get;
        set;
    }

    public void Play()
    {

    }
}

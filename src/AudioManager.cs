/*
 * Plays background music and sound effects by key from a JSON sound list, using one AudioSource
 * for music and one for effects on a persistent object. Init must run once before playing: it adds
 * the sources and a listener, loads every clip into the key table, then applies the saved on/off
 * options. Play picks the source by play type, and the enable flags decide whether music is paused
 * and whether effects play at all. The fade coroutine changes only the music volume, and the
 * silent and resume calls restart it rather than stacking a second one.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using LitJson;

using ResourceTrey;

public class AudioManager : MonoBehaviour {

    /// <summary>
    /// SOUND_KIND values in the list map by position: 0 BG_LOOP, 1 BG_ONCE, 2 FX_ONCE, 3 FX_LOOP.
    /// </summary>
    public enum PlayType
    {
        BG_LOOP,        //BGM
        BG_ONCE,
        FX_ONCE,        //SFX
        FX_LOOP,
    }

    private static AudioManager _instance = null;

    /// <summary>
    /// Key of the music last started through Play; StopBG clears it unless asked to keep it.
    /// </summary>
    [HideInInspector]
    public string curBGMKey = string.Empty;

    private Dictionary<string, AudioInfo> audioList;

    private AudioSource audioSourceBG;
    private AudioSource audioSourceFX;

    [HideInInspector]
    public bool enableBG
    {
        get;
        set;
    }

    [HideInInspector]
    public bool enableFX
    {
        get;
        set;
    }

    /// <summary>
    /// Guards Init so the sources, listener and list are added only once.
    /// </summary>
    private bool isLoaded = false;

    /// <summary>
    /// Handle of the running fade, kept so a new fade can stop the old one first.
    /// </summary>
    private Coroutine volumeControllCoroutine;

    public void BgmVolumeSilent()
    {
        // Stopping the earlier fade first keeps two coroutines from writing the volume at the same
        // time.
        if (volumeControllCoroutine != null)
        {
            StopCoroutine(volumeControllCoroutine);
        }
        // Lowers the music to 0.2 over about one second rather than muting it.
        volumeControllCoroutine = StartCoroutine(BgmVolumeUpdate(0.2f, 1.0f));
    }

    public void BgmVolumeResume()
    {
        if (volumeControllCoroutine != null)
        {
            StopCoroutine(volumeControllCoroutine);
        }
        // Brings the music back to full volume over about one second.
        volumeControllCoroutine = StartCoroutine(BgmVolumeUpdate(1f, 1.0f));
    }

    /// <summary>
    /// Fades the music volume linearly at speed = distance / time per second. Example: from 1.0 to
    /// 0.2 over 1 s gives speed -0.8, so at 60 frames per second each frame lowers the volume by
    /// about 0.013. Each frame's volume is clamped to 0..1, and the exact target is written at the
    /// end.
    /// </summary>
    IEnumerator BgmVolumeUpdate(float targetVol, float time)
    {
        // There is nothing to fade without a music clip, and a target outside 0..1 is rejected
        // rather than clamped.
        if (audioSourceBG == null || audioSourceBG.clip == null)
        {
            yield break;
        }
        if (targetVol < 0f || targetVol > 1f)
        {
            yield break;
        }
        float from = audioSourceBG.volume;
        float to = targetVol;
        float dist = to - from;
        float speed = (dist) / time;
        float value = from;

        // A difference under 0.01 is set at once instead of being animated.
        if (Mathf.Abs(dist) < 0.01f)
        {
            audioSourceBG.volume = to;
            yield break;
        }

        while (Time.deltaTime < time && dist != 0f)
        {
            value += (speed * Time.deltaTime);
            audioSourceBG.volume = value;
            if (audioSourceBG.volume < 0f)
            {
                audioSourceBG.volume = 0f;
            }
            else if (audioSourceBG.volume > 1f)
            {
                audioSourceBG.volume = 1f;
            }

            yield return null;

            // Stops once value passes the target in the direction of travel, so it never
            // overshoots for more than one frame; the target is then set.
            float remainDist = to - value;
            if (dist < 0f && remainDist >= 0f)
            {
                break;
            }
            else if (dist > 0f && remainDist <= 0f)
            {
                break;
            }

        }
        audioSourceBG.volume = to;
    }

    public static AudioManager instance
    {
        get
        {
            if ( _instance == null )
            {
                GameObject go = new GameObject("AudioManager");
                go.AddComponent<AudioManager>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        // DontDestroyOnLoad keeps the manager, its sources and the loaded clips across scene
        // changes.
        DontDestroyOnLoad(this);
        _instance = this;
    }

    public void Init()
    {
        if ( isLoaded )
        {
            return;
        }

        // The sources must exist before LoadSetting runs, because its enable calls use both of
        // them.
        audioSourceBG = gameObject.AddComponent<AudioSource>();
        audioSourceFX = gameObject.AddComponent<AudioSource>();
        gameObject.AddComponent<AudioListener>();

        LoadList();
        LoadSetting();
        
        isLoaded = true;
    }

    public AudioSource GetAudioSourceBG() {
        return audioSourceBG;
    }

    public AudioSource GetAudioSourceFX() {
        return audioSourceFX;
    }

    private void LoadSetting()
    {
        SetEnableBG(GameManager.instance.options.isBgmOn);
        SetEnableFX(GameManager.instance.options.isFxSoundOn);
    }

    private void LoadList()
    {
        // Expects Data/soundlist to hold an AUDIO object whose entries each give SOUND_ID,
        // FILE_NAME and SOUND_KIND; every clip is loaded up front from Sounds/ plus the file name.
        TextAsset asset = Resources.Load<TextAsset>("Data/soundlist");

        JsonData jd = JsonIO.StringToJson(asset.text);
        JsonData sound_jd = jd["AUDIO"];

        ICollection<string> keys = sound_jd.Keys;
        this.audioList = new Dictionary<string, AudioInfo>();

        foreach (string key in keys)
        {
            JsonData val = sound_jd[key];
            if(val != null)
            {
                AudioInfo soundInfo = new AudioInfo();
                soundInfo.ID = (int)val["SOUND_ID"];
                soundInfo.fileName = (string)val["FILE_NAME"];
                soundInfo.playType = (PlayType)((int)val["SOUND_KIND"]);

                AudioClip clip = ResourceTrey.ResourceTrey.Load<AudioClip>("Sounds/" + soundInfo.fileName);
                soundInfo.audioClip = clip;

                this.audioList.Add(key, soundInfo);
            }

        }
    }

    /// <summary>
    /// Returns null before Init has built the table or for an unknown key, and Play then logs the
    /// missing key.
    /// </summary>
    private AudioInfo GetAudioInfo(string key)
    {
        if ( audioList == null )
        {
            return null;
        }

        if ( audioList.ContainsKey( key ) )
        {
            return audioList[key];
        }

        return null;
    }

    public void Play (string key, AudioSource audioSource = null)
    {
        AudioInfo info = GetAudioInfo(key);
        if (info != null)
        {
            // A source passed by the caller overrides the default choice; curBGMKey is set here
            // only when the default music source is used.
            AudioSource source = audioSource;

            if ( source == null )
            {
                if ( info.playType == PlayType.BG_LOOP || info.playType == PlayType.BG_ONCE)
                {
                    curBGMKey = key;
                    source = audioSourceBG;
                }
                else
                {
                    source = audioSourceFX;
                }
            }

            if (info.playType == PlayType.BG_LOOP || info.playType == PlayType.BG_ONCE)
            {
                //재생중인 노래가 아닐때만 다시 틀어라
                if (source.clip != info.audioClip)
                {
                    // A new clip also replaces the key and sets looping from the play type, so
                    // BG_ONCE plays through once.
                    curBGMKey = key;
                    source.clip = info.audioClip;
                    source.loop = info.playType == AudioManager.PlayType.BG_LOOP;
                    source.volume = 1f;
                    source.Play();
                }
                else
                {
                    source.volume = 1f;
                    source.Play();
                }

                // Disabled music is still started and then paused, so SetEnableBG(true) can later
                // resume it with UnPause.
                if (enableBG == false)
                {
                    source.Pause();
                }
            }
            else if (info.playType == AudioManager.PlayType.FX_LOOP)
            {
                // A looping effect replaces the clip on its source, so one source plays only one
                // looping effect at a time.
                if(enableFX == false)
                {
                    return;
                }
                source.clip = info.audioClip;
                source.loop = true;
                source.Play();
            }
            else
            {
                if (enableFX == false)
                {
                    return;
                }
                // PlayOneShot lets one-shot effects overlap on the same source without replacing
                // its clip.
                source.PlayOneShot(info.audioClip);
            }
        }
        else
        {
            EFDebug.Log("AudioInfo does not exist : [" + key + "]");
        }
    }

    public void StopBG(bool saveCurBGMKey = false)
    {
        if (audioSourceBG)
        {
            audioSourceBG.Stop();
        }

        // Keeping the key lets a caller tell which music to restart after a temporary stop.
        if (!saveCurBGMKey)
        {
            curBGMKey = string.Empty;
        }
    }

    public void SetVolume(float volume)
    {
        // AudioListener.volume scales all audio output, both music and effects.
        AudioListener.volume = volume;
    }

    /// <summary>
    /// Resets the music volume to full, so a level lowered by a fade does not carry over.
    /// </summary>
    public void SetEnableBG(bool enableSound)
    {
        audioSourceBG.volume = 1f;
        enableBG = enableSound;
        if ( enableBG )
        {
            audioSourceBG.UnPause();
        }
        else
        {
            audioSourceBG.Pause();
        }
    }

    /// <summary>
    /// Turning effects off stops the effect source; turning them on only sets the flag, and effects
    /// start again with the next Play.
    /// </summary>
    public void SetEnableFX(bool enableSound)
    {
        audioSourceFX.volume = 1f;
        enableFX = enableSound;
        if ( enableFX == false )
        {
            audioSourceFX.Stop();
        }
    }
}

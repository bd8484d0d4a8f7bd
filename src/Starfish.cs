/*
 * A starfish enemy that rises and sinks. It adds itself to PlayManager's starfish list on Start
 * and begins risen or sunk according to isUp, which SetData loads and ToJsonData saves. The Rise
 * event enables the collider, and the Sink event disables it and drops the starfish from the
 * hero's current enemy list. Trampling plays Step and disables the collider at once. The next
 * OnTrampleHero call only marks the state SINK without animation, and later calls alternate
 * between rising and sinking.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

public class StarFish : Villian
{
    public enum STATE
    {
        IDLE,
        RISE,
        SINK,
        STEP
    }

    /// <summary>
    /// Start always replaces this default through OnRise or OnSink.
    /// </summary>
    public STATE state = STATE.SINK;
    public Collider2D coll;
    public bool isUp;
    private bool isMute = true;

    void Start()
    {
        this.type = TYPE.starfish;
        PlayManager.instance.starFishs.Add(this);
        if (isUp)
        {
            OnRise();
        }
        else
        {
            OnSink();
        }
        ani.state.Event += HandleEvent;
    }

    public void OnTrampleHero()
    {
        if (state == STATE.SINK)
        {
            OnRise();
        }
        else if (state == STATE.STEP)
        {
            state = STATE.SINK;
        }
        else
        {
            OnSink();
        }
    }

    void OnSink()
    {
        state = STATE.SINK;
        ani.state.SetAnimation(0, "Sink", false);
        // The starfish is removed here and again when the Sink event fires; the Contains check
        // makes the second removal do nothing if it is already gone.
        if (PlayManager.instance.hero.curVillian.Contains(gameObject))
        {
            PlayManager.instance.hero.curVillian.Remove(gameObject);
        }
    }

    void OnRise()
    {
        state = STATE.RISE;
        ani.state.SetAnimation(0, "Rise", false);
    }

    void HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "Rise")
        {
            coll.enabled = true;

            if (!isMute)
            {
                AudioManager.instance.Play("SOUND_EF_STARFISH");
                // Muting again means each UnMute allows only one rise sound.
                isMute = true;
            }
        }
        else if (e.Data.Name == "Sink")
        {
            coll.enabled = false;
            if (PlayManager.instance.hero.curVillian.Contains(gameObject))
            {
                PlayManager.instance.hero.curVillian.Remove(gameObject);
            }
        }
    }

    public override void OnTrample()
    {
        state = STATE.STEP;
        ani.state.SetAnimation(0, "Step", false);
        coll.enabled = false;
        AudioManager.instance.Play("SOUND_EF_STARFISHSTEPED");

        if (PlayManager.instance.hero.curVillian.Contains(gameObject))
        {
            PlayManager.instance.hero.curVillian.Remove(gameObject);
        }
    }

    public override void SetData(LitJson.JsonData data)
    {
        base.SetData(data);
        isUp = JsonIO.getBoolValue(data, "isUp", false);
    }

    public override void ToJsonData(LitJson.JsonWriter writer)
    {
        base.ToJsonData(writer);
        // Written after the base fields, matching SetData, which reads isUp after the base data.
        writer.WritePropertyName("isUp");
        writer.Write(isUp);
    }

    private void OnDrawGizmos()
    {
        if (isUp)
        {
            // Draws an editor icon only for starfish that start risen.
            Gizmos.DrawIcon(transform.position, "starfish_up.png");
        }
    }

    public void Mute(Collider2D coll)
    {
        if (coll.tag == "AUDIO_SWITCH")
        {
            isMute = true;
        }
    }

    public void UnMute(Collider2D coll)
    {
        if (coll.tag == "AUDIO_SWITCH")
        {
            isMute = false;
        }
    }
}

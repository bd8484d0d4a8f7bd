/*
 * An octopus enemy that adds itself to PlayManager's octopus list on Start and shoots ink at the
 * hero. ShotInk plays the shot animation only when the current hero is within 20 units. The
 * animation's Shot event then spawns an ink object under PlayManager's zimmyZip, and plays a sound
 * only once an AUDIO_SWITCH collider has unmuted it. Trampling disables the collider, drops the
 * octopus from the hero's current enemy list and plays Sink. Sink's completion destroys the object
 * and removes it from the octopus list.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

public class Octopus : Villian
{
    public enum STATE
    {
        IDLE,
        SHOT,
        SINK,
        NONE
    }

    public STATE state;
    public Collider2D coll;
    public GameObject prefInk;
    /// <summary>
    /// Starts muted, so the ink sound plays only after UnMute has seen an AUDIO_SWITCH collider.
    /// </summary>
    private bool isMute = true;

    private void Start()
    {
        this.type = TYPE.octopus;
        ani.state.SetAnimation(0, "Idle_F45", true);
        PlayManager.instance.octopuses.Add(this);
        ani.state.Event += HandleEvent;
        ani.state.Complete += delegate(TrackEntry trackEntry)
        {
            if (trackEntry.ToString() == "Sink")
            {
                // Destroy takes effect at the end of the frame, so the list removal right after it
                // still runs.
                Destroy(gameObject);
                PlayManager.instance.octopuses.Remove(this);
            }
        };

    }

    private void Update()
    {
    }

    public override void OnTrample()
    {
        state = STATE.SINK;
        ani.state.SetAnimation(0, "Sink", false);

        AudioManager.instance.Play("SOUND_EF_OCTOPUSDIE");
        // Disabling the collider stops further contacts while Sink plays.
        coll.enabled = false;

        if (PlayManager.instance.hero.curVillian.Contains(this.gameObject))
        {
            PlayManager.instance.hero.curVillian.Remove(this.gameObject);
        }
    }

    public override void SetData(LitJson.JsonData data)
    {
        base.SetData(data);
    }

    public override void ToJsonData(LitJson.JsonWriter writer)
    {
        base.ToJsonData(writer);
    }

    public void OnTrampleHero()
    {
    }

    public void ShotInk()
    {
        if (Vector3.Distance(PlayManager.instance.curHero.transform.position, this.transform.position) < 20)
        {
            ani.state.SetAnimation(0, "Shot_F45", false);
            ani.state.AddAnimation(0, "Idle_F45", true, 0);
        }
    }

    void HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "Shot")
        {
            if(!isMute)
            {
                AudioManager.instance.Play("SOUND_EF_OCTOPUS");
            }
            GameObject inkGo = Instantiate(prefInk);
            // The ink is reparented under zimmyZip and placed at its origin at 1.5 scale, so where
            // it appears does not depend on the octopus position.
            inkGo.transform.SetParent(PlayManager.instance.zimmyZip.transform);
            inkGo.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            inkGo.transform.localPosition = Vector3.zero;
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

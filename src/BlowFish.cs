/*
 * A floating enemy that sits idle until trampled, then swims upward at a fixed speed until
 * something blocks it. Trampling while idle plays Start, and the Complete handler registered in
 * Start switches the state to SWIM after a zero-second wait in a coroutine. Trampling in any other
 * state plays Sink, whose completion resumes swimming only if no collision is in contact. Update
 * moves it in SWIM and SINK only while the game is playing and the hero is alive. A collision
 * stops it and eases it a short way from the other body, and leaving the contact clears the block
 * flag.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class BlowFish : Villian
{
    public enum STATE
    {
        IDLE,
        TURN,
        SWIM,
        STOP,
        SINK,
    }

    public STATE state;
    /// <summary>
    /// Set while a 2D collision is in contact, and it keeps the Sink completion from restarting the
    /// swim.
    /// </summary>
    private bool isBlocked;
    private void Start()
    {
        this.type = TYPE.blowfish;
        ani.state.SetAnimation(0, "Idle", true);
        // The track entry's string form is compared against animation names, so the looping Swim
        // that follows Start or Sink matches neither branch.
        ani.state.Complete += delegate(TrackEntry trackEntry)
        {
            if (trackEntry.ToString() == "Start")
            {
                StartCoroutine(_GoAhead());
            }
            else if (trackEntry.ToString() == "Sink" && !isBlocked)
            {
                GoAhead();
            }
        };
    }
    // Update is called once per frame
    private void Update()
    {
        // Without an active PlayManager the checks are skipped and movement runs unconditionally.
        if(PlayManager.instanceEnabled)
        {
            // Movement pauses unless the game is in PLAY and the hero LIVE.
            if(PlayManager.instance.GetGameStatus() != PlayManager.STATE.PLAY)
            {
                return;
            }

            if (PlayManager.instance.hero.GetState() != Hero.STATE.LIVE)
            {
                return;
            }
        }
        
        if (state == STATE.SWIM || state == STATE.SINK)
        {    
             // Moves 4 units per second upward in local space; for example, at 60 fps each frame
             // translates about 0.067 units.
             Vector3 dir= new Vector3 (0,4,0);
             dir *= Time.deltaTime;
        
            this.gameObject.transform.Translate(dir * 1f);
            
        }
        
    }
    
    public override void OnTrample()
    {
        AudioManager.instance.Play("SOUND_EF_BLOWFISHBUMP");

        if (state == STATE.IDLE)
        {
            state = STATE.TURN;
            ani.state.SetAnimation(0, "Start", false);
            ani.state.AddAnimation(0, "Swim", true, 0);
        }
        else
        {
            // Any trample outside IDLE plays Sink, including during TURN, SWIM or STOP, and
            // movement continues while in SINK.
            state = STATE.SINK;
            ani.state.SetAnimation(0, "Sink", false);
            ani.state.AddAnimation(0, "Swim", true, 0);
        }
    }
    IEnumerator _GoAhead()
    {
        yield return new WaitForSeconds(0);
        GoAhead();
    }
    private void GoAhead()
    {
        state = STATE.SWIM;
    }
    
    public void OnCollisionEnter2D(Collision2D _collision)
    {
        state = STATE.STOP;
        isBlocked = true;
        // The offset points from the other body to this one, and one eighth of it is the
        // push-back; for example, bodies 8 units apart give a 1-unit move over one second.
        Vector3 collisionVec = gameObject.transform.position - _collision.gameObject.transform.position;
        Vector3 destVec = gameObject.transform.position + (collisionVec / 8);
        iTween.MoveTo(gameObject, iTween.Hash("position",destVec, "time", 1f, "easetype", "easeOutQuad"));
    }

    public void OnCollisionExit2D(Collision2D collision)
    {
        isBlocked = false;
    }


    public override void SetData(LitJson.JsonData data)
    {
        base.SetData(data);
    }

    public override void ToJsonData(LitJson.JsonWriter writer)
    {
        base.ToJsonData(writer);
    }

}

/*
 * Moves a floating platform between two markers, either back and forth or one way, and reacts when
 * the hero lands on it. Start randomises the leg duration and nudges the destination.
 * SetDestination then copies the marker positions and picks the mask, animation, collider and wave
 * direction, and works out how far along the path the platform already sits. Update advances a
 * timer and lerps localPosition along the current leg, reversing at each end; a one-way platform
 * instead starts a sink and rise. The Spine event and completion handlers finish that cycle, and
 * SetData and ToJsonData load and save the markers, mode and duration.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class IceBergMove : IceBerg
{
    // MOVING ACTION TYPE
    public enum ActionType
    {
        /// <summary>
        /// STOPABLE halts for good on its first trample, SHUTTLE keeps travelling back and forth,
        /// and ONEWAY travels from start to destination, sinks, reappears at the start and repeats.
        /// </summary>
        STOPABLE = 0,
        SHUTTLE,
        ONEWAY,
    };

    // MOVING STATE
    public enum MoveDirection
    {
        /// <summary>
        /// NONE halts Update; GO lerps from start to destination and BACK the reverse.
        /// </summary>
        NONE = 0,
        GO = 1,
        BACK = 2,

    };

    public ActionType actionType;
    public float movedTime;
    /// <summary>
    /// The leg duration in seconds that Update actually uses, fixed once in Start.
    /// </summary>
    private float movedTimeApply;
    public Transform markerStart;
    public Transform markerDest;

    /// <summary>
    /// The start and destination marker positions, copied once in SetDestination; GO moves from the
    /// first to the second.
    /// </summary>
    private Vector3 pointPreDest1;
    private Vector3 pointPreDest2;
    private Vector3 pointDest;


    /// <summary>
    /// Seconds elapsed on the current leg, from 0 up to movedTimeApply.
    /// </summary>
    private float currentLerpTime;

    public GameObject fxWave;
    private ParticleSystem ptcWave;
    private ParticleSystem.MainModule ptcMain;

    private MoveDirection moveDir = MoveDirection.GO;

    /// <summary>
    /// Index 0 serves stoppable and shuttle platforms; one-way platforms use 1 when heading left or
    /// down and 2 when heading right or up.
    /// </summary>
    public PolygonCollider2D[] colls;
    private PolygonCollider2D curColl;

	new void Start () {
        // Float Random.Range includes both ends, so movedTime 3 gives a leg between 2.5 and 4
        // seconds.
        movedTimeApply = movedTime + Random.Range(-0.5f, 1.0f);

        // A vertical path (equal x) gets its destination shifted by up to 0.2 in y and a
        // horizontal one (equal y) by up to 0.5 in x, so the end point varies per run; diagonal
        // paths are unchanged.
        if (markerDest.localPosition.x == markerStart.localPosition.x)
            markerDest.localPosition = new Vector3(markerDest.localPosition.x, markerDest.localPosition.y + Random.Range(-0.2f, 0.2f), markerDest.localPosition.z);
        else if (markerDest.localPosition.y == markerStart.localPosition.y)
            markerDest.localPosition = new Vector3(markerDest.localPosition.x + Random.Range(-0.5f, 0.5f), markerDest.localPosition.y, markerDest.localPosition.z);

        SetDestination();
        OnMove();
        GoalSetting();
    }

    public override void GoalSetting()
    {
        base.GoalSetting();
    }

	private void SetDestination()
    {
        if(actionType == ActionType.STOPABLE)
        {
            ani.state.SetAnimation(0, "Idle_Stop", true);
            curColl = colls[0];
        }
        else if (actionType == ActionType.SHUTTLE)
        {
            ani.state.SetAnimation(0, "Idle", true);
            curColl = colls[0];
        }
        else if (actionType == ActionType.ONEWAY)
        {
            if(type == TYPE.icebergMoveOneWayH)
            {
                ani.state.SetAnimation(0, "Idle_GL", true);
            }

            // Only one-way platforms listen to Spine events and completions, which drive the sink
            // and rise cycle that Update starts.
            ani.state.Event += HandleEvent;
            ani.state.Complete += EndEvent;
        }

        ptcWave = fxWave.GetComponent<ParticleSystem>();

        // SetParent keeps world position by default, so the markers' local positions end up in the
        // same space as the localPosition that Update writes.
        markerDest.transform.SetParent(transform.parent);
        markerStart.transform.SetParent(transform.parent);

        pointPreDest1 = markerStart.localPosition;
        pointPreDest2 = markerDest.localPosition;

        switch (type)
        {
            case TYPE.icebergMoveH:
                // One-way masks follow the direction of travel: a start right of the destination
                // means leftward travel (L), and a start above it means downward travel (D).
                maskType = Mask_IceBergAll.eMaskIceBerg.MASK_3_STOPH;
                break;
            case TYPE.icebergMoveShuttleH:
                maskType = Mask_IceBergAll.eMaskIceBerg.MASK_1_MOVEH;
                break;
            case TYPE.icebergMoveOneWayH:
                if (pointPreDest1.x > pointPreDest2.x)
                {
                    maskType = Mask_IceBergAll.eMaskIceBerg.MASK_7_ONEWAY_L;
                }
                else
                {
                    maskType = Mask_IceBergAll.eMaskIceBerg.MASK_8_ONEWAY_R;
                }
                break;
            case TYPE.icebergMoveV:
                maskType = Mask_IceBergAll.eMaskIceBerg.MASK_4_STOPV;
                break;
            case TYPE.icebergMoveShuttleV:
                maskType = Mask_IceBergAll.eMaskIceBerg.MASK_2_MOVEV;
                break;
            case TYPE.icebergMoveOneWayV:
                if (pointPreDest1.y > pointPreDest2.y)
                {
                    maskType = Mask_IceBergAll.eMaskIceBerg.MASK_6_ONEWAY_D;
                }
                else
                {
                    maskType = Mask_IceBergAll.eMaskIceBerg.MASK_5_ONEWAY_U;
                }
                break;
        }

        switch (type)
        {
            case TYPE.icebergMoveH:
            case TYPE.icebergMoveShuttleH:
            case TYPE.icebergMoveOneWayH:
                if (pointPreDest1.x > pointPreDest2.x)
                {
                    // The wave points along the first leg: π for leftward, 0 for rightward, π/2
                    // for downward and 3π/2 for upward. Update re-aims it at each turn.
                    this.ptcWave.startRotation = Mathf.PI;

                    if (actionType == ActionType.ONEWAY)
                        curColl = colls[1];
                }
                else
                {
                    this.ptcWave.startRotation = 0;

                    if (actionType == ActionType.ONEWAY)
                    {
                        curColl = colls[2];
                        // A rightward one-way platform reuses the leftward GL animations, mirrored
                        // by flipping the skeleton's x scale.
                        this.ani.gameObject.transform.localScale = new Vector3(-1f, 1f, 1f);
                    }
                }
                break;
            case TYPE.icebergMoveV:
            case TYPE.icebergMoveShuttleV:
            case TYPE.icebergMoveOneWayV:

                if (pointPreDest1.y > pointPreDest2.y)
                {
                    this.ptcWave.startRotation = Mathf.PI / 2f;

                    // A vertical one-way platform uses the B animation set when heading down and
                    // the F set when heading up, here and in Update and OnTrampleFootHold.
                    if (actionType == ActionType.ONEWAY)
                    {
                        curColl = colls[1];
                        ani.state.SetAnimation(0, "Idle_GB", true);
                    }
                }
                else
                {
                    this.ptcWave.startRotation = Mathf.PI * 3f / 2f;

                    if (actionType == ActionType.ONEWAY)
                    {
                        curColl = colls[2];
                        ani.state.SetAnimation(0, "Idle_GF", true);
                    }
                }
                break;
        }

        currentLerpTime = 0f;

        curColl.enabled = true;

        // The markers and the platform's local position are both in the parent's space, so the
        // starting progress holds wherever the parent sits.
        float distAll = Vector3.Distance(pointPreDest1, pointPreDest2);
        float distCur = Vector3.Distance(pointPreDest1, this.gameObject.transform.localPosition);

        // A zero-length path halts the platform and skips the wave setup. Otherwise, with start
        // (0,0), destination (4,0), the platform at (1,0) and movedTimeApply 3, currentLerpTime
        // becomes 0.75, so the first leg begins a quarter of the way along.
        if(distAll == 0)
        {
            this.currentLerpTime = 0;
            this.moveDir = MoveDirection.NONE;
        }
        else
        { 
            this.currentLerpTime = distCur / distAll * this.movedTimeApply;

            SetWave(distAll / movedTimeApply);
        }
    }

    /// <summary>
    /// Sets three particles a second, each living 1.5 seconds. The module structs are handles onto
    /// the particle system, so writing through these copies changes it.
    /// </summary>
    private void SetWave(float pps)
    {
        var emission = ptcWave.emission;
        emission.rateOverTime = 3.0f;   // 3/sec

        ptcMain = ptcWave.main;
        ptcMain.startLifetime = 1.5f;   // 1.5 sec
    }

    void Update()
    {
        // NONE covers a zero-length path, a stopped stoppable platform, and a one-way platform
        // between arriving and finishing its rise.
        if (this.moveDir == MoveDirection.NONE)
            return;

        this.currentLerpTime += Time.deltaTime;

        // The timer restarts at 0 instead of carrying over the overshoot, so each leg starts
        // exactly on an endpoint.
        if (currentLerpTime > movedTimeApply)
        {
            this.currentLerpTime = 0f;

            // A one-way platform halts, turns its wave off, and sinks and rises at double speed.
            // EndEvent moves it back to the start once the sink ends and sets GO once the rise
            // ends. Returning here leaves this frame's position unchanged.
            if (this.actionType == ActionType.ONEWAY)
            {
                this.moveDir = MoveDirection.NONE;

                switch(type)
                {
                    case TYPE.icebergMoveH:
                    case TYPE.icebergMoveShuttleH:
                    case TYPE.icebergMoveOneWayH:

                        ani.timeScale = 2f;
                        ani.state.SetAnimation(0, "Sink_GL", false);
                        ani.state.AddAnimation(0, "Rise_GL", false, 0);
                        ani.state.AddAnimation(0, "Idle_GL", true, 0);

                        var emissionh = ptcWave.emission;
                        emissionh.enabled = false;
                        break;
                    case TYPE.icebergMoveV:
                    case TYPE.icebergMoveShuttleV:
                    case TYPE.icebergMoveOneWayV:

                        ani.timeScale = 2f;
                        if (pointPreDest1.y > pointPreDest2.y)
                        {
                            ani.state.SetAnimation(0, "Sink_GB", false);
                            ani.state.AddAnimation(0, "Rise_GB", false, 0);
                            ani.state.AddAnimation(0, "Idle_GB", true, 0);
                        }
                        else
                        {
                            ani.state.SetAnimation(0, "Sink_GF", false);
                            ani.state.AddAnimation(0, "Rise_GF", false, 0);
                            ani.state.AddAnimation(0, "Idle_GF", true, 0);
                        }

                        var emissionv = ptcWave.emission;
                        emissionv.enabled = false;
                        break;
                }
                return;
            }
            // The wave is re-aimed for the return leg: a platform that went right now faces π, and
            // one that went up now faces π/2.
            if (moveDir == MoveDirection.GO)
            {
                this.currentLerpTime = 0f;
                this.moveDir = MoveDirection.BACK;

                switch (type)
                {
                    case TYPE.icebergMoveH:
                    case TYPE.icebergMoveShuttleH:
                    case TYPE.icebergMoveOneWayH:

                        if (pointPreDest1.x < pointPreDest2.x)
                        {
                            this.ptcWave.startRotation = Mathf.PI;
                        }
                        else
                        {
                            this.ptcWave.startRotation = 0;
                        }
                        break;
                    case TYPE.icebergMoveV:
                    case TYPE.icebergMoveShuttleV:
                    case TYPE.icebergMoveOneWayV:

                        if (pointPreDest1.y < pointPreDest2.y)
                        {
                            this.ptcWave.startRotation = Mathf.PI / 2f;
                        }
                        else
                        {
                            this.ptcWave.startRotation = Mathf.PI * 3f / 2f;
                        }
                        break;
                }
            }
            else
            {
                // Back at the start, the wave takes the first-leg directions again.
                this.currentLerpTime = 0f;
                this.moveDir = MoveDirection.GO;

                switch (type)
                {
                    case TYPE.icebergMoveH:
                    case TYPE.icebergMoveShuttleH:
                    case TYPE.icebergMoveOneWayH:

                        if (pointPreDest1.x > pointPreDest2.x)
                        {
                            this.ptcWave.startRotation = Mathf.PI;
                        }
                        else
                        {
                            this.ptcWave.startRotation = 0;
                        }
                        break;
                    case TYPE.icebergMoveV:
                    case TYPE.icebergMoveShuttleV:
                    case TYPE.icebergMoveOneWayV:

                        if (pointPreDest1.y > pointPreDest2.y)
                        {
                            this.ptcWave.startRotation = Mathf.PI / 2f;
                        }
                        else
                        {
                            this.ptcWave.startRotation = Mathf.PI * 3f / 2f;
                        }
                        break;
                }
            }
            
        }
        // For example, 1.5 seconds into a 3-second leg puts the platform halfway along.
        float timeNormal = this.currentLerpTime / movedTimeApply;
        if (moveDir == MoveDirection.GO)
        {
            transform.localPosition = Vector3.Lerp(pointPreDest1, pointPreDest2, timeNormal);
        }
        else
        {
            transform.localPosition = Vector3.Lerp(pointPreDest2, pointPreDest1, timeNormal);
        }
    }
	
	public override bool OnTrampleFootHold()
	{
        switch (type)
        {
            case TYPE.icebergMoveH:
            case TYPE.icebergMoveShuttleH:
            case TYPE.icebergMoveOneWayH:

                break;
            case TYPE.icebergMoveV:
            case TYPE.icebergMoveShuttleV:
            case TYPE.icebergMoveOneWayV:

                break;
        }
        switch (actionType)
        {
            case ActionType.STOPABLE:

                // A stoppable platform stays at NONE for good, because EndEvent, the only other
                // code that sets GO, is subscribed only for one-way platforms. The wave object is
                // destroyed a second later, and nulling the field makes later tramples skip this
                // block.
                ani.state.SetAnimation(0, "Push_Stop", false);
                ani.state.AddAnimation(0, "Idle_Stop", true, 0);

                this.moveDir = MoveDirection.NONE;
                if (fxWave)
                {
                    ptcWave.Stop();
                    Destroy(fxWave, 1f);
                    fxWave = null;
                }
                break;
            case ActionType.SHUTTLE:

                // A shuttle only plays its push animation and keeps moving.
                ani.state.SetAnimation(0, "Push", false);
                ani.state.AddAnimation(0, "Idle", true, 0);
                break;
            case ActionType.ONEWAY:

                // Tramples during the sink and rise, while the direction is NONE, play nothing.
                if (moveDir == MoveDirection.NONE)
                    break;

                if(type == TYPE.icebergMoveOneWayV)
                {
                    if (pointPreDest1.y > pointPreDest2.y)
                    {
                        ani.state.SetAnimation(0, "Push_GB", false);
                        ani.state.AddAnimation(0, "Idle_GB", true, 0);
                    }
                    else
                    {
                        ani.state.SetAnimation(0, "Push_GF", false);
                        ani.state.AddAnimation(0, "Idle_GF", true, 0);
                    }
                }
                else
                {
                    ani.state.SetAnimation(0, "Push_GL", false);
                    ani.state.AddAnimation(0, "Idle_GL", true, 0);
                }
                
                break;
            default:
                break;
                }

        // The mark is removed once and then cleared, so later tramples skip it.
        if (flag)
        {
            SkeletonAnimation skeletonAnimation = flag.GetComponent<SkeletonAnimation>();
            skeletonAnimation.state.SetAnimation(0, "Push", false);
            skeletonAnimation.state.AddAnimation(0, "flag", true, 0);
        }

        if(bonusMark)
        {
            bonusMark.GetComponent<BonusScoreMark>().RemoveMark();
            bonusMark = null;
        }

        return true;
    }

    public void OnMove()
    {
		
    }

    // HANDLE ANIMATION EVENT
    private void HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        // Sink and Rise are events keyed inside the sink and rise animations. Dropping the
        // collider and the hero's foothold entry keeps the hero from standing on a submerged
        // platform.
        if(e.Data.Name == "Sink")
        {
            curColl.enabled = false;
            if(PlayManager.instance.hero.curFootHold.Contains(gameObject))
            {
                PlayManager.instance.hero.curFootHold.Remove(gameObject);
            }
        }
        else if(e.Data.Name == "Rise")
        {
            curColl.enabled = true;
        }
    }

    // HANDLE ANIMATION EVENT
    private void EndEvent(Spine.TrackEntry trackEntry)
    {
        // Matches the finished entry by its string form against animation names. The end of a sink
        // snaps the hidden platform back to the start. The end of a rise resumes the first leg,
        // whose timer Update already reset, and restores the wave and normal speed.
        string endedTrack = trackEntry.ToString();

        if (endedTrack == "Sink_GL" || endedTrack == "Sink_GB" || endedTrack == "Sink_GF")
        {
            transform.localPosition = pointPreDest1;
        }
        else if (endedTrack == "Rise_GL" || endedTrack == "Rise_GB" || endedTrack == "Rise_GF")
        {
            moveDir = MoveDirection.GO;

            var emissionh = ptcWave.emission;
            emissionh.enabled = true;
            ani.timeScale = 1f;
        }
    }

    /// <summary>
    /// These values shape the path only if set before Start, because SetDestination copies the
    /// markers once.
    /// </summary>
    public override void SetData(LitJson.JsonData data)
    {
        base.SetData(data);

        float endX = JsonIO.getFloatValue(data, "dest_X");
        float endY = JsonIO.getFloatValue(data, "dest_Y");
        float startX = JsonIO.getFloatValue(data, "start_X");
        float startY = JsonIO.getFloatValue(data, "start_Y");

        actionType = (ActionType)JsonIO.getIntValue(data, "actionType");
        markerDest.localPosition = new Vector3(endX, endY, 0);
        markerStart.localPosition = new Vector3(startX, startY, 0);
        movedTime = JsonIO.getFloatValue(data, "movedTime");
    }

    public override void ToJsonData(LitJson.JsonWriter writer)
    {
        base.ToJsonData(writer);

        writer.WritePropertyName("actionType");
        writer.Write((int)actionType);
        writer.WritePropertyName("dest_X");
        // Values are rounded to two decimals by formatting and parsing back, so 1.236 is written
        // as 1.24. Start nudges markerDest, so saving after Start stores the nudged destination.
        writer.Write(double.Parse(markerDest.localPosition.x.ToString("0.00")));
        writer.WritePropertyName("dest_Y");
        writer.Write(double.Parse(markerDest.localPosition.y.ToString("0.00")));
        writer.WritePropertyName("start_X");
        writer.Write(double.Parse(markerStart.localPosition.x.ToString("0.00")));
        writer.WritePropertyName("start_Y");
        writer.Write(double.Parse(markerStart.localPosition.y.ToString("0.00")));
        writer.WritePropertyName("movedTime");
        writer.Write(double.Parse(movedTime.ToString("0.00")));
    }
}

/*
 * Drives the player character: a small state machine (READY, LIVE, LOST_CONTROL, DIE, CLEAR), its
 * Spine animations, and what happens each time the jump animation lands. Trigger callbacks keep
 * lists of the footholds, villains and flag objects currently overlapped, and the skeleton's
 * "Landing" event runs OnLanding, which reads those lists to trample, clear the stage or drown the
 * hero. Die either ends the game through PlayManager or, once per Init for some character types,
 * starts a timed revive chain of coroutines. Side and vector slips run as iTween value tweens
 * whose callbacks only compute an offset in Vec2_sideSlipValue; Hero itself never applies that
 * offset to its transform. SetBarrier, LostBarrier and Blink together decide whether a hit is
 * absorbed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Needs ani, colliders and shadow assigned, since Init, Die, SetState callers and the revive chain
/// use them without null checks.
/// </summary>
public class Hero : MonoBehaviour
{
    /// <summary>
    /// Spine skeleton whose AnimationState plays every hero animation and raises the "Landing" and
    /// "Top" events that HandleEvent turns into game logic.
    /// </summary>
    public Spine.Unity.SkeletonAnimation ani;

    [HideInInspector]
    public GameObject curEventFlag;
    [HideInInspector]
    public GameObject curBonusLine;
    [HideInInspector]
    public GameObject curGoldFish;
    [HideInInspector]
    public GameObject curCrevasse;
    [HideInInspector]
    public Vector2 slipDirection;
    [HideInInspector]
    public int curHP;

    /// <summary>
    /// Zeroed by every SetRun call.
    /// </summary>
    [HideInInspector]
    public float slidingSpeed;
    [HideInInspector]
    public float sideSlipVal;
    [HideInInspector]
    public float sideSlipValOri;
    [HideInInspector]
    public Vector2 Vec2_sideSlipValue;
    /// <summary>
    /// Hero position captured when a slip starts; side slips keep y at zero and only use x.
    /// </summary>
    [HideInInspector]
    public Vector2 Vec2_sideSlipOri;
    [HideInInspector]
    public Vector2 Vec2_slipDirection;

    /// <summary>
    /// Cleared on the next landing, which also restores jumpTimeScale and restarts the looping Jump
    /// animation.
    /// </summary>
    [HideInInspector]
    public bool whaleBust;
    [HideInInspector]
    public float curWhalePower;
    /// <summary>
    /// Raised by ExitSlideArea and lowered on every landing.
    /// </summary>
    [HideInInspector]
    public bool forceJump;
    [HideInInspector]
    public bool sideSlip;
    [HideInInspector]
    public bool vectorSlip;
    /// <summary>
    /// Copied from forceBackPower by CrashIceWall and zeroed on every landing.
    /// </summary>
    [HideInInspector]
    public float curForceBackPower;
    [HideInInspector]
    public bool wallSlip;
    private bool isRun;
    /// <summary>
    /// True while inside a DIVING_AREA trigger; a landing with any foothold in the list then drowns
    /// the hero at the first foothold checked.
    /// </summary>
    private bool inDivingArea;
    [HideInInspector]
    public bool isOnGround;
    [HideInInspector]
    public bool slidingStop;
    [HideInInspector]
    public bool isOnSlideExitArea;
    /// <summary>
    /// Set when a diving area is entered while grounded; it makes the revive drift sideways and
    /// empties the foothold list on return. Only Init resets it.
    /// </summary>
    [HideInInspector]
    public bool isDieFromSlideArea;
    /// <summary>
    /// A goal foothold of type slideArea clears the stage on landing only while this is true.
    /// </summary>
    [HideInInspector]
    public bool isGoalEnter;
    [HideInInspector]
    public System.Action slidingStopHandler;
    /// <summary>
    /// While set, landings start the OnActiveTiming loop instead of one trample notification.
    /// </summary>
    [HideInInspector]
    public Turtle mountedTurtle;
    /// <summary>
    /// While set, Update keeps tweening the hero inside the mouth it is parented to.
    /// </summary>
    [HideInInspector]
    public GameObject piercedSwordFish;
    /// <summary>
    /// True after a Landing event that leaves the hero airborne and not on a turtle; the "Top"
    /// event sets it back to false.
    /// </summary>
    [HideInInspector]
    public bool isJumpUp;

    /// <summary>
    /// Normal skeleton speed; whale landings, turtle dismount, revive and OnUpdateJumpTimeScale
    /// restore it after other speeds.
    /// </summary>
    public float jumpTimeScale = 1.087f;
    public GameObject prefFootPrint;

    public float slidingMaxSpeed = 12.0f;
    public float whaleJumpPower = 4.0f;
    public float sideSlipResistance = 15.0f;
    [HideInInspector]
    public float forceBackPower = 0.15f;
    [HideInInspector]
    public float slidingStopSpeed = 30.0f;
    [HideInInspector]
    public List<GameObject> curFootHold = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> curVillian = new List<GameObject>();

    private Vector3 footHoldPosition;

    /// <summary>
    /// Change it only through SetState, since the indicator side effects fire only there.
    /// </summary>
    private Hero.STATE heroState = STATE.READY;
    /// <summary>
    /// Until the first landing finishes, footprints and trample effects are skipped and
    /// OnSlidingAreaEnter does nothing.
    /// </summary>
    [HideInInspector]
    public bool isFirstStep = true;

    /// <summary>
    /// Number of hits that LostBarrier can still absorb; the barrier visual is only created in
    /// Init, so the count must be set before Init to show it.
    /// </summary>
    private int barrier;
    public GameObject prefBarrier;
    private GameObject barrierEffect;

    /// <summary>
    /// The skeleton's "root" bone, looked up only when a barrier visual exists; Update pins that
    /// visual to it.
    /// </summary>
    private Spine.Bone boneBody;

    /// <summary>
    /// Granted in Init to three character types and cleared by the first Revive, so at most one
    /// revive happens per Init.
    /// </summary>
    private bool isRevive;
    /// <summary>
    /// True from the start of the revive wait until the next landing.
    /// </summary>
    private bool isBeRevived;
    /// <summary>
    /// isOnGround as it was at the moment of death, saved before Die clears it; it picks the revive
    /// effect.
    /// </summary>
    private bool isDeadOnGround;

    public enum STATE
    {
        LIVE,
        DIE,
        LOST_CONTROL,
        CLEAR,
        READY
    };

    /// <summary>
    /// Only DIVING_WATER can lead to a revive; a diving death while pierced is rewritten to
    /// PIERCED, which ends the game.
    /// </summary>
    public enum DIE_TYPE
    {
        DIVING_WATER,
        FALL_IN_HOLE,
        BITTEN,
        EAT,
        CRASH_HURDLE,
        PRESS,
        PIERCED,
        TIME_OVER
    };

    /// <summary>
    /// Seconds LazyStarter keeps the hero without control before the first landing check.
    /// </summary>
    [HideInInspector]
    public float startDelayTime = 0.5f;

    /// <summary>
    /// Turned off on death, stage clear and the title screen; TriggerExit2D ignores exits while it
    /// is off.
    /// </summary>
    public GameObject colliders;

    /// <summary>
    /// While true, LostBarrier reports a hit as absorbed without using up a barrier.
    /// </summary>
    private bool isBlink = false;

    /// <summary>
    /// Loaded by LoadHeroData; slTime is the slip tween's duration and slDistance the base distance
    /// that both slip methods scale.
    /// </summary>
    [HideInInspector]
    public float slTime;
    [HideInInspector]
    public float slDistance;

    public GameObject shadow;

    public GameObject prefTrail;
    [HideInInspector]
    public GameObject trail;

    [HideInInspector]
    public bool lockVerticalMove = false;

    [HideInInspector]
    public bool lockHorizontalMove = false;

    /// <summary>
    /// Keeps OnActiveTiming to a single running loop however many landings start it.
    /// </summary>
    private bool isActiveTiming;


    /// <summary>
    /// Init runs before the event subscription; from then on every "Landing" event in any animation
    /// on ani runs OnLanding.
    /// </summary>
    private void Start()
    {
        Init();

        ani.state.Event += HandleEvent;
        ani.timeScale = jumpTimeScale;
    }

    /// <summary>
    /// After this, a landing with nothing re-added by TriggerStay2D finds both lists empty and
    /// drowns the hero.
    /// </summary>
    public void ClearCurrentObject()
    {
        curVillian.Clear();
        curFootHold.Clear();
        curEventFlag = null;
        curBonusLine = null;
        curGoldFish = null;
        curCrevasse = null;
    }

    /// <summary>
    /// Side effects fire only on a real change, so setting the current state again does nothing;
    /// LIVE resumes the indicator, DIE and CLEAR stop it, and all of these calls are skipped when
    /// PlayManager.instanceEnabled is false.
    /// </summary>
    public void SetState( STATE _state )
    {
        if (heroState != _state)
        {
            heroState = _state;
            switch( _state )
            {
                case STATE.LIVE:
                    if(PlayManager.instanceEnabled)
                    {
                        PlayManager.instance.ResumeIndicator();
                    }
                    break;
                case STATE.DIE:
                    if (PlayManager.instanceEnabled)
                    {
                        PlayManager.instance.StopIndicator();
                    }
                    break;
                case STATE.LOST_CONTROL:
                    break;
                case STATE.CLEAR:
                    if (PlayManager.instanceEnabled)
                    {
                        PlayManager.instance.StopIndicator();
                    }
                    break;
                case STATE.READY:
                    break;
                default:
                    break;
            }
        }
    }

    public STATE GetState()
    {
        return heroState;
    }

    public bool IsDie()
    {
        return heroState == STATE.DIE;
    }

    public bool IsClear()
    {
        return heroState == STATE.CLEAR;
    }

    public bool IsLive()
    {
        return heroState == STATE.LIVE;
    }

    public bool IsLostControl()
    {
        return heroState == STATE.LOST_CONTROL;
    }

    public bool IsBeRevived()
    {
        return isBeRevived;
    }


    /// <summary>
    /// Passing through LOST_CONTROL makes the later LIVE a real change, so ResumeIndicator runs
    /// even if the hero was already LIVE.
    /// </summary>
    public void ReStartReady()
    {
        SetState(STATE.LOST_CONTROL);
        colliders.SetActive(true);
        shadow.SetActive(true);
        ani.GetComponent<MeshRenderer>().sortingLayerName = "Hero";
        ani.state.ClearTracks();
        ani.state.SetAnimation(0, "Resurrection", false);
        SetState(STATE.LIVE);
    }

    /// <summary>
    /// The hero has no control for startDelayTime seconds, then one landing is evaluated where it
    /// stands before it becomes LIVE.
    /// </summary>
    public void GoHero()
    {
        StartCoroutine(LazyStarter(startDelayTime));
    }
    public void StopHero()
    {
        SetState(STATE.LOST_CONTROL);
        ani.state.SetAnimation(0, "Idle", true);
        SetState(STATE.READY);
    }

    /// <summary>
    /// Resets the per-run flags, picks a starting animation and state from the relay flag or the
    /// current scene, and grants the revive by character type. A relay start plays Goal_Start once
    /// and then loops Idle; the title scene loops Menu_Idle with colliders off and no control;
    /// every other scene loops Idle in READY with colliders on.
    /// </summary>
    public void Init(bool isRelayGame = false)
    {
        isGoalEnter = false;
        isOnGround = false;
        isRun = false;
        inDivingArea = false;

        isOnGround = false;
        slidingStop = false;
        slidingStopSpeed = 30.0f;
        isOnSlideExitArea = false;
        isDieFromSlideArea = false;
        isGoalEnter = false;
        

        slidingStopHandler = null;

        ani.gameObject.GetComponent<MeshRenderer>().sortingLayerName = "Hero";

        // Every landing, including the first one, adds one to this count.
        GameManager.instance.SetJumpCountAtThisPlay(0);

        GameSceneManager.TYPE gameType = GameSceneManager.GetCurrentScene();

        if(isRelayGame)
        {
            ani.state.SetAnimation(0, "Goal_Start", false);
            ani.state.AddAnimation(0, "Idle", true, 0.0f);
            SetState(STATE.READY);
            colliders.SetActive(true);
        }
        else
        {
            ani.state.ClearTracks();
            switch (gameType)
            {
                case GameSceneManager.TYPE.TITLE:
                    ani.state.SetAnimation(0, "Menu_Idle", true);
                    SetState(STATE.LOST_CONTROL);
                    if (colliders.activeSelf)
                    {
                        colliders.SetActive(false);
                    }
                    break;
                case GameSceneManager.TYPE.PLAY_GAME:
                    ani.state.SetAnimation(0, "Idle", true);
                    SetState(STATE.READY);
                    colliders.SetActive(true);
                    break;
                default:
                    ani.state.SetAnimation(0, "Idle", true);
                    SetState(STATE.READY);
                    colliders.SetActive(true);
                    break;
            }
        }

        // A new barrier visual is instantiated on each Init while barrier is above zero, parented
        // to the hero so Update can position it in local space.
        if(barrier > 0)
        {
            barrierEffect = Instantiate(prefBarrier, transform.position, Quaternion.identity);
            barrierEffect.transform.SetParent(this.gameObject.transform);

            boneBody = ani.Skeleton.FindBone("root");
        }

        if(Global.instance.characterType == DataType.HeroType.MALAMUTE || 
            Global.instance.characterType == DataType.HeroType.SNOWMAN ||
            Global.instance.characterType == DataType.HeroType.BLACK_PENGUIN)
        {
            isRevive = true;
        }
        else
        {
            isRevive = false;
        }

        isActiveTiming = false;
        isFirstStep = true;
    }

    public void MoveTo( Vector3 pos)
    {
        transform.position = pos;
    }
    

    /// <summary>
    /// The CenterPoint child is looked up once and cached on the foothold for later calls.
    /// </summary>
    public void MoveToIcebergCenter(FootHold obj )
    {
        if (obj == null)
        {
            EFDebug.LogError("MoveToIcebergCenter : obj is null");
            return;
        }

        if( obj.centerPoint == null )
        {
            obj.centerPoint = obj.transform.Find("CenterPoint");
        }

        transform.position = obj.centerPoint.position;
    }

    /// <summary>
    /// OnLanding runs while the state is still LOST_CONTROL, so the first landing is resolved
    /// before the hero becomes LIVE.
    /// </summary>
    IEnumerator LazyStarter(float delayTime)
    {
        SetState(STATE.LOST_CONTROL);
        yield return new WaitForSeconds(delayTime);
        OnLanding();
        SetState(STATE.LIVE);
    }

    /// <summary>
    /// Without table data the slip lasts 0.18 s and uses a base distance of 1.5 units.
    /// </summary>
    public void LoadHeroData()
    {
        CharacterData currentHeroData = DataManager.instance.userData.characterInven.GetCharacterTableData((int)Global.instance.characterType, 0);
        if (currentHeroData != null)
        {
            slTime = currentHeroData.slTime;
            slDistance = currentHeroData.slDistance;
        }
        else
        {
            slTime = 0.18f;
            slDistance = 1.5f;
        }
    }

    /// <summary>
    /// The barrier visual follows the root bone's world position and uses its x scale on both axes,
    /// so it stays uniform when the skeleton is flipped or stretched.
    /// </summary>
    void Update()
    {
        if (boneBody != null && barrierEffect != null)
        {
            barrierEffect.transform.localPosition = new Vector3(boneBody.WorldX, boneBody.WorldY, 0);
            barrierEffect.transform.localScale = new Vector3(boneBody.WorldScaleX, boneBody.WorldScaleX, 1);
        }

        if (piercedSwordFish)
        {
            // OnPierce parents the hero to the mouth, so this eases the hero toward the local
            // point (1, 0, 0) of the mouth each frame for as long as piercedSwordFish is set.
            iTween.MoveUpdate(gameObject, iTween.Hash("position", Vector3.zero + new Vector3(1.0f, 0, 0), "time", 2.0f, "islocal", true));
        }
    }

    /// <summary>
    /// Starts a run on a slide area, but only after the first landing and only when the hero is not
    /// already grounded.
    /// </summary>
    public void OnSlidingAreaEnter()
    {
        if (isFirstStep)
        {
            return;
        }

        if (isOnGround)
        {
            return;
        }

        // Touching the slide area while on its exit zone launches the hero instead of starting a
        // run: it is on the ground for that moment, which ExitSlideArea asks.
        if (isOnSlideExitArea)
        {
            isOnGround = true;
            ExitSlideArea();
            return;
        }

        // Running heroes draw on the "GroundHero" sorting layer; ExitSlideArea and revive switch
        // back to "Hero".
        isOnGround = true;
        SetRun(true);
        ani.gameObject.GetComponent<MeshRenderer>().sortingLayerName = "GroundHero";
    }

    /// <summary>
    /// Only a grounded hero can leave; SetSliding(false) also stops the trail and plays Jump, and
    /// forceJump stays raised until the next landing.
    /// </summary>
    public void ExitSlideArea()
    {
        if (isOnGround == false)
        {
            return;
        }

        ani.gameObject.GetComponent<MeshRenderer>().sortingLayerName = "Hero";

        isOnGround = false;
        SetSliding(false);
        forceJump = true;

        PlayManager.instance.OnTrampleHero();
    }
    
    /// <summary>
    /// The hero is parented to the mouth so it moves with the sword fish; a mounted turtle is grown
    /// to scale 2 and moved back under the villains parent so it is not carried along.
    /// </summary>
    public void OnPierce( GameObject mouth )
    {
        piercedSwordFish = mouth;
        SetState(STATE.LOST_CONTROL);

        ani.timeScale = 1.5f;
        transform.SetParent(mouth.transform);
        shadow.SetActive(false);

        if( mountedTurtle )
        {
            iTween.ScaleTo(mountedTurtle.gameObject, iTween.Hash("scale", new Vector3(2, 2, 1), "time", 0.5f, "easetype", "linear"));

            if (PlayManager.instanceEnabled)
            {
                if(PlayManager.instance.mapManager != null)
                {
                    if(PlayManager.instance.mapManager.villiansParent != null)
                    {
                        mountedTurtle.transform.SetParent(PlayManager.instance.mapManager.villiansParent);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Running loops "Run" with its sound; any call with false plays the looping Jump animation
    /// instead.
    /// </summary>
    public void SetRun( bool _isRun )
    {
        slidingSpeed = 0.0f;
        isRun = _isRun;

        if (isRun)
        {
            AudioManager.instance.Play("SOUND_EF_RUN", null);
            ani.state.SetAnimation(0, "Run", true);
        }
        else
        {
            ani.state.SetAnimation(0, "Jump", true);
        }
    }

    /// <summary>
    /// Sliding plays "Roll" once and then loops "Slide"; stopping clears all tracks, marks the hero
    /// airborne and loops Jump.
    /// </summary>
    public void SetSliding( bool isSlide )
    {
        isRun = false;
        if (isSlide)
        {
            SetSnowTrail(true);
            ani.state.SetAnimation(0, "Roll", false);
            ani.state.AddAnimation(0, "Slide", true, 0.0f);
        }
        else
        {
            SetSnowTrail(false);
            isOnGround = false;

            ani.state.ClearTracks();
            ani.state.SetAnimation(0, "Jump", true);
        }
    }

    /// <summary>
    /// At most one trail exists at a time. When stopped it is moved under the footholds parent when
    /// one exists, otherwise to the scene root, so it stays behind while it is destroyed after 1
    /// second.
    /// </summary>
    public void SetSnowTrail(bool _isTrail )
    {
        if(_isTrail && trail == null)
        {
            trail = Instantiate(prefTrail, transform.position, Quaternion.identity);
            trail.transform.SetParent(this.gameObject.transform);
        }
        else if(!_isTrail && trail != null)
        {
            if (PlayManager.instanceEnabled && PlayManager.instance.mapManager != null && PlayManager.instance.mapManager.footHoldsParent != null)
            {
                trail.transform.SetParent(PlayManager.instance.mapManager.footHoldsParent);
            }
            else
            {
                trail.transform.SetParent(null);
            }

            Destroy(trail, 1);
            trail = null;
        }
    }

    public void SetJump()
    {
        isRun = false;
        isOnGround = false;
        ani.state.SetAnimation(0, "Jump", true);
    }

    /// <summary>
    /// "Landing" resolves the landing first, then records whether the hero is still rising; "Top"
    /// marks the peak of the jump.
    /// </summary>
    private void HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "Landing")
        {
            OnLanding();
            if(isOnGround || mountedTurtle != null)
            {
                isJumpUp = false;
            }
            else
            {
                isJumpUp = true;
            }
        }
        else if (e.Data.Name == "Top")
        {
            isJumpUp = false;
        }
    }

    /// <summary>
    /// Resolves one landing in order: jump count, flag triggers, whale reset, foothold checks
    /// (drowning, footprints, goal), trample of the newest villain, then the trample notification
    /// or the turtle loop. Returning early for a goal skips the later steps, including isFirstStep
    /// = false.
    /// </summary>
    public void OnLanding()
    {
        GameManager.instance.SetJumpCountAtThisPlay(GameManager.instance.GetJumpCountAtThisPlay() + 1);

        // After a stage clear, landings only add to the jump count.
        if (IsClear())
        {
            return;
        }

        if (IsBeRevived())
        {
            isBeRevived = false;
        }

        if (curEventFlag)
        {
            curEventFlag.GetComponent<EventFlag>().OnFlagOn();
        }

        if (curBonusLine)
        {
            curBonusLine.GetComponent<BonusScoreLine>().OnFlagOn();
        }

        if (curGoldFish)
        {
            curGoldFish.GetComponent<EventFlag>().OnFlagOn();
        }

        if(whaleBust)
        {
            whaleBust = false;
            ani.timeScale = jumpTimeScale;
            ani.state.SetAnimation(0, "Jump", true);
        }

        forceJump = false;
        curForceBackPower = 0.0f;

        // Open water: with no foothold and no villain underfoot the hero drowns; a villain alone,
        // such as a seal, is enough to stand on.
        if (curFootHold.Count <= 0)
        {
            if(curVillian.Count <= 0)
            {
                Die(DIE_TYPE.DIVING_WATER);
            }
        }
        else
        {
            bool isOnFootHold = false;
            bool isFootPrint = false;

            // The diving area check sits inside the loop, so with inDivingArea set the hero drowns
            // at the first foothold, before any of them is trampled.
            for ( int i = 0; i < curFootHold.Count; ++i)
            {
                FootHold curHold = curFootHold[i].GetComponent<FootHold>();
                FootHold.TYPE type = curHold.type;

                if (inDivingArea)
                {
                    Die(DIE_TYPE.DIVING_WATER);
                    return;
                }

                bool isGoal = curHold.isGoal;
                // The hero counts as standing if any of the footholds accepts the trample; each
                // foothold's OnTrampleFootHold is called, up to the one where the loop returns.
                isOnFootHold |= curHold.OnTrampleFootHold();

                // Effects are skipped over a crevasse and on the first step; the trample effect
                // spawns once per landing while the ice sound plays once for each foothold.
                if (curHold != null && curCrevasse == null)
                {
                    // 첫발 안찍어지게.
                    if(isFirstStep == false)
                    {
                        // 한번만 찍히도록 체크.
                        if (isFootPrint == false)
                        {
                            isFootPrint = true;
                            GameObject fxTrample = Instantiate(FxManager.instance.prefFxTrample);
                            fxTrample.transform.position = transform.position;
                        }

                        if(type == FootHold.TYPE.icebergTrap)
                        {
                            AudioManager.instance.Play("SOUND_EF_ICEBREAK", null);
                        }
                        else
                        {
                            AudioManager.instance.Play("SOUND_EF_ICEJUMP", null);
                        }

                        bool isIceBerg = false;
                        // Only the iceberg types listed here get a footprint mask; other foothold
                        // types play only the sound.
                        switch(type)
                        {
                            case FootHold.TYPE.iceberg:
                            case FootHold.TYPE.icebergMoveH:
                            case FootHold.TYPE.icebergMoveV:
                            case FootHold.TYPE.icebergMoveShuttleH:
                            case FootHold.TYPE.icebergMoveShuttleV:
                            case FootHold.TYPE.icebergMoveOneWayH:
                            case FootHold.TYPE.icebergMoveOneWayV:
                                isIceBerg = true;
                                break;
                        }
                        
                        if (isIceBerg)
                        {
                            // The footprint is parented to the iceberg so it moves with it, copies
                            // the iceberg's scale for the mask, is centered on the hero's position
                            // and is destroyed after 3 seconds.
                            GameObject obj = Instantiate(prefFootPrint, curHold.transform.position, Quaternion.identity);

                            Mask_IceBergAll maskAll = obj.GetComponent<Mask_IceBergAll>();
                            maskAll.curMaskID = curHold.GetComponent<IceBerg>().maskType;
                            obj.transform.SetParent(curHold.transform);
                            maskAll.scaleOfParent.x = curHold.transform.localScale.x;
                            maskAll.scaleOfParent.y = curHold.transform.localScale.y;
                            maskAll.maskTarget.transform.position = transform.position;
                            Destroy(obj, 3.0f);

                            // 오브젝트 초기화.
                            maskAll.maskTarget.GetComponent<IceCrack>().SetBone(curHold.GetComponent<IceBerg>());
                        }
                    }
                }
                
                // A slideArea goal clears only once isGoalEnter is set; any other goal clears at
                // once and parents the hero to the foothold so it rides along.
                if(isGoal)
                {
                    if (curHold.type == FootHold.TYPE.slideArea)
                    {
                        if (isGoalEnter)
                        {
                            StageClear();
                            return;
                        }
                    }
                    else
                    {
                        StageClear();
                        transform.SetParent(curHold.transform);
                        return;
                    }
                }
            }

            if( isOnFootHold)
            {
                // Jump is restarted only when the skeleton reports no animation or one of the
                // start, idle or revive animations, so a running Run, Slide or Ride_Turtle is left
                // alone.
                if(ani.state == null || ani.state.ToString() == "<none>" || ani.state.ToString() == "Idle" || ani.state.ToString() == "Resurrection" || ani.state.ToString() == "Goal_Start")
                {
                    ani.state.SetAnimation(0, "Jump", true);
                }
            }

            // Footholds were present but none accepted the trample, so without a villain underfoot
            // the hero drowns.
            if(!isOnFootHold)
            {
                if( curVillian.Count <= 0)
                {
                    Die(DIE_TYPE.DIVING_WATER);
                }
            }
        }

        // Only the villain added last is trampled on each landing.
        if ( curVillian.Count > 0 )
        {
            if(ani.state == null || ani.state.ToString() == "<none>" || ani.state.ToString() == "Idle" || ani.state.ToString() == "Resurrection")
            {
                ani.state.SetAnimation(0, "Jump", true);

            } 

            GameObject villian = curVillian[ curVillian.Count - 1];
            switch( villian.name )
            {
                // An IceBergSeal leaves the list after its trample, while seals stay listed; a
                // Shark is never trampled here.
                case "IceBergSeal": villian.GetComponent<IceBergSeal>().OnTrample(); curVillian.Remove(villian); break;
                case "Seal_Sleep":
                case "Seal_Run": villian.GetComponent<Seal>().OnTrample(); break;
                case "Shark": break;
                default:
                    if (villian.GetComponent<Villian>() != null)
                    {
                        villian.GetComponent<Villian>().OnTrample(); break;
                    }
                    break;
            }
        }

        // The else branch also runs when the hero is dead or grounded, but OnActiveTiming loops
        // only while a turtle is mounted and ends at once otherwise.
        if (mountedTurtle == null && IsDie() == false && isOnGround == false)
        {
            PlayManager.instance.OnTrampleHero();
        }
        else
        {
            StartCoroutine(OnActiveTiming());
        }
        
        isFirstStep = false;
    }

    /// <summary>
    /// While mounted, calls OnTrampleHero every 1.4 s, first at once; the flag stops a second loop
    /// from starting on later landings.
    /// </summary>
    IEnumerator OnActiveTiming()
    {
        if (isActiveTiming)
        {
            yield break;
        }

        isActiveTiming = true;
        while (mountedTurtle != null)
        {
            PlayManager.instance.OnTrampleHero();
            yield return new WaitForSeconds(1.4f);
        }

        isActiveTiming = false;
    }

    /// <summary>
    /// Ignored once dead or after a stage clear, so only the first cause of death counts.
    /// </summary>
    public void Die(DIE_TYPE type, GameObject murder = null )
    {
        if (IsDie())
            return;

        if (IsClear())
        {
            return;
        }

        if (colliders.activeSelf)
        {
            colliders.SetActive(false);
        }

        
        // Saved here because isOnGround is cleared on the next lines and SetSliding(false) also
        // clears it.
        isDeadOnGround = isOnGround;

        isRun = false;
        isOnGround = false;
        ani.state.ClearTracks();
        shadow.SetActive(false);
        
        // A time-over death keeps the trail and skips the Jump animation, since its case freezes
        // the skeleton with timeScale 0.
        if (type != DIE_TYPE.TIME_OVER)
        {
            SetSliding(false);
        }

        switch (type)
        {
            case DIE_TYPE.DIVING_WATER:
            case DIE_TYPE.PIERCED:
                // Being pierced turns a diving death into PIERCED; the revive check below accepts
                // only DIVING_WATER, so such a death ends the game.
                if (piercedSwordFish != null)
                {
                    type = DIE_TYPE.PIERCED;
                }
                ani.state.SetAnimation(0, "Sink", false);
                ani.GetComponent<MeshRenderer>().sortingLayerName = "Surface";

                GameObject obj = Instantiate(FxManager.instance.prefFxSplash);
                obj.transform.position = transform.position;
                AudioManager.instance.Play("SOUND_EF_DROWN", null);
                break;
            case DIE_TYPE.FALL_IN_HOLE:
                AudioManager.instance.Play("SOUND_EF_CREVAS", null);
                ani.state.SetAnimation(0, "Die_Crevasse", false);
                break;
            case DIE_TYPE.BITTEN:
                break;
            case DIE_TYPE.EAT:
                // The skeleton is hidden; Revive switches it back on.
                ani.state.ClearTracks();
                ani.gameObject.SetActive(false);

                if( mountedTurtle )
                {
                    Destroy(mountedTurtle.gameObject);
                }
                break;
            case DIE_TYPE.CRASH_HURDLE:
                AudioManager.instance.Play("SOUND_EF_TREE", null);
                ani.state.ClearTracks();
                break;
            case DIE_TYPE.PRESS:
                AudioManager.instance.Play("SOUND_EF_SNOW", null);
                ani.state.SetAnimation(0, "Die_Iceball", false);
                break;
            case DIE_TYPE.TIME_OVER:
                ani.timeScale = 0;
                break;
            default:
                break;
        }

        mountedTurtle = null;
        piercedSwordFish = null;

        // In a bonus stage the BonusGameManager is stopped and its camera reversed, the same calls
        // StageClear makes.
        if(PlayManager.instance.stageKind == STAGE_KIND.BONUS_STAGE)
        {
            BonusGameManager.instance.SetStop(true);

            BonusGameManager.instance.CameraReverse();
        }

        SetState(STATE.DIE);

        // For example, a hero with the revive who drowns at x = -1.2 after entering a diving area
        // while grounded revives and drifts to x = -1.7 over 2 s; at x exactly 0 it stays put.
        if (isRevive && type == DIE_TYPE.DIVING_WATER)
        {
            Revive();

            if(isDieFromSlideArea)
            {
                Vector3 pos = transform.position;
                if( transform.position.x < 0 )
                {
                    pos = new Vector3(transform.position.x - 0.5f, transform.position.y, transform.position.z);
                }
                else if( transform.position.x > 0)
                {
                    pos = new Vector3(transform.position.x + 0.5f, transform.position.y, transform.position.z);
                }
                iTween.MoveTo(this.gameObject, iTween.Hash("position", pos, "time", 2.0f, "easetype", "linear"));
            }
        }
        else
        {
            PlayManager.instance.SetGameStatus(PlayManager.STATE.GAME_OVER);
        }
    }

    /// <summary>
    /// Switches the game back to PLAY while the hero is dead and hidden, moves it under the hero
    /// loader with no rotation, and uses up the revive and one barrier. The renderer stays off
    /// until Blink in _ReviveJump, whose last step enables it.
    /// </summary>
    public void Revive()
    {
        ani.GetComponent<MeshRenderer>().enabled = false;
        PlayManager.instance.SetGameStatus(PlayManager.STATE.PLAY);
        ani.gameObject.SetActive(true);
        ani.timeScale = jumpTimeScale;

        if( PlayManager.instanceEnabled)
        {
            if(PlayManager.instance.heroLoader != null)
            {
                transform.SetParent(PlayManager.instance.heroLoader.transform);
            }
        }
        
        transform.localRotation = Quaternion.Euler(Vector3.zero);

        if (mountedTurtle && PlayManager.instanceEnabled)
        {
            if (PlayManager.instance.mapManager != null)
            {
                if (PlayManager.instance.mapManager.villiansParent != null)
                {
                    mountedTurtle.transform.SetParent(PlayManager.instance.mapManager.villiansParent);
                }
            }
            
        }

        isRevive = false;
        LostBarrier();

        // 부활 대기중
        StartCoroutine(_Revive());
    }

    /// <summary>
    /// Timeline: the revive effect appears 1 s after Revive, and _ReviveJump gives control back 1 s
    /// after that, about 2 s after death.
    /// </summary>
    IEnumerator _Revive()
    {
        isBeRevived = true;

        if (GameManager.instance.options.tiltMode == GameOptions.TILT_MODE.JOYSTICK)
        {
            PlayManager.instance.joyStick.SetActive(true);
        }
        else
        {
            PlayManager.instance.joyStick.SetActive(false);
        }

                    

        yield return new WaitForSeconds(1.0f);
        
        GameObject obj = null;
        // The ground effect is used when the hero died while running on a slide area.
        if (isDeadOnGround)
        {
            obj = Instantiate(FxManager.instance.prefFxReviveGround);
        }
        else
        {
            obj = Instantiate(FxManager.instance.prefFxRevive);
        }
        obj.transform.position = this.transform.position;

        StartCoroutine(_ReviveJump());   
        AudioManager.instance.Play("SOUND_EF_RESPAWN", null);
    }

    /// <summary>
    /// Restores the live flags, colliders and shadow before the Resurrection animation, so the next
    /// landing is judged on fresh trigger data. The villain list is always emptied, the foothold
    /// list only after a slide-area death.
    /// </summary>
    IEnumerator _ReviveJump()
    {
        yield return new WaitForSeconds(1.0f);

        if (PlayManager.instanceEnabled)
        {
            PlayManager.instance.ResumeIndicator();
            
        }
        isRun = false;
        isOnGround = false;
        inDivingArea = false;
        colliders.SetActive(true);
        shadow.SetActive(true);
        SetState(STATE.LIVE);

        if (isDieFromSlideArea)
        {
            curFootHold.Clear();
        }

        curVillian.Clear();

        if (PlayManager.instance.stageKind == STAGE_KIND.BONUS_STAGE)
        {
            BonusGameManager.instance.SetStop(false);
        }

        ani.state.SetAnimation(0, "Resurrection", false);
        ani.GetComponent<MeshRenderer>().sortingLayerName = "Hero";

        GameObject obj = Instantiate(FxManager.instance.prefFxSplash);
        obj.transform.position = this.transform.position;

        // 부활후 깜빡임.
        Blink(2);
    }

    /// <summary>
    /// Once the state is CLEAR, Die and most of OnLanding return at once, and the Goal animation
    /// plays with colliders off.
    /// </summary>
    public void StageClear()
    {
        SetSnowTrail(false);
        AudioManager.instance.Play("SOUND_EF_GOAL", null);
        if (PlayManager.instance.stageKind == STAGE_KIND.BONUS_STAGE)
        {
            BonusGameManager.instance.SetStop(true);
            BonusGameManager.instance.CameraReverse();
        }

        PlayManager.instance.SetGameStatus( PlayManager.STATE.STAGE_CLEAR );
        SetState(STATE.CLEAR);

        shadow.SetActive(false);
        ani.state.SetAnimation(0, "Goal", false);

        if(colliders.activeSelf)
        {
            colliders.SetActive(false);
        }
    }

    // 2D ON TRIGGER ENTER
    public void TriggerEnter2D(Collider2D _collision)
    {
        switch (_collision.tag)
        {
            case "FOOTHOLD":
                if (curFootHold.Contains(_collision.gameObject) == false)
                {
                    curFootHold.Add(_collision.gameObject);
                }
                break;
            case "DIVING_AREA":
                inDivingArea = true;

                if (isOnGround )
                {
                    isDieFromSlideArea = true;
                    Die(DIE_TYPE.DIVING_WATER);
                }
                break;
            case "SEAL":
                if (curVillian.Contains(_collision.gameObject) == false)
                {
                    if (_collision.GetComponent<Seal>().state != Seal.STATE.DIVE)
                    {
                        curVillian.Add(_collision.gameObject);
                    }
                }

                break;
            case "FLOATING_VILLIAN":
                if( _collision.name == "Shark" )
                {
                    break;
                }

                if (curVillian.Contains(_collision.gameObject) == false)
                {
                    curVillian.Add(_collision.gameObject);
                }
                break;
            case "EVENTFLAG":
                curEventFlag = _collision.gameObject;
                break;
            case "BONUS_SCORE_LINE":
                curBonusLine = _collision.gameObject;
                break;
            case "GOLD_FISH":
                curGoldFish = _collision.gameObject;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Exits that arrive while the colliders are off are ignored, so the lists keep their contents
    /// after death or clear; leaving the "LIVE_ZONE" trigger counts as drowning.
    /// </summary>
    public void TriggerExit2D(Collider2D _collision)
    {
        if( colliders.activeSelf == false)
        {
            return;
        }

        switch (_collision.tag)
        {
            case "FOOTHOLD":
                if (curFootHold.Contains(_collision.gameObject))
                {
                    curFootHold.Remove(_collision.gameObject);
                }
                break;
            case "DIVING_AREA":
                inDivingArea = false;
                break;
            case "SEAL":
                if (curVillian.Contains(_collision.gameObject))
                {
                    curVillian.Remove(_collision.gameObject);
                }
                break;
            case "FLOATING_VILLIAN":
                if (curVillian.Contains(_collision.gameObject))
                {
                    curVillian.Remove(_collision.gameObject);
                }
                break;
            case "EVENTFLAG":
                if (curEventFlag == _collision.gameObject)
                {
                    curEventFlag = null;
                }
                break;
            case "BONUS_SCORE_LINE":
                if (curBonusLine == _collision.gameObject)
                {
                    curBonusLine = null;
                }
                break;
            case "GOLD_FISH":
                if (curGoldFish == _collision.gameObject)
                {
                    curGoldFish = null;
                }
                break;
            case "LIVE_ZONE":
                Die(DIE_TYPE.DIVING_WATER);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only footholds are re-added here.
    /// </summary>
    public void TriggerStay2D(Collider2D _collision)
    {
        switch (_collision.tag)
        {
            case "FOOTHOLD":
                if (curFootHold.Contains(_collision.gameObject) == false)
                {
                    // A foothold left out of the list (cleared on revive) is added again; only a
                    // diving seal is kept out.
                    if (_collision.GetComponent<Seal>() == null || _collision.GetComponent<Seal>().state != Seal.STATE.DIVE)
                    {
                        curFootHold.Add(_collision.gameObject);
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The turtle is parented to the hero and its own tweens are stopped. A hero beyond x = ±3
    /// loses control and slides back to the edge, e.g. x = 4.2 moves to 3.0 over 0.5 s, and iTween
    /// then calls RecoveryControl by name.
    /// </summary>
    public void OnMountedTurtle( Turtle _turtle )
    {
        ani.timeScale = 1.0f;
        ani.state.SetAnimation(0, "Ride_Turtle", true);

        AudioManager.instance.Play("SOUND_EF_TURTLE", null);
        _turtle.gameObject.transform.SetParent(this.gameObject.transform);
        mountedTurtle = _turtle;

        iTween.Stop(_turtle.gameObject);

        if ( transform.position.x > 3.0f || transform.position.x < -3.0f)
        {
            SetState(STATE.LOST_CONTROL);
            iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(transform.position.x > 3.0f ? 3.0f : -3.0f, transform.position.y, transform.position.z), "time", 0.5f, "easetype", "linear", "oncomplete", "RecoveryControl"));
        }
    }

    public void CrushFront()
    {
        ani.state.SetAnimation(0, "Crush_Front", false);
        ani.state.AddAnimation(0, "Slide", true, 0.0f);
    }

    /// <summary>
    /// Called by name as the iTween oncomplete of OnMountedTurtle, so the name must stay in step
    /// with that string.
    /// </summary>
    public void RecoveryControl()
    {
        SetState(STATE.LIVE);
    }

    /// <summary>
    /// Only the turtle currently mounted is released; it goes back under the villains parent (or
    /// the scene root when there is no map manager) and grows to scale 2.
    /// </summary>
    public void OnDismountedTurtle( Turtle _turtle )
    {
        if (_turtle == mountedTurtle)
        {
            AudioManager.instance.Play("SOUND_EF_TURTLECRASH", null);
            ani.state.SetAnimation(0, "Jump", true);
            ani.timeScale = jumpTimeScale;

            if( PlayManager.instance.mapManager != null)
            {
                mountedTurtle.gameObject.transform.SetParent(PlayManager.instance.mapManager.villiansParent);
            }
            else
            {
                mountedTurtle.gameObject.transform.SetParent( null );
            }
            

            iTween.ScaleTo(mountedTurtle.gameObject, iTween.Hash("scale", new Vector3(2, 2, 1), "time", 0.5f, "easetype", "linear"));
            mountedTurtle = null;
        }
    }

    

    /// <summary>
    /// Distance is divided by 15 and halved for the polar bear, then scaled by slDistance. For
    /// example, distance 30 with slDistance 1.5 gives 2 × 1.5 = 3.0 units, or 1.5 for the polar
    /// bear, tweened from 0 with easeOutQuad over slTime.
    /// </summary>
    public void OnSideSlip( Vector2 direction, float distance, bool isWall = false )
    {
        distance = distance / 15.0f;

        wallSlip = isWall;

        float exceptionValue = 0;

        if (Global.instance.characterType == DataType.HeroType.POLAR_BEAR )
        {
            exceptionValue = 50;
        }

        float multipleValue = 1.0f;

        if (exceptionValue != 0)
        {
            multipleValue -= exceptionValue * 0.01f;
        }

        sideSlip = true;
        Vec2_slipDirection = direction;

        Vec2_sideSlipValue = new Vector2(0, 0);
        Vec2_sideSlipOri = new Vector2(this.gameObject.transform.position.x, 0);

        float valY = slDistance * multipleValue * distance;
        
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", valY, "onupdate", "OnUpdateSlip", "oncomplete", "OnCompleteSlip", "easetype" , "easeOutQuad", "time", slTime));
        
        // 측면슬라이딩 하면서 점프했다가 강제스핀 들어오는 경우 체크
        string state = ani.state.ToString();
        // The crash animation and the following Slide loop play only when the skeleton reports
        // something other than Run, Roll or Jump.
        if (state != "Run" && state != "Roll" && state != "Jump")
        {
            if (direction.x < 0)
            {
                ani.state.SetAnimation(0, "Crush_Left", false);
            }
            else
            {
                ani.state.SetAnimation(0, "Crush_Right", false);
            }
            ani.state.AddAnimation(0, "Slide", true, 0.0f);
        }
    }

    /// <summary>
    /// Target x is start x plus tween value times direction x, minus the current x. For example,
    /// start 1.0, direction x -1 and value 2 give a target of -1.0; with the hero at 0.2 the offset
    /// is -1.2.
    /// </summary>
    void OnUpdateSlip( float _slipVal )
    {
        Vec2_sideSlipValue.x = Vec2_sideSlipOri.x + _slipVal * Vec2_slipDirection.x - transform.position.x;
        Vec2_sideSlipValue.y = 0;
    }
    /// <summary>
    /// Ends a side slip and clears the wall flag set by OnSideSlip.
    /// </summary>
    void OnCompleteSlip()
    {
        sideSlipVal = 0;
        sideSlip = false;
        wallSlip = false;
    }

    /// <summary>
    /// Works like OnSideSlip on both axes: distance is divided by 6 rather than 15, and no crash
    /// animation plays.
    /// </summary>
    public void OnVectorSlip(Vector2 direction, float distance)
    {
        distance = distance / 6.0f;

        float exceptionValue = 0;

        if (Global.instance.characterType == DataType.HeroType.POLAR_BEAR)
        {
            exceptionValue = 50;
        }

        float multipleValue = 1.0f;

        if (exceptionValue != 0)
        {
            multipleValue -= exceptionValue * 0.01f;
        }

        vectorSlip = true;
        Vec2_slipDirection = direction;

        Vec2_sideSlipValue = new Vector2(0, 0);
        Vec2_sideSlipOri = new Vector2(this.gameObject.transform.position.x, this.gameObject.transform.position.y);

        float valY = slDistance * multipleValue * distance;

        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", valY, "onupdate", "OnUpdateVectorSlip", "oncomplete", "OnCompleteVectorSlip", "easetype", "easeOutQuad", "time", slTime));
    }

    /// <summary>
    /// Same offset rule as OnUpdateSlip, applied to y as well, from the start position captured
    /// with both coordinates.
    /// </summary>
    void OnUpdateVectorSlip(float _slipVal)
    {
        Vec2_sideSlipValue.x = Vec2_sideSlipOri.x + _slipVal * Vec2_slipDirection.x - transform.position.x;
        Vec2_sideSlipValue.y = Vec2_sideSlipOri.y + _slipVal * Vec2_slipDirection.y - transform.position.y;
    }

    void OnCompleteVectorSlip()
    {
        sideSlipVal = 0;
        vectorSlip = false;
    }

    /// <summary>
    /// Sets the count only; the barrier visual appears on the next Init.
    /// </summary>
    public void SetBarrier( int count = 1)
    {
        barrier = count;
    }

    /// <summary>
    /// Returns true when the hit is absorbed. While blinking, hits are absorbed without using up a
    /// barrier; otherwise one barrier is used and the visual is hidden at the first use, even if
    /// more remain.
    /// </summary>
    public bool LostBarrier()
    {
        if(isBlink)
        {
            return true;
        }

        if( barrier > 0 )
        {
            if( barrierEffect )
            {
                barrierEffect.SetActive(false);
                
            }
            barrier--;
            return true;
        }

        return false;
    }

    public void Blink(float _time = 2.0f)
    {
        isBlink = true;
        StartCoroutine(_Blink(_time));
    }

    /// <summary>
    /// The renderer alternates off for about 0.067 s and on for 0.2 s, starting with off. Blink(2)
    /// runs 8 off and 8 on phases, about 2.13 s, before isBlink clears and the renderer is forced
    /// on.
    /// </summary>
    public IEnumerator _Blink(float blinkSeconds)
    {
        bool isEnable = true;

        float blinkOneTime = 0.2f;

        while (blinkSeconds > 0)
        {
            isEnable = !isEnable;
            ani.GetComponent<MeshRenderer>().enabled = isEnable;

            float _time = blinkOneTime;

            if (isEnable == false)
            {
                _time = blinkOneTime / 3.0f;
            }

            yield return new WaitForSeconds(_time);

            blinkSeconds -= _time;
        }

        isBlink = false;
        ani.GetComponent<MeshRenderer>().enabled = true;
    }


    /// <summary>
    /// The power stays in effect until the next landing zeroes it.
    /// </summary>
    public void CrashIceWall()
    {
        curForceBackPower = forceBackPower;
    }

    /// <summary>
    /// The argument is not read; the skeleton speed is simply reset to jumpTimeScale.
    /// </summary>
    public void OnUpdateJumpTimeScale(float val)
    {
        ani.timeScale = jumpTimeScale;
    }

    public float GetJumpTimeScale()
    {
        return jumpTimeScale;
    }
}

/*
 * Runs a seal that sleeps or runs toward +y. A seal is woken by the hero or by a moving seal,
 * pushed sideways by collisions, and destroyed after a dive clip once it touches a DIVING_AREA.
 * Each frame Update builds the movement from two parts: a forward run chosen by state, and a
 * sideways slip. OnVectorSlip starts that slip and an iTween value tween fades it out. Hero hits
 * push the seal and the hero apart. Seal hits push only this seal, and crab hits kill the crab.
 * Pause and Resume save and restore the state.
 */
using UnityEngine;
using LitJson;

public class Seal : SlidingAreaObject
{
	public enum STATE
	{
		IDLE,
		SLEEP,
		WAKEUP,
		RUN_WAIT,
		RUN,
		DIVE,
		NONE
	}

	public STATE state;
	/// <summary>
	/// Holds the state saved by Pause for Resume to restore.
	/// </summary>
	private STATE pauseState;
	public float runSpeed;

	public float sideSlipDist;

	/// <summary>
	/// This is the current sideways speed, and a nonzero value replaces dir.x in Update.
	/// sideSlipValOri is its starting value, which the tween scales down.
	/// </summary>
	private float sideSlipVal;
	private float sideSlipValOri;

	public Seal()
	{
		state = STATE.SLEEP;
		runSpeed = 1f;
		sideSlipDist = 7f;
		pauseState = STATE.IDLE;
	}

	public void Flip()
	{
		if (state == STATE.DIVE) {
			return;
		}

		ani.skeleton.FlipX = !ani.skeleton.FlipX;
	}

	private void Start()
	{
		// The type loaded by SetData picks the starting state. Any other type is turned into a
		// sleeping seal. A seal_run seal that is already in RUN is left running.
		switch(type) {
		case TYPE.seal_sleep:
			state = STATE.SLEEP;
			ani.state.SetAnimation(0, "Sleep", true);
			break;
		case TYPE.seal_run:
			if (state == STATE.RUN) {
				break;
			}
			state = STATE.RUN_WAIT;
			ani.state.SetAnimation(0, "Run", true);
			break;
		default:
			state = STATE.SLEEP;
			type = SlidingAreaObject.TYPE.seal_sleep;
			ani.state.SetAnimation(0, "Sleep", true);
			break;
		}

		// On the Sink animation event the seal moves to the Surface sorting layer and a splash is
		// spawned at its position.
		ani.state.Event += HandleEvent;
	}

	private void HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
	{
		if (e.Data.Name == "Sink") {
			ani.GetComponent<MeshRenderer>().sortingLayerName = "Surface";

			GameObject go = (GameObject)Instantiate(FxManager.instance.prefFxSplash);
			go.transform.position = this.gameObject.transform.position;
		}
	}

	private void Update()
	{
		Vector2 dir = Vector2.zero;
		switch (state) {
		case STATE.IDLE:
			break;
		case STATE.SLEEP:
			break;
		case STATE.WAKEUP:
			// 재활성화시 실행하지 않도록 함.
			if (ani.state.ToString() != "Start" && ani.state.ToString() != "Crush") {
				RunStart();
			}
			Run(ref dir, runSpeed);
			break;
		case STATE.RUN_WAIT:
			break;
		case STATE.RUN:
			Run(ref dir, runSpeed);
			break;
		case STATE.DIVE:
			// During a dive, speed decays 2% per frame down to a floor of 1. For example, 3
			// reaches 1 after about 55 frames, and the change to runSpeed stays.
			if (runSpeed <= 1f) {
				runSpeed = 1f;
			} else {
				runSpeed *= 0.98f;
			}

			Run(ref dir, runSpeed);
			break;
		default:
			break;
		}

		// SideSlip assigns dir.x rather than adding to it, so sideways motion comes only from the
		// slip.
		if (sideSlipVal != 0) {
			SideSlip(ref dir);
		}

		transform.Translate(dir * Time.deltaTime);
	}

	private void Run(ref Vector2 dir, float speed)
	{
		// With an enabled PlayManager the seal advances only during PLAY while the hero is LIVE.
		// Without one it always advances.
		if (PlayManager.instanceEnabled == true) {
			if (PlayManager.instance.GetGameStatus() != PlayManager.STATE.PLAY) {
				return;
			}

			// play
			if (PlayManager.instance.hero.GetState() != Hero.STATE.LIVE) {
				return;
			}
		}
		dir.y += speed;
	}

	public void RunStart()
	{
		state = STATE.RUN;
		ani.state.SetAnimation(0, "Run", true);
	}

	public void Stop()
	{
		state = STATE.IDLE;
	}

	public void Pause()
	{
		pauseState = state;

		// A diving seal keeps moving through Pause so its dive continues. Resume restores whatever
		// state was saved.
		if (state != STATE.DIVE) {
			state = STATE.IDLE;
		}
	}

	public void Resume()
	{
		state = pauseState;
	}

	public void Dive(bool isFall)
	{
		// Dive runs once per seal, and the disabled collider stops further triggers.
		if (state == STATE.DIVE) {
			return;
		}
		state = STATE.DIVE;

		gameObject.GetComponent<CircleCollider2D>().enabled = false;
		if (isFall) {
			// For a fall, the skeleton faces flipped when the seal is right of x 0.
			bool isFlip = (gameObject.transform.position.x > 0) ? true : false;
			ani.skeleton.flipX = isFlip;
			ani.state.SetAnimation(0, "Fall", false);
		} else {
			ani.state.SetAnimation(0, "Dive", false);
		}

		// The next Complete event, normally the end of the Fall or Dive clip, destroys the seal.
		ani.state.Complete += delegate(Spine.TrackEntry a) { Destroy(gameObject); };
	}

	public void OnTrample()
	{
		CollisionWithHero();
	}

	public void OnTriggerEnter2D(Collider2D _collision)
	{
		OnCollision(_collision);
	}

	public void CollisionWithHero()
	{
		// The sound plays on every hero hit, whatever the state.
		AudioManager.instance.Play("SOUND_EF_SEAL");
		switch (state) {
		case STATE.IDLE:
			break;
		case STATE.SLEEP:
			// A sleeping seal wakes, plays Start and then loops Run. It slips away from the hero
			// at a fifth of sideSlipDist, while the hero is pushed the other way at the full
			// distance. For example, with a seal at 0 and the hero at 1, the seal's slip starts
			// from -1.4 times the tween factor.
			state = STATE.WAKEUP;
			ani.state.SetAnimation(0, "Start", false);
			ani.state.AddAnimation(0, "Run", true, 0f);

			Vector2 disMe1 = new Vector2(((transform.position.x - PlayManager.instance.hero.transform.position.x) + 0.001f) * 1000, 0f);
			OnVectorSlip(disMe1.normalized, sideSlipDist / 5f);

			PlayManager.instance.hero.OnSideSlip(disMe1.normalized * -1, sideSlipDist, false);
			break;
		case STATE.WAKEUP:
		case STATE.RUN:
			Vector2 disRun2 = new Vector2(((transform.position.x - PlayManager.instance.hero.transform.position.x) + 0.001f) * 1000, 0f);
			OnVectorSlip(disRun2.normalized, sideSlipDist / 5f);

			PlayManager.instance.hero.OnSideSlip(disRun2.normalized * -1, sideSlipDist, false);

			ani.state.SetAnimation(0, "Crush", false);
			// The skeleton flips only when the seal is right of the hero, that is when the
			// normalized x is above 0.
			if (disRun2.normalized.x > 0f) {
				Flip();
			}
			ani.state.AddAnimation(0, "Run", true, 0f);
			// Each hit's handler turns back its own flip when a Crush ends, and removes itself.
			Spine.AnimationState.TrackEntryDelegate crushEnd = null;
			crushEnd = delegate(Spine.TrackEntry trackEntry) {
				if ((trackEntry.ToString() == "Crush")
				    && (state != STATE.DIVE)) {
					ani.state.Complete -= crushEnd;
					if (disRun2.normalized.x > 0f) {
						Flip();
					}
				}
			};
			ani.state.Complete += crushEnd;

			break;
		default:
			// RUN_WAIT, DIVE and NONE all switch to RUN here. Through OnTrample this also applies
			// to states that OnCollision would reject.
			state = STATE.RUN;
			break;
		}
	}

	public override void OnCollision(Collider2D _collision)
	{
		// A waiting runner ignores every trigger, diving areas included. Other states check for
		// diving areas before the DIVE guard.
		if (state == STATE.RUN_WAIT) {
			return;
		}

		if (_collision.CompareTag("DIVING_AREA")) {
			Dive(true);
			return;
		}

		if (state == STATE.DIVE) {
			return;
		}

		if (_collision.CompareTag("HERO")) {
			// An airborne hero passes over without waking or pushing the seal.
			if (!PlayManager.instance.hero.isOnGround) {
				return;
			}
			CollisionWithHero();
		} else if (_collision.CompareTag("SEAL")) {
			// A seal that is already sliding ignores seal contacts until OnCompleteSlip sets the
			// slip back to 0.
			if (sideSlipVal != 0f) {
				return;
			}
			switch (state) {
			case STATE.IDLE:
				break;
			case STATE.SLEEP:
				Seal slp = _collision.GetComponent<Seal>();
				// Two sleeping seals do not wake each other. This push has no 0.001 offset, so
				// seals at equal x normalize to a zero vector and no slip occurs.
				if (slp.state == STATE.SLEEP) {
					break;
				}

				state = STATE.WAKEUP;
				ani.state.SetAnimation(0, "Start", false);
				ani.state.AddAnimation(0, "Run", true, 0f);
				Vector2 disSlp = new Vector2((transform.position.x - _collision.transform.position.x) * 1000, 0f);
				OnVectorSlip(disSlp.normalized, sideSlipDist / 10f);
				break;
			case STATE.WAKEUP:
				Vector2 disWp = new Vector2((transform.position.x - _collision.transform.position.x) * 1000, 0f);
				OnVectorSlip(disWp.normalized, sideSlipDist / 5f);
				break;
			case STATE.RUN_WAIT:
				break;
			case STATE.RUN:
				Vector2 disRun = new Vector2((transform.position.x - _collision.transform.position.x) * 1000, 0f);
				OnVectorSlip(disRun.normalized, sideSlipDist / 5f);
				break;
			case STATE.DIVE:
				break;
			case STATE.NONE:
				break;
			default:
				break;
			}
		} else if (_collision.CompareTag("SLIDING_OBJ")) {
			// Among SLIDING_OBJ contacts only a crab reacts, and Crab.Die itself ignores an idle
			// crab.
			SlidingAreaObject obj = _collision.GetComponent<SlidingAreaObject>();
			switch (obj.type) {
			case TYPE.crevasse_center:
			case TYPE.crevasse_left:
			case TYPE.crevasse_right:
			case TYPE.seal_sleep:
			case TYPE.seal_run:
				break;
			case TYPE.crab:
				Crab crab = obj.GetComponent<Crab>();
				crab.Die();
				break;
			default:
				break;
			}
		}
	}

	private void SideSlip(ref Vector2 dir)
    {
        float val = sideSlipVal;
        dir.x = val;
    }

    /// <summary>
    /// The slip starts at distance times direction.x. iTween then tweens a multiplier from 0.8 to 0
    /// over 0.5 s and calls OnUpdateSlip and OnCompleteSlip by name. For example, distance 1.4 in
    /// direction -1 gives -1.4, first applied as -1.12 and easing to 0.
    /// </summary>
    public void OnVectorSlip(Vector2 direction, float distance)
    {
        sideSlipVal = distance * direction.x;
        sideSlipValOri = sideSlipVal;
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.8f, "to", 0f, "onupdate", "OnUpdateSlip", "oncomplete", "OnCompleteSlip", "easetype", "easeOutQuad", "time", 0.5f));
    }

	/// 밀리는 강도 애니메이션 변경 
    private void OnUpdateSlip(float _slipVal)
    {
        sideSlipVal = sideSlipValOri * _slipVal;
    }

    private void OnCompleteSlip()
    {
        sideSlipVal = 0f;
    }

	// ========================
	// Json Data Controll
	// ========================
	public override void SetData(JsonData data)
	{
		base.SetData(data);

		// When the key is missing, the current runSpeed is kept.
		runSpeed = JsonIO.getFloatValue(data, "runSpeed", runSpeed);
	}

	public override void ToJsonData(JsonWriter writer)
	{
		base.ToJsonData(writer);
		writer.WritePropertyName("runSpeed");
		writer.Write(double.Parse(runSpeed.ToString("0.00")));
	}
}

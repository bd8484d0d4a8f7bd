/*
 * Runs a crab that stays still until WakeUp starts it walking sideways along x, then dives each
 * time it walks past sideLimitPosition on the far side. Update moves it by runSpeed per second,
 * toward -x when isFlipX is set. Dive queues a down, ride and walk animation chain and sets END.
 * The Complete handler registered in Start then teleports the crab back to the starting side when
 * the down clip ends, and sets START again when the ride clip ends, so the walk and dive cycle
 * repeats. A grounded hero touching it kills it and is pushed sideways away from it.
 */
using UnityEngine;
using LitJson;

public class Crab : SlidingAreaObject
{
	public enum STATE
	{
		IDLE,
		START,
		RUN,
		DIE,
		END
	}

	public STATE state;
	public float runSpeed;

	public float sideSlipDist;
	/// <summary>
	/// Half-width of the walking lane. For example, a flipped crab walks toward -x, dives below
	/// -3.5, and the Down handler puts it back at +3.5.
	/// </summary>
	private float sideLimitPosition;

	public GameObject collDive;

	public GameObject prefSplash;

	public Crab()
	{
		runSpeed = 5f;
		sideSlipDist = 7f;
		sideLimitPosition = 3.5f;
	}

	private void Awake()
	{
		state = STATE.IDLE;
	}

	private void Start()
	{
		// An idle crab has its tracks cleared, so no walk plays until WakeUp sets one.
		if (state == STATE.IDLE) {
			ani.state.ClearTracks();
		}

		if (isFlipX) {
			collDive.transform.localPosition = new Vector3(collDive.transform.localPosition.x * -1, collDive.transform.localPosition.y, collDive.transform.localPosition.z);
		}

		// Clip names are matched against the track entry's string form. The DIE checks keep a
		// crushed crab from being moved or set walking again by a clip that was already queued.
		ani.state.Complete += delegate(Spine.TrackEntry trackEntry) {
			switch(trackEntry.ToString()) {
			case "Down_LtoR":
			case "Down_RtoL":
				if (state != STATE.DIE) {
					transform.position = new Vector3(sideLimitPosition * ((isFlipX) ? 1 : -1), transform.position.y, transform.position.z);
				}
				break;
			case "Ride_RtoL":
			case "Ride_LtoR":
				if (state != STATE.DIE) {
					state = STATE.START;
				}
				break;
			}
		};
	}

	private void Update()
	{
		Vector2 dir = Vector2.zero;

		// START and RUN both walk. The other states leave dir at zero.
		switch (state) {
		case STATE.IDLE:
		case STATE.DIE:
		case STATE.END:
			break;
		default:
			Run(ref dir, runSpeed);
			transform.Translate(dir * Time.deltaTime);
			break;
		}

		// This check runs in every state. A crab already in END does nothing here, because Dive
		// ignores repeat calls.
		if (((isFlipX) && (transform.position.x < -sideLimitPosition))
			|| ((!isFlipX) && (transform.position.x > sideLimitPosition))) {
		Dive ();
		}
	}

	public void WakeUp()
	{
		if (state == STATE.DIE) {
			return;
		}
		state = STATE.START;

		if (isFlipX) {
			ani.state.SetAnimation(0, "Walk_RtoL", true);
		} else {
			ani.state.SetAnimation(0, "Walk_LtoR", true);
		}
	}

	void Run(ref Vector2 dir, float speed)
	{
		if (isFlipX) {
			speed *= -1f;
		}
		dir.x += speed;
	}

	public void Dive()
	{
		// The END guard queues the chain once per crossing. START is set again only when the Ride
		// clip completes, which allows the next dive.
		if (state != STATE.END) {
			if (isFlipX) {
				ani.state.SetAnimation(0, "Down_RtoL", false);
				ani.state.AddAnimation(0, "Ride_RtoL", false, 0);
				ani.state.AddAnimation(0, "Walk_RtoL", true, 0);
			} else {
				ani.state.SetAnimation(0, "Down_LtoR", false);
				ani.state.AddAnimation(0, "Ride_LtoR", false, 0);
				ani.state.AddAnimation(0, "Walk_LtoR", true, 0);
			}

			state = STATE.END;
		}
	}

	public void Die()
	{
		// A crab that was never woken, or one already dead, ignores Die. Disabling the collider
		// stops further hero and seal triggers.
		if (state == STATE.IDLE || state == STATE.DIE) {
			return;
		}

		ani.gameObject.GetComponent<MeshRenderer>().sortingLayerName = "FootPrint";

		AudioManager.instance.Play("SOUND_EF_CRAB");
		state = STATE.DIE;
		ani.state.SetAnimation(0, "Walk_Crash", false);
		GetComponent<Collider2D>().enabled = false;
	}

	public override void OnCollision(Collider2D _collision)
	{
		if (state == STATE.DIE) {
			return;
		}

		if (_collision.CompareTag("HERO")) {
			if (!PlayManager.instance.hero.isOnGround) {
				return;
			}

			Die();
			// The 0.001 keeps the x gap from being zero when the positions coincide. For example,
			// a crab at 1 and a hero at 2 give (-999, 0), which normalizes to (-1, 0). The hero
			// then gets (1, 0) and is pushed toward +x, away from the crab.
			Vector2 dir = new Vector2(((transform.position.x - _collision.transform.position.x) + 0.001f) * 1000f, 0f);
			PlayManager.instance.hero.OnSideSlip(dir.normalized * -1, sideSlipDist, false);
		}
	}

	// ========================
	// Json Data Controll
	// ========================
	public override void SetData(JsonData data)
	{
		base.SetData(data);

		// When the key is missing this falls back to 1.0, not to the constructor's 5.
		runSpeed = JsonIO.getFloatValue(data, "runSpeed", 1.0f);
	}

	public override void ToJsonData(JsonWriter writer)
	{
		base.ToJsonData(writer);
		writer.WritePropertyName("runSpeed");
		// The value is rounded to two decimals by formatting it and parsing it back, e.g. 5.678 is
		// written as 5.68.
		writer.Write(double.Parse(runSpeed.ToString("0.00")));
	}
}

/*
 * Moves the hero each frame from device tilt or from a joystick. Movement modes are applied on
 * top: forced jump, whale boost, ground sliding and revive. Side slips, push-back force and
 * movement locks follow. Last, the position is clamped sideways to the play scope and vertically
 * between the start line and the map end. Ground sliding speeds slidingSpeed up to its maximum.
 * When slidingStop is set, it slows the hero to zero and triggers stage clear. Frames are skipped
 * while time is stopped or the hero is not alive.
 */
using UnityEngine;

public class TiltController : MonoBehaviour
{
	public Hero hero;

	public GameObject joystick;
	/// <summary>
	/// Holds the last steering sign, 1 or -1, so the slide sound plays only when the direction
	/// changes.
	/// </summary>
	public int prevDirection;

	public TiltController()
	{
		prevDirection = 1;
	}

	// Use this for initialization
	void Start ()
	{
		// If no hero is assigned, Start searches the scene. Update later falls back to
		// PlayManager's hero.
		if ( hero == null )
		{
			hero = GameObject.FindObjectOfType<Hero>();
		}		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Time.timeScale == 0f) {
			return;
		}
		
		if ( hero == null )
			hero = PlayManager.instance.hero;

		if ( hero == null ) {
			return;
		}

		if ( hero.IsLive() == false )
		{
			return;
		}

		float tiltSense = PreferenceManager.value.tiltSense;
		Vector3 accel = Input.acceleration;
		Vector3 dir = Vector3.zero;

		if ( GameManager.instance.options.tiltMode != GameOptions.TILT_MODE.JOYSTICK )
		{
			// set the 0 point
			if( accel.z > 0 )
				accel.y = -accel.y-2f;

			// The initial reading stored by PlayManager is subtracted. The result is then capped
			// at unit length.
			Vector3 tiltadjustment = new Vector3( accel.x - PlayManager.instance.initAccel.x, accel.y  - PlayManager.instance.initAccel.y, accel.z - PlayManager.instance.initAccel.z);

			dir.x = tiltadjustment.x;
			dir.y = tiltadjustment.y;

			if(dir.sqrMagnitude > 1)
				dir.Normalize();
		}
		else
		{
			// -1 ~ 1
			float moveHor = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");
			float moveVer = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical");
			
			// Joystick deflection is halved, so a full push gives 0.5 per axis.
			dir.x += moveHor * 0.5f;
			dir.y += moveVer * 0.5f;
		}

		if ( hero.forceJump == true ) {
			// During a forced jump, a zero or downward y gets half sensitivity plus 2. For
			// example, with sensitivity 1, -1 becomes 1.5, so the hero keeps moving up.
			if ( dir.y <= 0f ) {
				dir.y *= (tiltSense * 0.5f);
				dir.y += 2;
			} else if( dir.y > 0f ) {
				dir.y *= tiltSense;
			}

			dir.x *= tiltSense;
			dir *= Time.deltaTime;
		} else if ( hero.whaleBust == true ) {
			// During a whale boost, y is scaled by whaleJumpPower times 0.35. The remaining
			// curWhalePower is added to it, and that power drains at 2 per second to 0. Afterwards
			// the whole vector is scaled by sensitivity.
			dir.y *= hero.whaleJumpPower;
			dir.y = dir.y * 0.35f;

			hero.curWhalePower -= Time.deltaTime * 2f;
			if ( hero.curWhalePower <= 0f ) {
				hero.curWhalePower = 0f;
			} else {
				dir.y += hero.curWhalePower;
			}

			dir = (dir*tiltSense)*Time.deltaTime;
		} else if (hero.isOnGround == true) {
			// On the ground, tilt steers only x, and y becomes slidingSpeed whatever the tilt.
			dir.x *= tiltSense;
			dir.y = hero.slidingSpeed;
			dir *= Time.deltaTime;

			// Speed drops by slidingStopSpeed per second and applies from the next frame. At zero
			// the animation tracks are cleared, StageClear runs and the optional handler is
			// called. This repeats on every later frame that reaches this point.
			if ( hero.slidingStop == true ) {
				if ( hero.slidingSpeed > 0f ) {
					hero.slidingSpeed -= hero.slidingStopSpeed * Time.deltaTime;
				}

				if ( hero.slidingSpeed <= 0f ) {
					hero.slidingSpeed = 0f;
					hero.ani.state.ClearTracks();
					hero.StageClear();

					if ( hero.slidingStopHandler != null ) {
						hero.slidingStopHandler();
					}
				}
			} else {
				// Plays the slide sound when the steering direction flips, past a 0.04 dead zone
				// on either side of 0.
				if( prevDirection <= 0 &&  dir.x > 0.04)
				{
					AudioManager.instance.Play("SOUND_EF_SLIDE");
					prevDirection = 1;
				}
				else if(prevDirection >= 0 &&  dir.x < -0.04)
				{
					AudioManager.instance.Play("SOUND_EF_SLIDE");
					prevDirection = -1;
				}

				// Speed rises by 10 per second. On reaching the maximum it is clamped and
				// SetSliding(true) is called. For example, 11.9 plus 0.16 gives 12.06, which
				// becomes 12.
				if( hero.slidingSpeed < hero.slidingMaxSpeed )
				{
					hero.slidingSpeed += (10f * Time.deltaTime);
					if( hero.slidingSpeed >= hero.slidingMaxSpeed )
					{
						hero.slidingSpeed = hero.slidingMaxSpeed;
						hero.SetSliding(true);
					}
				}
			}
		} else if( hero.IsBeRevived() == true && hero.isDieFromSlideArea == true) {
			// A hero revived after dying in the slide area cannot move vertically.
			dir.y = 0f;
			dir = (dir*tiltSense)*Time.deltaTime;
		} else {
			dir = (dir * tiltSense) * Time.deltaTime; 
		}

		// A side slip replaces only x, and a vector slip replaces the whole vector. Both take the
		// hero's value as this frame's displacement without deltaTime.
		if ( hero.sideSlip == true ) {
			dir.x = hero.Vec2_sideSlipValue.x;	
		} else if ( hero.vectorSlip == true ) {
			dir = hero.Vec2_sideSlipValue;
		}

		// force 
		if ( hero.curForceBackPower != 0f ) {
			if ( dir.y > 0f ) {
				dir.y = -hero.curForceBackPower;	
			}

			hero.curForceBackPower *= 0.97f;
			if ( hero.curForceBackPower < 0.01f ) {
				hero.curForceBackPower = 0f;
			}
		}
		
		// A hero on a turtle uses its own, separate horizontal limit.
		float maxHorizontalScope = PlayManager.instance.maxHorizontalScope;
		if (hero.mountedTurtle) {
			maxHorizontalScope = PlayManager.instance.maxHorizontalScopeTurtle;
		}

		// horizontal movement lock
		if ( hero.lockVerticalMove ) {
			dir.y = 0f;
		}

		if ( hero.lockHorizontalMove ) {
			dir.x = 0f;
		}

		hero.transform.Translate(dir);
		float x = hero.transform.position.x;
		float y = hero.transform.position.y;
		// x is held within plus or minus the scope. y stays between heroStartPosY and mapLength +
		// 5. Without a loaded map the upper bound is the current y, so only the lower bound
		// applies.
		float minX = Mathf.Clamp(x, -maxHorizontalScope, maxHorizontalScope);
		float minY = 0f;
		if(PlayManager.instanceEnabled && PlayManager.instance.mapManager != null && PlayManager.instance.mapManager.mapLoader != null)
		{
			minY = Mathf.Clamp(y, PlayManager.instance.heroStartPosY, PlayManager.instance.mapManager.mapLoader.mapLength + 5);
		}
		else
		{
			minY = Mathf.Clamp(y, PlayManager.instance.heroStartPosY, hero.transform.position.y);
		}
		
		hero.transform.position = new Vector3(minX, minY, hero.transform.position.z);
	}
}

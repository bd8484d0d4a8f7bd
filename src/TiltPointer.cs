/*
 * A spotlight pointer that follows the hero and is steered by device tilt or the on-screen
 * joystick. If zimmyZip is more than 10 units above or below the current hero, Start shows only
 * the black backdrop and creates no spotlight; otherwise it spawns the spotlight at the hero.
 * Update turns the input into an offset of at most 7 units from the hero. It eases the spotlight
 * toward that point on unscaled time, so it keeps moving when the time scale is zero.
 * CloseSpotlight stops tweens on the spotlight and destroys it.
 */
using UnityEngine;
using ObjectAnimation;

public class TiltPointer : MonoBehaviour
{

    private Vector3 curAccel;
    public GameObject prefSpotlight;
    private GameObject spotlight;
    public GameObject blackBack;

    // Use this for initialization
    void Start()
    {
        if (PlayManager.instance.zimmyZip != null)
        {
            if (PlayManager.instance.zimmyZip.transform.position.y + 10 < PlayManager.instance.curHero.transform.position.y || PlayManager.instance.zimmyZip.transform.position.y - 10 > PlayManager.instance.curHero.transform.position.y)
            {
                spotlight = null;
                blackBack.SetActive(true);
                return;
            }
        }

        spotlight = null;
        spotlight = Instantiate(prefSpotlight);

        spotlight.transform.position = PlayManager.instance.curHero.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (spotlight == null)
        {
            return;
        }

        Vector3 clampedDirection = Vector3.zero;
        float x = 0;
        float y = 0;

        if (GameManager.instance.options.tiltMode != GameOptions.TILT_MODE.JOYSTICK)
        {
            curAccel = Input.acceleration;
            // For positive z, y is replaced by -y - 2 and the x difference is negated below; for
            // example, y = -0.5 becomes -1.5.
            curAccel = curAccel.z > 0 ? new Vector3(curAccel.x, -curAccel.y - 2, curAccel.z) : curAccel;
            Vector3 deltaAccel = new Vector3((curAccel.x - PlayManager.instance.initAccel.x) * ((curAccel.z > 0) ? -1 : 1), (curAccel.y - PlayManager.instance.initAccel.y), curAccel.z - PlayManager.instance.initAccel.z);
            // The difference from the calibrated initAccel is multiplied by 24; for example, a
            // 0.25 change gives 6 units before clamping.
            x = deltaAccel.x * 24f;
            y = deltaAccel.y * 24f;
        }
        else
        {
            x = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");
            y = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical");
            // Joystick axes are halved and then scaled by 24, so full deflection of 1 gives 12,
            // which is clamped to 7 below.
            x = x * 0.5f * 24f;
            y = y * 0.5f * 24f;
        }

        float res = Mathf.Clamp(x, -7, 7);

        clampedDirection.x = res;
        res = Mathf.Clamp(y, -7, 7);

        clampedDirection.y = res;

        // Per-axis clamping alone allows about 9.9 units on a diagonal, so ClampMagnitude limits
        // the whole offset to 7.
        Vector3 clampedPos = Vector3.ClampMagnitude(new Vector3(clampedDirection.x, clampedDirection.y, clampedDirection.z), 7f) + PlayManager.instance.curHero.transform.position;

        // Moves a fraction of the remaining distance each frame; for example, a 0.016-second frame
        // covers about 11 percent.
        Vector3 destPos = Vector3.Lerp(spotlight.transform.position, clampedPos, Time.unscaledDeltaTime * 7);
        spotlight.transform.position = destPos;
    }

    public void CloseSpotlight()
    {
        if (spotlight == null)
        {
            return;
        }

        iTween.Stop(spotlight);
        Destroy(spotlight);
        spotlight = null;
    }
}

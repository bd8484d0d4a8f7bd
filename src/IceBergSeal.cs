/*
 * A seal on an ice floe that sleeps until trampled, then pushes itself and the hero apart and
 * dives once it leaves a foothold. OnTrample takes the direction from the hero to the seal and
 * starts a slip on both. An iTween value tween decays the factor from 0.8 to zero over 0.7
 * seconds, and OnUpdateSlip scales the stored original distance by it. Update turns the current
 * slip value into a translation along slipDist. Leaving a FOOTHOLD trigger starts the Dive
 * animation, after which the object is destroyed.
 */
using UnityEngine;
using Spine;

public class IceBergSeal : Villian
{
    public enum STATE
    {
        IDLE,
        DIVE,
    }

    public STATE state;
    /// <summary>
    /// Current slip speed; Update applies the slip only while this is nonzero.
    /// </summary>
    private float sideSlipVal;
    /// <summary>
    /// Distance from the last slip call, which each tween update scales by the current factor.
    /// </summary>
    private float sideSlipValOri;
    /// <summary>
    /// Direction of the slip; only its normalized form is used for movement.
    /// </summary>
    private Vector2 slipDist;
    public float sideSlipDist = 18f;

    private void Start()
    {
        state = STATE.IDLE;
        ani.state.SetAnimation(0, "Sleep", true);
        ani.state.Event += HandleEvent;
    }

    void HandleEvent(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "Sink")
        {
            ani.GetComponent<MeshRenderer>().sortingLayerName = "Surface";
        }
    }

    private void Update()
    {

        Vector2 slip = Vector2.zero;

        switch (state)
        {

            case STATE.IDLE:
                break;
            case STATE.DIVE:
                break;
        }

        if (sideSlipVal != 0)
        {
            OnVectorSlip(ref slip);
        }

        transform.Translate(slip * Time.deltaTime);
    }

    void OnVectorSlip(ref Vector2 dir)
    {
        float distance = sideSlipVal;
        // Speed times unit direction; for example, sideSlipVal 9 along (1,0) gives (9,0), which
        // Update scales by the frame time.
        dir = distance * slipDist.normalized;
    }

    public void OnVectorSlip(Vector2 direction, float distance)
    {
        sideSlipVal = distance;
        sideSlipValOri = sideSlipVal;
        // OnUpdateSlip and OnCompleteSlip are called by name, so with the default 18 the speed
        // falls from about 14.4 to 0 with ease-out.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.8f, "to", 0f, "onupdate", "OnUpdateSlip", "oncomplete", "OnCompleteSlip", "easetype", "easeOutQuad", "time", 0.7f));
    }

    void OnUpdateSlip(float _slipVal)
    {
        sideSlipVal = sideSlipValOri * _slipVal;
    }
    void OnCompleteSlip()
    {
        sideSlipVal = 0;
    }

    public void Dive()
    {
        if (state == STATE.DIVE)
            return;

        state = STATE.DIVE;
        ani.state.SetAnimation(0, "Dive", false);
        // The Complete handler is added only when diving, and the state check above keeps a second
        // Dive from adding another.
        ani.state.Complete += delegate(TrackEntry trackEntry)
        {
            Destroy(gameObject);
        };
    }

    public void OnTriggerExit2D(Collider2D _collider)
    {
        // Trigger exits are ignored while this object's own collider is inactive or disabled.
        if (GetComponent<Collider2D>().isActiveAndEnabled == false)
            return;

        if (_collider.CompareTag("FOOTHOLD"))
        {
            Dive();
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

    public override void OnTrample()
    {
        ani.state.SetAnimation(0, "Start", false);
        ani.state.AddAnimation(0, "Sleep", true, 0);

        // The large multiplier does not change the direction, since only normalized forms are used
        // below; the hero gets the opposite direction with the same distance.
        slipDist = (transform.position - PlayManager.instance.hero.transform.position) * 10000;
        OnVectorSlip(slipDist.normalized, sideSlipDist);
        PlayManager.instance.hero.OnVectorSlip(slipDist.normalized * -1, sideSlipDist);
    }
}

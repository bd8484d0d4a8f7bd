/*
 * A floating platform that sinks once trampled. Its collider turns off at once, it leaves the
 * hero's footholds a tenth of a second later, and the object is destroyed when the sink animation
 * completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using LitJson;

public class JohnDoe : IceBerg
{
    public Collider2D coll;

    private void Awake()
    {
        coll = GetComponent<Collider2D>();  
    }

    private void Start()
    {
        ani.state.SetAnimation(0, "Float", true);
        GoalSetting();
    }

    public override void GoalSetting()
    {
        base.GoalSetting();
    }

    IEnumerator Shatter()
    {
        ani.state.SetAnimation(0, "Float_Sink", false);

        coll.enabled = false;
        yield return new WaitForSeconds(0.1f);

        if (PlayManager.instance.hero.curFootHold.Contains(this.gameObject))
        {
            PlayManager.instance.hero.curFootHold.Remove(this.gameObject);
        }
    }

    public override bool OnTrampleFootHold()
    {
        StartCoroutine(Shatter());

        // Each trample adds another completion handler, and any of them destroys the object when
        // Float_Sink completes.
        ani.state.Complete += delegate (Spine.TrackEntry trackEntry)
        {
            string endedTrack = trackEntry.ToString();
            if (endedTrack == "Float_Sink")
                Destroy(this.gameObject);
        };

        if (bonusMark)
        {
            bonusMark.GetComponent<BonusScoreMark>().RemoveMark();
            bonusMark = null;
        }

        return true;
    }

    public override void SetData(JsonData data)
    {
        base.SetData(data);
    }

    public override void ToJsonData(JsonWriter writer)
    {
        base.ToJsonData(writer);
    }
}

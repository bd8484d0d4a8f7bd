/*
 * A breakable iceberg that records seals floating into its trigger. When trampled it plays its
 * break animation and makes those seals dive; half a second later its collider turns off and the
 * hero loses it as a foothold. The object is destroyed once the break animation completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using LitJson;

public class IcebergTrap : IceBerg
{
    public Collider2D coll;

    private List<GameObject> childVillian;

    private void Awake()
    {
        coll = GetComponent<Collider2D>();    
    }

    private void Start()
    {
        ani.state.SetAnimation(0, "Idle", true);
        GoalSetting();
    }

    public override void GoalSetting()
    {
        base.GoalSetting();
    }

    IEnumerator Shatter()
    {
        ani.state.SetAnimation(0, "Brake", false);

        if(childVillian != null && childVillian.Count > 0)
        {
            for(int i = 0; i < childVillian.Count; ++i)
            {
                IceBergSeal ice = childVillian[i].GetComponent<IceBergSeal>();
                if(ice != null)
                {
                    ice.Dive();
                }
            }
        }

        yield return new WaitForSeconds(0.5f);
        coll.enabled = false;

        if(PlayManager.instance.hero.curFootHold.Contains(this.gameObject))
        {
            PlayManager.instance.hero.curFootHold.Remove(this.gameObject);
        }

        // The handler is attached only after the wait, and destroys the object when the Brake
        // entry completes.
        ani.state.Complete += delegate (Spine.TrackEntry trackEntry)
        {
            string endedTrack = trackEntry.ToString();
            if (endedTrack == "Brake")
                Destroy(this.gameObject);
        };
    }

    public override bool OnTrampleFootHold()
    {
        StartCoroutine(Shatter());

        if (bonusMark)
        {
            bonusMark.GetComponent<BonusScoreMark>().RemoveMark();
            bonusMark = null;
        }

        // Returns true only when the hero is the MALAMUTE type.
        if (Global.instance.characterType == DataType.HeroType.MALAMUTE)
            return true;
        else
            return false;
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("FLOATING_VILLIAN"))
        {
            // Matching is on the exact object name plus the tag, and each seal is stored once.
            if(collision.name == "IceBergSeal")
            {
                if (childVillian == null) childVillian = new List<GameObject>();
                if (!childVillian.Contains(collision.gameObject))
                    childVillian.Add(collision.gameObject);
            }
        }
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

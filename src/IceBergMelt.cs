/*
 * An iceberg that shrinks to 0.4 scale over meltTime seconds once an ACTIVE_SENSOR trigger touches
 * it, with the melt time loaded from and saved to JSON.
 */
using UnityEngine;
using LitJson;

public class IceBergMelt : IceBerg
{
    public GameObject meltingZone;

    public float meltTime = 4f;

    public Collider2D coll;

    void Start()
    {
        // The melting zone is moved out from under the iceberg, either to the map's foothold
        // parent when one exists or to the scene root, so the shrink tween does not scale it.
        if( PlayManager.instanceEnabled && PlayManager.instance.mapManager != null &&
            PlayManager.instance.mapManager.footHoldsParent != null)
        {
            meltingZone.transform.SetParent(PlayManager.instance.mapManager.footHoldsParent);
        }
        else
        {
            meltingZone.transform.SetParent(null);
        }

        GoalSetting();

        coll = GetComponent<Collider2D>();
    }

    public override void GoalSetting()
    {
        base.GoalSetting();
    }

    public override void SetData(JsonData data)
    {
        base.SetData(data);

        // A missing meltTime keeps the default of 4 seconds.
        this.meltTime = JsonIO.getFloatValue(data, "meltTime", this.meltTime);
    }

    public override void ToJsonData(JsonWriter writer)
    {
        base.ToJsonData(writer);

        writer.WritePropertyName("meltTime");
        writer.Write(double.Parse(this.meltTime.ToString("0.00")));
    }

    public void OnMeltStarted()
    {
        // With the default meltTime of 4, the scale falls linearly from its current value to (0.4,
        // 0.4, 1) over 4 seconds.
        iTween.ScaleTo( this.gameObject, iTween.Hash("scale", new Vector3(0.4f, 0.4f, 1f), "time", meltTime, "easetype", "linear", "oncomplete", "OnComplete"));
    }

    public void OnComplete()
    {
    }

    public void OnTriggerEnter2D(Collider2D _collision)
    {
        if( _collision.gameObject.CompareTag("ACTIVE_SENSOR"))
        {
            OnMeltStarted();
        }
    }
}

/*
 * An iceberg platform that plays push animations when trampled and can carry a goal flag and a
 * bonus zone. GoalSetting spawns the bonus zone at the center point, enlarged by the bonus-zone
 * skill. It then shrinks the zone to the center point's size if larger, and hides the center
 * point. Trampling while the zone remains records a bonus failure, and leaving the iceberg while
 * slipping kills the hero with the DIVING_WATER die type.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using LitJson;

public class IceBerg : FootHold
{
    public SkeletonAnimation ani;
    protected GameObject bonusMark;

    public bool isBonusMark;

    [HideInInspector] public Mask_IceBergAll.eMaskIceBerg maskType;

    void Start()
    {
        maskType = Mask_IceBergAll.eMaskIceBerg.MASK_0_ICEBERG;

        ani.state.SetAnimation(0, "Idle", true);

        GoalSetting();
    }

    public override bool OnTrampleFootHold()
    {
        ani.state.SetAnimation(0, "Push", false);
        ani.state.AddAnimation(0, "Idle", true, 0f);
        // Unity's overloaded bool test is false for a flag that was destroyed, as after GoalUnSet.
        if (flag)
        {
            var flagAni = flag.GetComponent<SkeletonAnimation>();
            flagAni.state.SetAnimation(0, "Push", false);
            flagAni.state.AddAnimation(0, "flag", true, 0f);
        }

        // A zone still attached here was not cleared by a flag hit, so RemoveMark with no delay
        // counts a failure; after a success the mark ignores this call.
        if (bonusMark)
        {
            bonusMark.GetComponent<BonusScoreMark>().RemoveMark();
            bonusMark = null;
        }

        return true;
    }

    public void OnTriggerExit2D(Collider2D other)
    {
        if (GetComponent<Collider2D>().isActiveAndEnabled == false)
            return;

        if (other.CompareTag("HERO"))
        {
            if (PlayManager.instance.hero.vectorSlip == true)
            {
                PlayManager.instance.hero.Die(Hero.DIE_TYPE.DIVING_WATER);
            }
        }
    }

    public override void GoalSetting()
    {
        base.GoalSetting();

        if( isBonusMark)
        {
            float v = DataManager.instance.userData.characterInven.GetSkillEffectValue(SkillData.SkillType.BonusZoneAdd);
            float scaleRatioAdd = 1;
            // With a skill value of 20 the ratio is 1.2, giving a scale of 0.84 on each axis.
            if (v != 0)
            {
                scaleRatioAdd += (v * 0.01f); // 정수라서 앞에 0을 하나 붙힌다.
            }
            
            bonusMark = GameObject.Instantiate(FxManager.instance.prefBonusZone);
            bonusMark.gameObject.transform.localScale = new Vector3(0.7f * scaleRatioAdd, 0.7f * scaleRatioAdd, 0.7f * scaleRatioAdd);
            // SetParent keeps world scale by default, so the 0.84 applies in world space and the
            // local scale is adjusted.
            bonusMark.gameObject.transform.SetParent(this.gameObject.transform);

            if( centerPoint== null)
            {
                centerPoint = transform.Find("CenterPoint");
            }

            if( centerPoint != null)
            {
                bonusMark.gameObject.transform.localPosition = centerPoint.localPosition;
            }
            else
            {
                bonusMark.gameObject.transform.localPosition = Vector3.zero;
            }

            BonusZoneResizing();
        }

        if (centerPoint != null)
        {
            // The center point is hidden after it has served to place and size the bonus zone.
            this.centerPoint.gameObject.SetActive(false);
        }
    }

    public void BonusZoneResizing()
    {
        if (centerPoint != null)
        {
            var tempCenterPointCollider = centerPoint.GetComponent<CircleCollider2D>();
            var tempBonusMarkCollider = bonusMark.GetComponent<CircleCollider2D>();

            // If the zone is wider in world scale than the center point, it is shrunk to match:
            // 1.2 against 0.8 gives a ratio of about 0.67, bringing the zone to 0.8.
            if (tempBonusMarkCollider.transform.lossyScale.x > tempCenterPointCollider.transform.lossyScale.x)
            {
                var proportionalRatio = (tempCenterPointCollider.transform.lossyScale.x / tempBonusMarkCollider.transform.lossyScale.x);
                tempBonusMarkCollider.transform.localScale *= proportionalRatio;
            }
        }
    }

    public override void SetData(JsonData data)
    {
        base.SetData(data);

        this.isBonusMark = JsonIO.getBoolValue(data, "isBonusMark", false);

        if (isBonusMark && PlayManager.instanceEnabled)
        {
            PlayManager.instance.AddBonusMarkCount();
        }
    }

    public override void ToJsonData(JsonWriter writer)
    {
        base.ToJsonData(writer);

        writer.WritePropertyName("isBonusMark");
        writer.Write(this.isBonusMark);
    }

    private void OnDrawGizmos()
    {
        if (isGoal)
        {
            Gizmos.DrawIcon(this.transform.position, "goal.png");
        }

        if (isBonusMark)
        {
            Gizmos.DrawIcon(this.transform.position, "bonus_zone.png");
        }
    }
}

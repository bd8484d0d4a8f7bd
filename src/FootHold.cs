/*
 * Base for platforms the hero lands on. It loads and saves an id, type, position, uniform scale
 * and goal and start flags as JSON, and can attach a goal flag child. GoalSetting spawns the flag,
 * skinned with the play manager's goal number when one is set, and GoalUnSet finds it again by
 * name and destroys it. Trampling returns true by default, and subclasses override it to react.
 */
using UnityEngine;

public class FootHold : MonoBehaviour
{
    public enum TYPE
    {
        iceberg = 0,
        icebergMoveH,
        icebergMoveV,
        icebergMoveShuttleH,
        icebergMoveShuttleV,
        icebergMoveOneWayH,
        icebergMoveOneWayV,
        icebergTrap,
        icebergMelt,
        icebergRing,
        slideArea,
        max
    }

    public TYPE type;
    public bool isGoal;
    public bool isStart;
    public Transform centerPoint;

    public int objId;

    /// <summary>
    /// Set by GoalSetting to the spawned goal flag; null until then.
    /// </summary>
    protected GameObject flag;

    public virtual bool OnTrampleFootHold()
    {
        return true;
    }

    public GameObject GetFlag()
    {
        return flag;
    }

    public virtual void GoalSetting()
    {
        if (isGoal)
        {
            flag = GameObject.Instantiate(FxManager.instance.prefGoalFlag);
            flag.gameObject.transform.SetParent(this.gameObject.transform);
            flag.gameObject.transform.localPosition = new Vector3(0.6f, 0.6f, 0f);
            // Naming the clone after the prefab, without Unity's (Clone) suffix, lets GoalUnSet
            // find it with transform.Find.
            flag.name = FxManager.instance.prefGoalFlag.name;

            if (PlayManager.instanceEnabled == true && PlayManager.instance.goalNumber != 0)
            {
                string skinDefault = flag.GetComponent<Spine.Unity.SkeletonAnimation>().initialSkinName;
                string skinNumber = PlayManager.instance.goalNumber.ToString();

                // If no skin matches the goal number, SetSkin throws ArgumentException and the
                // flag falls back to its initial skin.
                try
                {
                    flag.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSkin(skinNumber);
                }
                catch (System.ArgumentException)
                {
                    flag.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSkin(skinDefault);
                }

                // Clearing the number means only the first goal set up afterwards gets the
                // numbered skin.
                PlayManager.instance.goalNumber = 0;
            }
        }
    }

    public virtual void GoalUnSet()
    {
        if (isGoal)
        {
            isGoal = false;
            var obj = transform.Find(FxManager.instance.prefGoalFlag.name);
            if (obj != null)
            {
                GameObject.Destroy(obj.gameObject);
            }
        }
    }

    public virtual void StartSetting()
    {
        if (isStart)
        {
        }
    }

    public virtual void SetData(LitJson.JsonData data)
    {
        this.objId = JsonIO.getIntValue(data, "obj_id", 0);

        int type = JsonIO.getIntValue(data, "type", 0);

        float x = JsonIO.getFloatValue(data, "x", 0);
        float y = JsonIO.getFloatValue(data, "y", 0);
        float scale = JsonIO.getFloatValue(data, "scale", 0);

        this.transform.localPosition = new Vector3(x, y, 0f);
        // Scale is uniform in x and y with z fixed at 1; ToJsonData saves only the x component.
        this.transform.localScale = new Vector3(scale, scale, 1f);

        this.isGoal = JsonIO.getBoolValue(data, "isGoal", false);
        this.isStart = JsonIO.getBoolValue(data, "isStart", false);
    }

    public virtual void ToJsonData(LitJson.JsonWriter writer)
    {
        writer.WritePropertyName("obj_id");
        writer.Write(this.objId);

        writer.WritePropertyName("type");
        writer.Write((int)this.type);

        writer.WritePropertyName("x");
        // Each float is rounded through a two-decimal string before writing, so 0.456 is saved as
        // 0.46.
        writer.Write(double.Parse(this.transform.localPosition.x.ToString("0.00")));

        writer.WritePropertyName("y");
        writer.Write(double.Parse(this.transform.localPosition.y.ToString("0.00")));

        writer.WritePropertyName("scale");
        writer.Write(double.Parse(this.transform.localScale.x.ToString("0.00")));

        writer.WritePropertyName("isGoal");
        writer.Write(isGoal);

        writer.WritePropertyName("isStart");
        writer.Write(isStart);
    }
}

/*
 * Base for placed event objects such as marks and fish: it reads a local position from JSON and
 * writes back its type and position, while subclasses override the flag-on hooks.
 */
using UnityEngine;
using LitJson;

public class EventFlag : MonoBehaviour
{
    public enum TYPE
    {
        /// <summary>
        /// Starting at -1 puts fish at 0, fish_fly at 1 and fish_surface at 2 in saved data.
        /// </summary>
        bonus_score_mark = -1,
        fish,
        fish_fly,
        fish_surface,
        max
    }

    public TYPE type;

    public virtual void OnFlagOn()
    {
        EFDebug.Log("EventFlag :: OnFlagOn()");
    }

    public virtual void OnFlagOn(Collider2D collision)
    {
        EFDebug.Log("EventFlag :: OnFlagOn()");
    }

    public virtual void SetData(JsonData data)
    {
        int type = JsonIO.getIntValue(data, "type", 0);
        float x = JsonIO.getFloatValue(data, "x", 0);
        float y = JsonIO.getFloatValue(data, "y", 0);

        transform.localPosition = new Vector3(x, y, 0);
    }

    public virtual void ToJsonData(JsonWriter writer)
    {
        EventFlag footHold = transform.GetComponent<EventFlag>();

        writer.WritePropertyName("type");
        writer.Write((int)footHold.type);

        writer.WritePropertyName("x");
        // The value is rounded through a two-decimal string, so 1.236 is saved as 1.24.
        writer.Write(double.Parse(this.transform.localPosition.x.ToString("0.00")));

        writer.WritePropertyName("y");
        writer.Write(double.Parse(this.transform.localPosition.y.ToString("0.00")));
    }
}

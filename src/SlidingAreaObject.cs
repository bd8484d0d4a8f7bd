/*
 * Serves as the base for placeable sliding-area objects. It holds the type, the flip flag and the
 * Spine animation, offers an empty virtual OnCollision for subclasses, and loads and saves
 * placement as JSON. SetData reads type, position, flip and scale. ToJsonData writes the same
 * values rounded to two decimals, and subclasses add their own properties after calling the base.
 */
using UnityEngine;
using LitJson;

public class SlidingAreaObject : MonoBehaviour
{
	public enum TYPE
	{
		crevasse_center,
		crevasse_left,
		crevasse_right,
		seal_sleep,
		seal_run,
		crab,
		max
	}

	public TYPE type;

	public bool isFlipX;
	public Spine.Unity.SkeletonAnimation ani;

	public virtual void OnCollision(Collider2D _collision)
	{
	}

	// ========================
	// Json Data Controll
	// ========================
	public virtual void SetData(JsonData data)
	{
		// Missing keys read as 0 or false, so a bare entry becomes crevasse_center at the origin.
		int type = JsonIO.getIntValue(data, "type", 0);		
		float x = JsonIO.getFloatValue(data, "x", 0);
		float y = JsonIO.getFloatValue(data, "y", 0);
        this.isFlipX = JsonIO.getBoolValue(data, "isFlipX", false);

		float scale = JsonIO.getFloatValue(data, "scale", 0);
		float scale_x = JsonIO.getFloatValue(data, "scale_x", 0);
		float scale_y = JsonIO.getFloatValue(data, "scale_y", 0);

		// A nonzero scale_x takes precedence and uses scale_y as read. Otherwise a nonzero uniform
		// scale is applied. If both are zero, the current scale is kept.
		if (scale_x != 0) {
			this.transform.localScale = new Vector3(scale_x, scale_y, 1f);
		} else if (scale != 0) {
			this.transform.localScale = new Vector3(scale, scale, 1f);
		}

		this.type = (SlidingAreaObject.TYPE)type;
		// z is always reset to 0 because only x and y are stored.
		this.transform.localPosition = new Vector3(x, y, 0);
	}

	/// <summary>
	/// This writes properties only, so the caller must have opened a JSON object. Scale is always
	/// saved as scale_x and scale_y, so reloading takes the per-axis branch of SetData.
	/// </summary>
	public virtual void ToJsonData(JsonWriter writer)
	{
		// ============
		writer.WritePropertyName("type");
		writer.Write( (int)type );
		// ============
		writer.WritePropertyName("x");
		writer.Write( System.Double.Parse( this.transform.localPosition.x.ToString("0.00") ) );
		writer.WritePropertyName("y");
		writer.Write(System.Double.Parse(this.transform.localPosition.y.ToString("0.00")));
        writer.WritePropertyName("scale_x");
        writer.Write(System.Double.Parse(this.transform.localScale.x.ToString("0.00")));
        writer.WritePropertyName("scale_y");
        writer.Write(System.Double.Parse(this.transform.localScale.y.ToString("0.00")));
        writer.WritePropertyName("isFlipX");
        writer.Write(isFlipX);
    }
}

using UnityEngine;
using LitJson;

/// <summary>
/// Base of the sea creatures placed from the map's "villian" data. The type names are the JSON
/// keys and the values the indexes of MapLoader.prefVillianList, in the editor's order.
/// </summary>
public class Villian : MonoBehaviour
{
	public enum TYPE
	{
		blowfish = 0,
		swordfish,
		shark,
		starfish,
		whale,
		turtle,
		seal,
		octopus,
		count,
		puffer
	}

	public TYPE type;
	public Spine.Unity.SkeletonAnimation ani;

	/// <summary>
	/// Called by the hero when it lands on this creature.
	/// </summary>
	public virtual void OnTrample()
	{
	}

	/// <summary>
	/// Reads type, x, y and scale; a missing or zero scale keeps the prefab's.
	/// </summary>
	public virtual void SetData(JsonData data)
	{
		int type = JsonIO.getIntValue(data, "type", (int)this.type);
		float x = JsonIO.getFloatValue(data, "x", 0);
		float y = JsonIO.getFloatValue(data, "y", 0);
		float scale = JsonIO.getFloatValue(data, "scale", 0);

		this.type = (TYPE)type;
		this.transform.localPosition = new Vector3(x, y, 0f);
		if (scale != 0)
		{
			this.transform.localScale = new Vector3(scale, scale, 1f);
		}
	}

	public virtual void ToJsonData(JsonWriter writer)
	{
		writer.WritePropertyName("type");
		writer.Write((int)this.type);

		writer.WritePropertyName("x");
		writer.Write(double.Parse(this.transform.localPosition.x.ToString("0.00")));

		writer.WritePropertyName("y");
		writer.Write(double.Parse(this.transform.localPosition.y.ToString("0.00")));

		writer.WritePropertyName("scale");
		writer.Write(double.Parse(this.transform.localScale.x.ToString("0.00")));
	}
}

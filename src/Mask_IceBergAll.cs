using UnityEngine;

/// <summary>
/// The footprint left on a floe: a crack (maskTarget, with an IceCrack) masked to the floe's
/// shape, which cancels the floe's scale.
/// </summary>
public class Mask_IceBergAll : MonoBehaviour
{
	public enum eMaskIceBerg
	{
		MASK_0_ICEBERG,
		MASK_1_MOVEH,
		MASK_2_MOVEV,
		MASK_3_STOPH,
		MASK_4_STOPV,
		MASK_5_ONEWAY_U,
		MASK_6_ONEWAY_D,
		MASK_7_ONEWAY_L,
		MASK_8_ONEWAY_R
	}

	public eMaskIceBerg curMaskID;
	public Vector3 scaleOfParent = Vector3.one;
	public GameObject maskTarget;

	void Start()
	{
		if (scaleOfParent.x != 0 && scaleOfParent.y != 0)
		{
			transform.localScale = new Vector3(1f / scaleOfParent.x, 1f / scaleOfParent.y, 1f);
		}
	}
}

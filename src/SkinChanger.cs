// 스파인 스킨 바꾸기.
using UnityEngine;
using Spine;
using Spine.Unity;
using UnityEngine.UI;

public class SkinChanger : MonoBehaviour {

	private SkeletonAnimation ani;
	private Button btn;
	void Awake()
	{
		// The SkeletonAnimation must sit on the first child; the button on this object cycles
		// through its skins.
		ani = transform.GetChild(0).GetComponent<SkeletonAnimation>();
		btn = GetComponent<Button>();
		btn.onClick.AddListener(OnBtnSelect);
	}

	public void OnBtnSelect()
	{
		Skin[] skinList = ani.skeleton.Data.Skins.ToArray();
		// When no skin is set yet, the starting skin name stands in as the current one.
		string curSkinName = ani.skeleton.skin==null ? ani.initialSkinName : ani.skeleton.skin.name;
		string nextSkinName = curSkinName;
		// Picks the skin after the current one in data order, wrapping from the last back to the
		// first. If the current name isn't found, the skin stays the same.
		for(int i=0;i<skinList.Length;i++)
		{
			if(skinList[i].name == curSkinName)
			{
				if(i<skinList.Length-1)
					nextSkinName = skinList[i+1].name;
				else
					nextSkinName = skinList[0].name;

				break;
			}
		}
		
		try
		{
			ani.skeleton.SetSkin(nextSkinName);
			// Resetting slots to the setup pose and reapplying the animation state makes the new
			// skin's attachments show at once.
			ani.skeleton.SetSlotsToSetupPose();
			ani.AnimationState.Apply(ani.skeleton);
		}
		catch(System.ArgumentException)
		{
			ani.skeleton.SetSkin(nextSkinName);
			ani.skeleton.SetSlotsToSetupPose();
			ani.AnimationState.Apply(ani.skeleton);
		}
	}
}

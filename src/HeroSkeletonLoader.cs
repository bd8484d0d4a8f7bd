/*
 * Shows a hero's Spine skeleton under this transform for menus. Each load resolves the type, loads
 * the prefab, instantiates it, starts a looping animation and hides the prefab's child objects.
 * loadedType and loadedSkin cache what is shown, so a repeated request returns early or only swaps
 * the skin, and DestroyHero clears that cache so the next request loads again. ChangeSkin works on
 * the loaded object and falls back to its initial skin when the requested one is rejected.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class HeroSkeletonLoader : MonoBehaviour {

    #region preData

    public GameObject loadedHero;
    public DataType.HeroType loadedType;

	string loadedSkin = "default";

    public bool isPreLoad;

    #endregion

    #region Unity functions

    private void Start()
    {
        // A preloaded loader is left for its owner to fill; otherwise the selected character is
        // shown when nothing has been loaded yet.
        if (isPreLoad)
        {
            return;
        }

		if (loadedType == DataType.HeroType.NONE) {
			LoadUICharacter (Global.instance.characterType, null);
		}
    }
    #endregion

    #region Load Method
    /// <summary>
    /// Resetting the type and skin makes the next load call rebuild the object.
    /// </summary>
    public void DestroyHero() {
        Destroy(loadedHero);
        loadedHero = null;
        loadedType = DataType.HeroType.NONE;
        loadedSkin = null;
    }
	public void LoadUICharacter( int currentType, string animationName = null ){
		LoadUICharacter( (DataType.HeroType)currentType, animationName );
	}

	/// <summary>
	/// This path always uses the default skin. A NONE type means the selected character, and a null
	/// animation means Menu_Idle.
	/// </summary>
	public void LoadUICharacter(DataType.HeroType currentType, string animationName = null)
	{
		string skinName = "default";

		if (currentType == DataType.HeroType.NONE) {
			currentType = Global.instance.characterType;
		}
		if (animationName == null) {
			animationName = "Menu_Idle";
		}
		if (loadedType == currentType && loadedSkin == skinName && loadedHero != null) {
			return;
		}
		loadedType = currentType;
		loadedSkin = skinName;

		string path = Global.instance.GetCharacterSkeletonPath(currentType);
		GameObject tarObj = ResourceTrey.ResourceTrey.Load<GameObject>(path);
		// The old object is replaced only when the new prefab loads.
		if (tarObj != null)
		{
			if (loadedHero != null)
			{
				DestroyImmediate(loadedHero);
			}

			GameObject heroObj = (GameObject)Instantiate(tarObj);
			heroObj.transform.SetParent(transform);
			heroObj.transform.localScale = tarObj.transform.localScale;
			heroObj.transform.localPosition = Vector3.zero;

			heroObj.GetComponent<SkeletonAnimation>().state.SetAnimation( 0,  animationName,  true);

			// Every direct child of the new hero is deactivated, so only the root skeleton object
			// stays active.
			for(int i = 0,ih = heroObj.transform.childCount; i < ih ; ++i )
			{
				heroObj.transform.GetChild( i ).gameObject.SetActive( false );
			}

			loadedHero = heroObj;
		}
	}

	public void ChangeSkin(int _character_id, int _skinKey){
		ChangeSkin( (DataType.HeroType)_character_id, _skinKey );
	}
	public void ChangeSkin(int _character_id, string _skinName){
		ChangeSkin( (DataType.HeroType)_character_id, _skinName );
	}

	/// <summary>
	/// Only key 0 is handled, as the default skin; other keys change nothing.
	/// </summary>
	public void ChangeSkin(DataType.HeroType _character_type, int _skinKey){

		if (_skinKey == 0) {
			ChangeSkin( _character_type, "default" );
		} 
	}

	/// <summary>
	/// Needs a loaded hero, and the cache is updated before the skin is applied. A skin name the
	/// skeleton rejects with ArgumentException is replaced by the skin it started with. Setting
	/// slots to the setup pose and reapplying the animation state refreshes the attachments at
	/// once.
	/// </summary>
	public void ChangeSkin(DataType.HeroType _character_type, string _skinName){


		SkeletonAnimation ani = loadedHero.GetComponent<SkeletonAnimation>();


		string loadedKey = ani.initialSkinName;

		loadedType = _character_type;
		loadedSkin = _skinName;


		try 
		{
			ani.skeleton.SetSkin( _skinName );
			ani.skeleton.SetSlotsToSetupPose();
			ani.AnimationState.Apply( ani.skeleton );
		}
		catch (System.ArgumentException)
		{
			ani.skeleton.SetSkin( loadedKey );
			ani.skeleton.SetSlotsToSetupPose ();
			ani.AnimationState.Apply (ani.skeleton);
		}

	}


	/// <summary>
	/// The skin key is not passed on: 0 is sent instead, and the next overload uses the default
	/// skin anyway.
	/// </summary>
	public void LoadUICharacterWithSkin(int currentType, int skinKey, string animationName = null)
	{
		LoadUICharacterWithSkin((DataType.HeroType)currentType, 0, animationName);
	}


	/// <summary>
	/// skinKey is not used here; the default skin is requested.
	/// </summary>
	public void LoadUICharacterWithSkin(DataType.HeroType currentType, int skinKey, string animationName = null)
	{
		LoadUICharacterWithSkin( currentType, "default", animationName);
		
	}

	public void LoadUICharacterWithSkin(int currentType,string skinName, string animationName = null)
	{
		LoadUICharacterWithSkin((DataType.HeroType)currentType, skinName, animationName);
	}

	public void LoadUICharacterWithSkin(DataType.HeroType currentType, string skinName, string animationName = null)
	{
		if (currentType == DataType.HeroType.NONE) {
			currentType = Global.instance.characterType;
		}
		if (animationName == null) {
			animationName = "Menu_Idle";
		}

		// When the same type is already shown, only the skin is swapped, and only if it differs
		// from the cached one.
		if (loadedHero != null && loadedType == currentType)
		{ //same characterType && if is destoryed loadedHero. it's means reqire need reload
			
			if (loadedSkin != skinName) {
				ChangeSkin( currentType, skinName );
			}
			return;
		}
		loadedType = currentType;
		loadedSkin = skinName;

		string path = Global.instance.GetCharacterSkeletonPath(currentType);
		GameObject tarObj = ResourceTrey.ResourceTrey.Load<GameObject>(path);
		if (tarObj != null)
		{
			if (loadedHero != null)
			{
				DestroyImmediate(loadedHero);
			}
			GameObject heroObj = (GameObject)Instantiate(tarObj);
			heroObj.transform.SetParent(transform);
			heroObj.transform.localScale = tarObj.transform.localScale;
			heroObj.transform.localPosition = Vector3.zero;
			// loadedHero must be assigned before ChangeSkin, which reads it. The skin is applied
			// only when it differs from the prefab's initial skin.
			loadedHero = heroObj;

			string loadedKey = heroObj.GetComponent<SkeletonAnimation>().initialSkinName;
			if( skinName != loadedKey ) {
				ChangeSkin( loadedType, skinName );
			} 

			loadedHero.GetComponent<SkeletonAnimation>().state.SetAnimation( 0,  animationName,  true);

			for(int i = 0,ih =loadedHero.transform.childCount; i < ih ; ++i )
			{
				loadedHero.transform.GetChild( i ).gameObject.SetActive( false );
			}
		}
	}
	#endregion
}

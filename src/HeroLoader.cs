/*
 * Keeps a single scene instance, set in Awake, that loads the selected character's prefab as its
 * child and replaces any hero already loaded.
 */
using UnityEngine;

public class HeroLoader : MonoBehaviour {

	#region Singletone
	private static HeroLoader _instance = null;

	public static HeroLoader instance {
		get {
			return _instance;
		}
	}
	#endregion
	public GameObject loadedHero;
	DataType.HeroType loadedType;
	DataType.HeroType currentType = DataType.HeroType.PAPA_PENGUIN;


	#region Unity functions
	private void Awake() {
		_instance = this;

		LoadMainCharacter ();
	}
	#endregion

	#region Load Method
	public void LoadMainCharacter() {
		currentType = Global.instance.characterType;
		// Reloading is skipped when the same type is loaded and its object still exists.
		if (loadedType == currentType && loadedHero != null) {
			return;
		}
		loadedType = currentType;


		string path = Global.instance.GetCharacterPath (currentType);


		GameObject prefHero = ResourceTrey.ResourceTrey.Load<GameObject> (path);

		
		// The old hero is destroyed only once the new prefab has loaded, and loadedHeroType is
		// updated only in that case.
		if (prefHero != null) {
			DestroyImmediate (loadedHero);
			GameObject heroObj = (GameObject)Instantiate (prefHero);
			heroObj.transform.SetParent (transform);
			heroObj.transform.localScale = prefHero.transform.localScale;
			heroObj.transform.localPosition = Vector3.zero;
			Global.instance.loadedHeroType = Global.instance.characterType;
			loadedHero = heroObj;
		}

	}
	#endregion
}

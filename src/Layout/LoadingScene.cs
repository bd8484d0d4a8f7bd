// Scene "Loading" (GameSceneManager.TYPE.LOADING), built in code: the persistent managers under a
// DontDestroy parent, the HUD (ButtonInfo, kept across scenes), the loading bar and the LoadingSceneManager
// that starts the game.
using UnityEngine;
using UnityEngine.UI;

public static partial class Layout
{
	static void BuildLoadingScene()
	{
		// The persistent managers come first, so DataManager.instance finds the kept one.
		GameObject keep = Make("DontDestroy", null, typeof(DontDestroy));
		Make("DataManager", keep.transform, typeof(DataManagerCreator));
		Make("StageMapManager", keep.transform, typeof(StageManagerCreator));
		Make("GameManager", keep.transform, typeof(GameManagerCreator));
		Activate(keep);

		GameObject[] basics = MakeSceneBasics();
		GameObject hud = MakeButtonInfo();
		hud.GetComponent<ButtonInfo>().prefShopPanel = ShopPanelPrefab();
		hud.GetComponent<ButtonInfo>().prefNoticePanel = noticePanelPrefab;

		GameObject canvas = MakeCanvas("Canvas", 0);
		GameObject loadingBar = Make("LoadingBar", canvas.transform, typeof(Image));
		Image barImage = Make<Image>("Bar", loadingBar.transform);
		barImage.type = Image.Type.Filled;
		loadingBar.SetActive(false);

		GameObject managerObject = Make("LoadingSceneManager", null);
		LoadingSceneManager manager = managerObject.AddComponent<LoadingSceneManager>();
		manager.loadingBar = loadingBar;
		manager.loadingBarImage = barImage;
		manager.prefFadeWhite = MakeFadePrefab("FadeWhite");

		Activate(basics);
		hud.GetComponent<ButtonInfo>().prefShopIgloo = ShopIglooPrefab();
		Activate(hud);
		Activate(canvas, managerObject);
	}
}

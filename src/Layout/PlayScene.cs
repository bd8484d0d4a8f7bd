// Scene "Play" (GameSceneManager.TYPE.PLAY_GAME), built in code: the scene's GameManager and FxManager
// (AudioManager is the persistent one the loading scene made), the PlayManager with its hero loader, camera
// rig, joystick, map holder and HUD, the TiltController; and the prefabs a stage of plain floes loads: the
// hero for each Heroes/Hero_<n> path, the IceBerg floe, the GoldFish flags, the effects and the end panels.
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Layout
{
	static GameObject prefIceBerg;
	static GameObject[] prefGoldFishes;
	static GameObject prefClearPanel;
	static GameObject prefFailPanel;
	static FxManager fxPrefabs;

	static partial void RegisterPlay()
	{
		Engine.RegisterScene("Play", BuildPlayScene);

		for (int n = (int)DataType.HeroType.PAPA_PENGUIN; n < (int)DataType.HeroType.MAX; n++)
		{
			int type = n;
			Resources.RegisterPrefab(Define.hero_res_path + "Hero_" + type, () => MakeHeroPrefab(type));
		}
	}

	static void BuildPlayScene()
	{
		MakePlayPrefabs();
		GameObject[] basics = MakeSceneBasics();

		GameObject gameManager = Make("GameManager", null, typeof(GameManager));

		GameObject fxObject = Make("FxManager", null, typeof(FxManager));
		FxManager fx = fxObject.GetComponent<FxManager>();
		fx.prefFxTrample = fxPrefabs.prefFxTrample;
		fx.prefFxFirework = fxPrefabs.prefFxFirework;
		fx.prefFxSplash = fxPrefabs.prefFxSplash;
		fx.prefFxBigSplash = fxPrefabs.prefFxBigSplash;
		fx.prefFxIceCrack = fxPrefabs.prefFxIceCrack;
		fx.prefFxRevive = fxPrefabs.prefFxRevive;
		fx.prefFxReviveGround = fxPrefabs.prefFxReviveGround;
		fx.prefBonusZone = fxPrefabs.prefBonusZone;
		fx.prefGoalFlag = fxPrefabs.prefGoalFlag;

		GameObject map = Make("Map", null, typeof(MapManager));
		MapManager mapManager = map.GetComponent<MapManager>();
		mapManager.mapLoader = Make<MapLoader>("MapLoader", map.transform);
		mapManager.mapLoader.prefFootholdList = new GameObject[] { prefIceBerg };
		mapManager.mapLoader.prefVillianList = new GameObject[0];
		mapManager.mapLoader.prefEventFlagList = prefGoldFishes;
		mapManager.mapLoader.prefUnderOceanObject = new GameObject[0];
		mapManager.footHoldsParent = Make("FootHolds", map.transform).transform;
		mapManager.villiansParent = Make("Villians", map.transform).transform;
		mapManager.eventFlagsParent = Make("EventFlags", map.transform).transform;

		GameObject zimmyZip = Make("ZimmyZip", null, typeof(CameraWork));
		GameObject camera = Make("Main Camera", zimmyZip.transform, typeof(Camera));
		camera.tag = "MainCamera";

		GameObject canvas = MakeCanvas("PlayCanvas", 0);
		GameObject joyStick = Make("JoyStick", canvas.transform, typeof(Image));
		Image progress = Make<Image>("Progress", canvas.transform);
		progress.type = Image.Type.Filled;
		MakePauseButton(canvas.transform);

		GameObject heroLoader = Make("HeroLoader", null, typeof(HeroLoader));

		GameObject managerObject = Make("PlayManager", null, typeof(PlayManager));
		PlayManager manager = managerObject.GetComponent<PlayManager>();
		manager.heroLoader = heroLoader.GetComponent<HeroLoader>();
		manager.mapManager = mapManager;
		manager.zimmyZip = zimmyZip;
		manager.joyStick = joyStick;
		manager.prefClearPanel = prefClearPanel;
		manager.prefFailPanel = prefFailPanel;
		manager.countText = MakeText("CountText", canvas.transform);
		manager.timeText = MakeText("TimeText", canvas.transform);
		manager.scoreText = MakeText("ScoreText", canvas.transform);
		manager.fishText = MakeText("FishText", canvas.transform);
		manager.progressIndicator = progress;

		GameObject tilt = Make("TiltController", null, typeof(TiltController));

		Activate(basics);
		Activate(gameManager, fxObject, map, zimmyZip, canvas, heroLoader, managerObject, tilt);
	}

	/// <summary>
	/// Built once a run: the floe, the fish, the effects and the end panels the scene links.
	/// </summary>
	static void MakePlayPrefabs()
	{
		if (prefIceBerg != null)
		{
			return;
		}

		prefIceBerg = MakeIceBergPrefab();
		prefGoldFishes = new GameObject[]
		{
			MakeGoldFishPrefab("GoldFish", EventFlag.TYPE.fish),
			MakeGoldFishPrefab("GoldFish_Fly", EventFlag.TYPE.fish_fly),
			MakeGoldFishPrefab("GoldFish_Surface", EventFlag.TYPE.fish_surface),
		};

		GameObject holder = Make("FxPrefabs", null, typeof(FxManager));
		fxPrefabs = holder.GetComponent<FxManager>();
		fxPrefabs.prefFxTrample = MakeEffectPrefab("FxTrample");
		fxPrefabs.prefFxFirework = MakeEffectPrefab("FxFirework", typeof(ParticleSystem), typeof(MeshRenderer));
		fxPrefabs.prefFxSplash = MakeEffectPrefab("FxSplash");
		fxPrefabs.prefFxBigSplash = MakeEffectPrefab("FxBigSplash");
		fxPrefabs.prefFxIceCrack = MakeEffectPrefab("FxIceCrack");
		fxPrefabs.prefFxRevive = MakeEffectPrefab("FxRevive");
		fxPrefabs.prefFxReviveGround = MakeEffectPrefab("FxReviveGround");
		fxPrefabs.prefBonusZone = MakeBonusZonePrefab();
		fxPrefabs.prefGoalFlag = AsPrefab(MakeSkeleton("GoalFlag", null, "Spine/GoalFlag").gameObject);
		AsPrefab(holder);

		prefClearPanel = MakeEndPanelPrefab("GameClearPanel", "STAGE CLEAR", true);
		prefFailPanel = MakeEndPanelPrefab("GameOverPanel", "GAME OVER", false);
	}

	static SkeletonAnimation MakeSkeleton(string name, Transform parent, string dataPath)
	{
		SkeletonAnimation ani = Make<SkeletonAnimation>(name, parent);
		ani.skeletonDataAsset = new SkeletonDataAsset { name = dataPath };
		return ani;
	}

	static T MakeTrigger<T>(GameObject go, string tag) where T : Collider2D
	{
		go.tag = tag;
		T collider = go.AddComponent<T>();
		collider.isTrigger = true;
		return collider;
	}

	/// <summary>
	/// The hero: Hero on the root; its skeleton (ani, with HeroBody); the HERO trigger under colliders;
	/// the shadow; and the footprint, trail and barrier prefabs it makes.
	/// </summary>
	static GameObject MakeHeroPrefab(int type)
	{
		GameObject root = Make("Hero_" + type, null, typeof(Hero));
		Hero hero = root.GetComponent<Hero>();
		hero.ani = MakeSkeleton("ani", root.transform, "Spine/Hero");
		hero.ani.gameObject.AddComponent<HeroBody>();

		hero.colliders = Make("colliders", root.transform);
		GameObject checker = Make("HeroChecker", hero.colliders.transform, typeof(HeroChecker));
		MakeTrigger<CircleCollider2D>(checker, "HERO").radius = 0.15f;

		hero.shadow = Make("shadow", root.transform, typeof(SpriteRenderer), typeof(HeroShadow));

		GameObject footPrint = Make("FootPrint", null, typeof(Mask_IceBergAll));
		GameObject crack = Make("Crack", footPrint.transform, typeof(SpriteRenderer), typeof(IceCrack));
		footPrint.GetComponent<Mask_IceBergAll>().maskTarget = crack;
		hero.prefFootPrint = AsPrefab(footPrint);
		hero.prefTrail = MakeEffectPrefab("Trail", typeof(TrailRenderer));
		hero.prefBarrier = MakeEffectPrefab("Barrier", typeof(SpriteRenderer));
		return AsPrefab(root);
	}

	/// <summary>
	/// The plain floe: IceBerg on a FOOTHOLD trigger (radius 0.4, times the map's scale), its skeleton
	/// with a "Top" bone, and the CenterPoint the hero is put on and the bonus zone is sized to.
	/// </summary>
	static GameObject MakeIceBergPrefab()
	{
		GameObject go = Make("IceBerg", null);
		MakeTrigger<CircleCollider2D>(go, "FOOTHOLD").radius = 0.4f;
		IceBerg iceBerg = go.AddComponent<IceBerg>();
		iceBerg.type = FootHold.TYPE.iceberg;
		iceBerg.ani = MakeSkeleton("ani", go.transform, "Spine/IceBerg");

		GameObject center = Make("CenterPoint", go.transform, typeof(CircleCollider2D));
		center.transform.localScale = new Vector3(0.26f, 0.26f, 1f);
		iceBerg.centerPoint = center.transform;
		return AsPrefab(go);
	}

	static GameObject MakeGoldFishPrefab(string name, EventFlag.TYPE type)
	{
		GameObject go = Make(name, null);
		MakeTrigger<CircleCollider2D>(go, "GOLD_FISH").radius = 0.3f;
		go.AddComponent<GoldFish>().type = type;
		return AsPrefab(go);
	}

	/// <summary>
	/// The bonus zone put on bonus floes and the goal: BonusScoreMark on an EVENTFLAG trigger.
	/// </summary>
	static GameObject MakeBonusZonePrefab()
	{
		GameObject go = Make("BonusZone", null, typeof(SpriteRenderer));
		MakeTrigger<CircleCollider2D>(go, "EVENTFLAG");
		BonusScoreMark mark = go.AddComponent<BonusScoreMark>();
		mark.type = EventFlag.TYPE.bonus_score_mark;
		mark._renderer = go.GetComponent<SpriteRenderer>();
		mark._spritePush = Resources.Load<Sprite>("Fx/bonus_zone_push");
		return AsPrefab(go);
	}

	static GameObject MakeEffectPrefab(string name, params System.Type[] components)
	{
		return AsPrefab(Make(name, null, components));
	}

	/// <summary>
	/// An end panel: its title, retry and back to the map, and on a clear also back to the title.
	/// </summary>
	static GameObject MakeEndPanelPrefab(string name, string title, bool withTitleButton)
	{
		GameObject go = Make(name, null, typeof(Image), typeof(GameEndPanel));
		GameEndPanel panel = go.GetComponent<GameEndPanel>();
		MakeText("Title", go.transform, title);
		MakeButton("RetryButton", go.transform, panel.GoRetry);
		MakeButton("BackButton", go.transform, panel.OnBtnSelect_GoBack);
		if (withTitleButton)
		{
			MakeButton("TitleButton", go.transform, panel.OnBtnSelect_GoTitle);
		}
		return AsPrefab(go);
	}
}

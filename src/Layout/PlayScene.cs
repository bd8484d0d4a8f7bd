// Scene "Play" (GameSceneManager.TYPE.PLAY_GAME), built in code: the scene's GameManager and FxManager
// (AudioManager is the persistent one the loading scene made), the PlayManager with its hero loader, camera
// rig (with the sea), joystick, map holder and HUD, the TiltController; and the prefabs a stage loads: the
// hero for each Heroes/Hero_<n> path, the floes of each kind and the slide strip with what it holds, the sea
// creatures, the GoldFish flags, the effects and the end panels.
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Layout
{
	static GameObject prefIceBerg;
	static GameObject[] prefFootholds;
	static GameObject[] prefVillians;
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
		fx.prefFxRevive = fxPrefabs.prefFxRevive;
		fx.prefFxReviveGround = fxPrefabs.prefFxReviveGround;
		fx.prefBonusZone = fxPrefabs.prefBonusZone;
		fx.prefGoalFlag = fxPrefabs.prefGoalFlag;

		GameObject map = Make("Map", null, typeof(MapManager));
		MapManager mapManager = map.GetComponent<MapManager>();
		mapManager.mapLoader = Make<MapLoader>("MapLoader", map.transform);
		mapManager.mapLoader.prefFootholdList = prefFootholds;
		mapManager.mapLoader.prefVillianList = prefVillians;
		mapManager.mapLoader.prefEventFlagList = prefGoldFishes;
		mapManager.mapLoader.prefUnderOceanObject = new GameObject[0];
		mapManager.footHoldsParent = Make("FootHolds", map.transform).transform;
		mapManager.villiansParent = Make("Villians", map.transform).transform;
		mapManager.eventFlagsParent = Make("EventFlags", map.transform).transform;

		GameObject zimmyZip = Make("ZimmyZip", null, typeof(CameraWork));
		GameObject camera = Make("Main Camera", zimmyZip.transform, typeof(Camera));
		camera.tag = "MainCamera";
		MakeSea(zimmyZip.transform);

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
		prefFootholds = MakeFootholdPrefabs();
		prefVillians = MakeVillianPrefabs();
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
		MakeTrigger<CircleCollider2D>(Make("ActiveSensor", hero.colliders.transform), "ACTIVE_SENSOR").radius = 1.5f;

		hero.shadow = Make("shadow", root.transform, typeof(SpriteRenderer), typeof(HeroShadow));

		GameObject footPrint = Make("FootPrint", null, typeof(Mask_IceBergAll));
		GameObject crack = Make("Crack", footPrint.transform, typeof(SpriteRenderer), typeof(IceCrack));
		footPrint.GetComponent<Mask_IceBergAll>().maskTarget = crack;
		hero.prefFootPrint = AsPrefab(footPrint);
		hero.prefTrail = MakeEffectPrefab("Trail", typeof(TrailRenderer), typeof(SnowTrail));
		hero.prefTrail.GetComponent<SnowTrail>().trail = hero.prefTrail.GetComponent<TrailRenderer>();
		hero.prefBarrier = MakeEffectPrefab("Barrier", typeof(SpriteRenderer));
		return AsPrefab(root);
	}

	/// <summary>
	/// The plain floe: IceBerg on a FOOTHOLD trigger (radius 0.4, times the map's scale), its skeleton
	/// with a "Top" bone, and the CenterPoint the hero is put on and the bonus zone is sized to.
	/// </summary>
	static GameObject MakeIceBergPrefab()
	{
		return AsPrefab(MakeFloe<IceBerg>("IceBerg", FootHold.TYPE.iceberg, true).gameObject);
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

	/// <summary>
	/// The floes in FootHold.TYPE order, as MapLoader picks them by the map's keys: the plain IceBerg,
	/// the six moving kinds, the trap, the melting floe, the ring (JohnDoe, sinks after one step) and
	/// the slide strip.
	/// </summary>
	static GameObject[] MakeFootholdPrefabs()
	{
		return new GameObject[]
		{
			prefIceBerg,
			MakeIceBergMovePrefab(FootHold.TYPE.icebergMoveH),
			MakeIceBergMovePrefab(FootHold.TYPE.icebergMoveV),
			MakeIceBergMovePrefab(FootHold.TYPE.icebergMoveShuttleH),
			MakeIceBergMovePrefab(FootHold.TYPE.icebergMoveShuttleV),
			MakeIceBergMovePrefab(FootHold.TYPE.icebergMoveOneWayH),
			MakeIceBergMovePrefab(FootHold.TYPE.icebergMoveOneWayV),
			AsPrefab(MakeFloe<IcebergTrap>("IcebergTrap", FootHold.TYPE.icebergTrap, true).gameObject),
			MakeIceBergMeltPrefab(),
			AsPrefab(MakeFloe<JohnDoe>("JohnDoe", FootHold.TYPE.icebergRing, true).gameObject),
			MakeSlideAreaPrefab(),
		};
	}

	/// <summary>
	/// A floe of kind T: its skeleton child, the CenterPoint the hero is put on and the bonus zone is
	/// sized to, and (when round) its FOOTHOLD circle.
	/// </summary>
	static T MakeFloe<T>(string name, FootHold.TYPE type, bool round) where T : IceBerg
	{
		GameObject go = Make(name, null);
		if (round)
		{
			MakeTrigger<CircleCollider2D>(go, "FOOTHOLD").radius = 0.4f;
		}
		T floe = go.AddComponent<T>();
		floe.type = type;
		floe.ani = MakeSkeleton("ani", go.transform, "Spine/" + name);
		GameObject center = Make("CenterPoint", go.transform, typeof(CircleCollider2D));
		center.transform.localScale = new Vector3(0.26f, 0.26f, 1f);
		floe.centerPoint = center.transform;
		return floe;
	}

	/// <summary>
	/// A moving floe: three FOOTHOLD polygons, off until it picks one (0 stop and shuttle, 1 and 2 the
	/// one-way directions), the start and destination markers and the wave effect.
	/// </summary>
	static GameObject MakeIceBergMovePrefab(FootHold.TYPE type)
	{
		IceBergMove move = MakeFloe<IceBergMove>("IceBergMove", type, false);
		GameObject go = move.gameObject;
		go.name = type.ToString();
		go.tag = "FOOTHOLD";
		move.colls = new PolygonCollider2D[3];
		for (int i = 0; i < move.colls.Length; i++)
		{
			move.colls[i] = go.AddComponent<PolygonCollider2D>();
			move.colls[i].isTrigger = true;
			move.colls[i].points = new Vector2[] { new Vector2(-0.4f, -0.4f), new Vector2(0.4f, -0.4f), new Vector2(0.4f, 0.4f), new Vector2(-0.4f, 0.4f) };
			move.colls[i].enabled = false;
		}
		move.markerStart = Make("MarkerStart", go.transform).transform;
		move.markerDest = Make("MarkerDest", go.transform).transform;
		move.fxWave = Make("FxWave", go.transform, typeof(ParticleSystem));
		return AsPrefab(go);
	}

	static GameObject MakeIceBergMeltPrefab()
	{
		IceBergMelt melt = MakeFloe<IceBergMelt>("IceBergMelt", FootHold.TYPE.icebergMelt, true);
		melt.meltingZone = Make("MeltingZone", melt.transform, typeof(SpriteRenderer));
		return AsPrefab(melt.gameObject);
	}

	/// <summary>
	/// The slide strip: its FOOTHOLD box (sized by ApplyArea), the SizeController, the start, middle and
	/// end pieces it copies (2.56 high), the sinking image where seals dive and the SlidingAreaObject holder with the
	/// crevasses, seals and crab. The end piece carries the end checker (forced jump out), the goal
	/// checker below it (long enough for the hero to stop inside), the goal flag position and the bonus line.
	/// </summary>
	static GameObject MakeSlideAreaPrefab()
	{
		GameObject go = Make("SlideArea", null);
		MakeTrigger<BoxCollider2D>(go, "FOOTHOLD").enabled = false;
		SlideArea area = go.AddComponent<SlideArea>();
		area.type = FootHold.TYPE.slideArea;
		area.sizeController = Make("SizeController", go.transform, typeof(MeshRenderer), typeof(SlideAreaSizeController)).transform;
		area.sizeController.localScale = new Vector3(7f, 1f, 1f);

		Sprite piece = Sprite.Create(null, new Rect(0, 0, 256, 256), Vector2.zero);
		area.areaStart = MakeSlidePiece("AreaStart", go.transform, piece);
		area.areaMiddle = MakeSlidePiece("AreaMiddle", go.transform, piece);
		area.areaEndStart = MakeSlidePiece("AreaEndStart", go.transform, piece);
		area.areaEnd = MakeSlidePiece("AreaEnd", go.transform, piece);
		BoxCollider2D endBox = area.areaEnd.AddComponent<BoxCollider2D>();
		endBox.isTrigger = true;
		endBox.size = new Vector2(7f, 1f);
		endBox.offset = new Vector2(0f, 3.5f);
		area.areaEnd.AddComponent<SlideAreaEndChecker>();
		GameObject goalChecker = Make("GoalChecker", area.areaEnd.transform, typeof(SlideAreaGoalChecker));
		goalChecker.transform.localPosition = new Vector3(0f, -0.5f, 0f);
		goalChecker.AddComponent<BoxCollider2D>().isTrigger = true;
		goalChecker.GetComponent<BoxCollider2D>().size = new Vector2(7f, 4f);
		Make("GoalFlagPosition", area.areaEnd.transform);
		MakeBonusScoreLine(area.areaEnd.transform);

		area.sinkImage = Make("SinkImage", go.transform, typeof(SpriteRenderer), typeof(OrderInLayer), typeof(SlideAreaDiveChecker));
		area.sinkImage.AddComponent<BoxCollider2D>().isTrigger = true;
		area.sinkImage.GetComponent<BoxCollider2D>().size = new Vector2(7f, 1f);
		SlidingAreaObjectManager holder = Make<SlidingAreaObjectManager>("SlidingAreaObject", go.transform);
		holder.prefList = new GameObject[]
		{
			MakeCrevassePrefab("Crevasse_Center", SlidingAreaObject.TYPE.crevasse_center),
			MakeCrevassePrefab("Crevasse_Left", SlidingAreaObject.TYPE.crevasse_left),
			MakeCrevassePrefab("Crevasse_Right", SlidingAreaObject.TYPE.crevasse_right),
			MakeSealPrefab("Seal_Sleep", SlidingAreaObject.TYPE.seal_sleep),
			MakeSealPrefab("Seal_Run", SlidingAreaObject.TYPE.seal_run),
			MakeCrabPrefab(),
		};
		area.slidingAreaObject = holder.transform;
		return AsPrefab(go);
	}

	static GameObject MakeSlidePiece(string name, Transform parent, Sprite sprite)
	{
		GameObject go = Make(name, parent, typeof(SpriteRenderer));
		go.GetComponent<SpriteRenderer>().sprite = sprite;
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// The bonus line before the strip's goal: a BONUS_SCORE_LINE box sized by its LineSize child (with
	/// PointA and PointB), the side areas, the observers that keep it out of diving areas, and the
	/// checker past it that counts a miss.
	/// </summary>
	static void MakeBonusScoreLine(Transform end)
	{
		GameObject go = Make("BonusScoreLine", end);
		go.transform.localPosition = new Vector3(0f, -4f, 0f);
		MakeTrigger<BoxCollider2D>(go, "BONUS_SCORE_LINE");
		BonusScoreLine line = go.AddComponent<BonusScoreLine>();
		line.type = SlidingAreaObject.TYPE.max;	// ApplyArea moves it among the strip's objects; a map's types from 6 on are not loaded
		line.sizeController = Make("LineSize", go.transform).transform;
		line.sizeController.localScale = new Vector3(2.5f, 0.6f, 1f);
		Make("PointA", line.sizeController);
		Make("PointB", line.sizeController);
		line.leftArea = Make("LeftArea", go.transform).transform;
		line.rightArea = Make("RightArea", go.transform).transform;
		line.leftObserver = Make<ResizingObserver>("LeftObserver", go.transform);
		line.leftObserver.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
		line.rightObserver = Make<ResizingObserver>("RightObserver", go.transform);
		line.rightObserver.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
		line.changeImageTarget = new SpriteRenderer[0];
		line.changeImageSprite = new Sprite[0];
		GameObject failed = Make("FailedChecker", go.transform, typeof(BonusScoreLineFailedChecker));
		failed.transform.localPosition = new Vector3(0f, 0.8f, 0f);
		BoxCollider2D failedBox = failed.AddComponent<BoxCollider2D>();
		failedBox.isTrigger = true;
		failedBox.size = new Vector2(7f, 0.5f);
	}

	static GameObject MakeCrevassePrefab(string name, SlidingAreaObject.TYPE type)
	{
		GameObject go = Make(name, null, typeof(SpriteRenderer));
		MakeTrigger<BoxCollider2D>(go, "SLIDING_OBJ").size = new Vector2(1.2f, 0.8f);
		go.AddComponent<Crevasse>().type = type;
		return AsPrefab(go);
	}

	/// <summary>
	/// A seal on the strip, named as the hero's landing tells them apart: a SEAL circle and its
	/// skeleton; a running seal waits for the hero to cross its RunStart line 4 below it.
	/// </summary>
	static GameObject MakeSealPrefab(string name, SlidingAreaObject.TYPE type)
	{
		GameObject go = Make(name, null);
		MakeTrigger<CircleCollider2D>(go, "SEAL").radius = 0.5f;
		Seal seal = go.AddComponent<Seal>();
		seal.type = type;
		seal.ani = MakeCreatureSkeleton(go, "Spine/Seal");
		if (type == SlidingAreaObject.TYPE.seal_run)
		{
			MakeMessageLine("RunStartLine", go.transform, "RunStart");
		}
		return AsPrefab(go);
	}

	/// <summary>
	/// The crab: a SLIDING_OBJ box, its skeleton, its dive point, and the CrabLine 4 below it that
	/// wakes it when the hero crosses.
	/// </summary>
	static GameObject MakeCrabPrefab()
	{
		GameObject go = Make("Crab", null);
		MakeTrigger<BoxCollider2D>(go, "SLIDING_OBJ").size = new Vector2(0.8f, 0.6f);
		Crab crab = go.AddComponent<Crab>();
		crab.type = SlidingAreaObject.TYPE.crab;
		crab.ani = MakeCreatureSkeleton(go, "Spine/Crab");
		crab.collDive = Make("CollDive", go.transform);
		crab.collDive.transform.localPosition = new Vector3(0.5f, 0f, 0f);
		MakeMessageLine("CrabLine", go.transform, "WakeUp").AddComponent<CrabLine>();
		return AsPrefab(go);
	}

	/// <summary>A line across the lane, 4 below its parent, that sends message to it once the hero crosses.</summary>
	static GameObject MakeMessageLine(string name, Transform parent, string message)
	{
		GameObject go = Make(name, parent);
		go.transform.localPosition = new Vector3(0f, -4f, 0f);
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(8f, 0.5f);
		MessageSender sender = go.AddComponent<MessageSender>();
		sender.targetObjTag = "HERO";
		sender.message = message;
		return go;
	}

	static SkeletonAnimation MakeCreatureSkeleton(GameObject go, string dataPath)
	{
		SkeletonAnimation ani = MakeSkeleton("ani", go.transform, dataPath);
		ani.gameObject.AddComponent<MeshRenderer>();
		ani.gameObject.AddComponent<OrderInLayerSpine>();
		return ani;
	}

	/// <summary>
	/// The creatures in Villian.TYPE order, as MapLoader picks them by the map's keys (none is made
	/// for the swordfish and the whale, whose classes the game lacks).
	/// </summary>
	static GameObject[] MakeVillianPrefabs()
	{
		BlowFish blowFish = MakeCreature<BlowFish>("BlowFish", 0.4f, Villian.TYPE.blowfish);
		blowFish.gameObject.AddComponent<CollBody>();
		Shark shark = MakeCreature<Shark>("Shark", 1.2f, Villian.TYPE.shark);
		shark.Biter = Make("Biter", shark.transform, typeof(SharkBite));
		CircleCollider2D bite = shark.Biter.AddComponent<CircleCollider2D>();
		bite.isTrigger = true;
		bite.radius = 1.2f;
		shark.Biter.SetActive(false);
		StarFish starFish = MakeCreature<StarFish>("StarFish", 0.4f, Villian.TYPE.starfish);
		starFish.coll = starFish.GetComponent<Collider2D>();
		starFish.coll.enabled = false;
		Turtle turtle = MakeCreature<Turtle>("Turtle", 0.4f, Villian.TYPE.turtle);
		IceBergSeal iceBergSeal = MakeCreature<IceBergSeal>("IceBergSeal", 0.3f, Villian.TYPE.seal);
		Octopus octopus = MakeCreature<Octopus>("Octopus", 0.4f, Villian.TYPE.octopus);
		octopus.coll = octopus.GetComponent<Collider2D>();
		OctopusInk ink = Make<OctopusInk>("OctopusInk", null);
		ink.ani = MakeSkeleton("ani", ink.transform, "Spine/OctopusInk");
		ink.ani.gameObject.AddComponent<MeshRenderer>();
		ink.gameObject.AddComponent<SkeletonAnimationObject>().ani = ink.ani;
		ink.gameObject.AddComponent<OrderInLayer1>();
		octopus.prefInk = AsPrefab(ink.gameObject);

		return new GameObject[]
		{
			AsPrefab(blowFish.gameObject), null, AsPrefab(shark.gameObject), AsPrefab(starFish.gameObject), null,
			AsPrefab(turtle.gameObject), AsPrefab(iceBergSeal.gameObject), AsPrefab(octopus.gameObject),
		};
	}

	/// <summary>
	/// A creature of kind T named as the hero tells them apart: a FLOATING_VILLIAN circle and its skeleton. The
	/// prefab carries its type, which the map editor saves.
	/// </summary>
	static T MakeCreature<T>(string name, float radius, Villian.TYPE type) where T : Villian
	{
		GameObject go = Make(name, null);
		MakeTrigger<CircleCollider2D>(go, "FLOATING_VILLIAN").radius = radius;
		T villian = go.AddComponent<T>();
		villian.type = type;
		villian.ani = MakeCreatureSkeleton(go, "Spine/" + name);
		return villian;
	}

	/// <summary>
	/// The sea the camera rig carries: SeaController and the offset wave it scrolls.
	/// </summary>
	static void MakeSea(Transform rig)
	{
		SeaController sea = Make<SeaController>("Sea", rig);
		sea.wave = Make<_2dxFX_Offset_Wave>("Wave", sea.transform);
		sea.wave.gameObject.AddComponent<SpriteRenderer>();
	}
}

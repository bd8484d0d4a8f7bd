/*
 * Tests for the floes, the slide strip and the sea creatures. PlayMap copies a shipped stage map
 * into a fresh GameRun's data folder as stage 1, starts that stage with a chosen character and
 * waits for a live hero. Each test then drives the hero with Hero.MoveTo, LandAt or the held hop
 * joystick, steps frames through Engine, and checks the state, position and destruction of the
 * objects it looks up with Find or FindObjectOfType. Most tests end with GameRun.AssertNoErrors,
 * and each disposes its run through using.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The floe kinds, the slide strip and the sea creatures, played from the shipped maps that hold them
/// (stage 5 moving floes, 6 trap, melting floe and ring, 7 creatures, 8 the seal on a floe, 9 the slide strip
/// as the goal, 11 a slide strip on the way).
/// </summary>
public class FloeTests
{
	/// <summary>
	/// The property reads PlayManager.instance.hero on each use, so it always refers to the hero of
	/// the scene being played.
	/// </summary>
	static Hero Hero { get { return PlayManager.instance.hero; } }

	/// <summary>
	/// Plays the shipped map of the stage given with the character given: the map is put in the data
	/// folder as stage 1's, which the game reads before its own.
	/// </summary>
	static GameRun PlayMap(int stage, DataType.HeroType character = DataType.HeroType.PAPA_PENGUIN)
	{
		var run = new GameRun();
		// The map comes from the test output folder (AppContext.BaseDirectory). It is copied
		// before StartUntil, so it is already in place when the game starts.
		File.Copy(Path.Combine(System.AppContext.BaseDirectory, "Resources/MapData/stage/stage_" + stage + ".json"), Path.Combine(run.dataPath, "stage_1.json"));
		run.StartUntil("Title");
		// The character is set after the title and before the stage starts, so the hero is created
		// with it.
		Global.instance.characterType = character;
		GameRun.PlaySelectedStage();
		Assert.True(Engine.RunUntil(() => GameRun.Scene == "Play" && Hero != null && Hero.IsLive(), 400), "the hero starts");
		return run;
	}

	static T Find<T>(string name) where T : Component
	{
		// First throws InvalidOperationException when no object has that name, so a missing object
		// fails the test right here.
		return Object.FindObjectsOfType<T>().First(c => c.name == name);
	}

	/// <summary>Puts the hero over a point and runs past its next landing.</summary>
	static void LandAt(Vector3 position)
	{
		Hero.MoveTo(position);
		// Callers check the hero's state right after this, so they rely on this fixed 70-frame
		// wait.
		Engine.RunFrames(70);
	}

	[Fact]
	public void MovingFloesShuttleStopWhenSteppedOnAndOneWayFloesSinkAndRise()
	{
		using (var run = PlayMap(5))
		{
			IceBergMove shuttle = Find<IceBergMove>("icebergMoveShuttleH");
			float x = shuttle.transform.position.x;
			Engine.RunFrames(30);
			Assert.NotEqual(x, shuttle.transform.position.x);

			IceBergMove stop = Find<IceBergMove>("icebergMoveH");
			x = stop.transform.position.x;
			Engine.RunFrames(30);
			Assert.NotEqual(x, stop.transform.position.x);
			LandAt(stop.transform.position);
			Assert.True(Hero.IsLive());
			Vector3 stopped = stop.transform.position;
			Engine.RunFrames(60);
			// Exact equality: the floe must not move at all for 60 frames once the hero stands on
			// it.
			Assert.Equal(stopped, stop.transform.position);

			IceBergMove oneWay = Find<IceBergMove>("icebergMoveOneWayV");
			// The collider that is enabled at this moment is the one watched; it must switch off
			// within 400 frames and back on within 100.
			Collider2D coll = oneWay.colls[1].enabled ? oneWay.colls[1] : oneWay.colls[2];
			Assert.True(Engine.RunUntil(() => !coll.enabled, 400), "the one-way floe sinks at its trip's end");
			Assert.True(Engine.RunUntil(() => coll.enabled, 100), "and rises at its start");

			// Under a parent away from the origin, a floe starts and rises where its markers are in that parent.
			Transform moved = new GameObject("Moved").transform;
			// The parent sits 10 units along x, so a floe placed wrongly at the world origin would
			// fall outside the 10 to 10.5 range checked below.
			moved.position = new Vector3(10f, 0f, 0f);
			PlayManager.instance.mapManager.mapLoader.LoadFootHoldData(LitJson.JsonMapper.ToObject(
				"{\"icebergMoveShuttleH\":[{\"y\":20,\"scale\":2.3,\"actionType\":1,\"dest_X\":2,\"movedTime\":2}],"
				+ "\"icebergMoveOneWayH\":[{\"y\":22.5,\"scale\":2.3,\"actionType\":2,\"dest_X\":2,\"movedTime\":2}]}"), moved, false);
			// One frame lets the loaded floes start before their positions are read.
			Engine.Frame();
			IceBergMove[] floes = moved.GetComponentsInChildren<IceBergMove>();
			Assert.InRange(floes[0].transform.position.x, 10f, 10.5f);
			coll = floes[1].colls[2];
			Assert.True(Engine.RunUntil(() => !coll.enabled, 400) && Engine.RunUntil(() => coll.enabled, 100), "the one-way floe sinks and rises");
			// After a full sink and rise, the one-way floe must be back near its start under the
			// parent.
			Assert.InRange(floes[1].transform.position.x, 10f, 10.5f);
			GameRun.AssertNoErrors();
		}
	}

	[Theory]
	[InlineData(DataType.HeroType.PAPA_PENGUIN, false)]
	[InlineData(DataType.HeroType.MALAMUTE, true)]
	public void ATrapBreaksUnderTheHeroAndOnlyTheMalamuteSurvivesIt(DataType.HeroType character, bool survives)
	{
		using (var run = PlayMap(6, character))
		{
			IcebergTrap trap = Object.FindObjectOfType<IcebergTrap>();
			LandAt(trap.transform.position);

			Assert.Equal(survives, Hero.IsLive());
			// The animation state name is compared as written, "Brake".
			Assert.Equal("Brake", trap.ani.state.ToString());
			// trap == null uses Unity's overloaded equality, which is true once the component's
			// object has been destroyed.
			Assert.True(Engine.RunUntil(() => trap == null, 60), "the trap breaks and is gone");
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void TheMeltingFloeShrinksOnceTheHeroComesNearAndTheRingSinksAfterOneStep()
	{
		using (var run = PlayMap(6))
		{
			IceBergMelt melt = Object.FindObjectOfType<IceBergMelt>();
			Assert.Equal(2.3f, melt.transform.localScale.x);
			LandAt(melt.transform.position);
			Assert.True(melt.transform.localScale.x < 2.3f, "the sensor started the melt");
			Engine.RunFrames(60 * 4);
			// The scale starts at 2.3 and must reach 0.4, to two decimal places, after 240 frames.
			Assert.Equal(0.4f, melt.transform.localScale.x, 2);

			// The ring with the lowest y is the one chosen.
			JohnDoe ring = Object.FindObjectsOfType<JohnDoe>().OrderBy(r => r.transform.position.y).First();
			Vector3 at = ring.transform.position;
			LandAt(at);
			Assert.True(Hero.IsLive(), "the hero survives the first step");
			Assert.True(ring == null, "the ring sank");
			// The position was saved before the ring sank, so the hero lands on the same spot with
			// no ring there.
			LandAt(at);
			Assert.True(Hero.IsDie(), "a second landing there drowns");
			GameRun.AssertNoErrors();
		}
	}

	/// <summary>Plays stage 9 until the hero runs on the slide strip, then puts it at x from y on.</summary>
	static GameRun SlideFrom(DataType.HeroType character, float x, float y)
	{
		GameRun run = PlayMap(9, character);
		// The axis is left held while the caller's test runs.
		Input.SetAxis("Vertical", GameRun.HopJoystick);
		Assert.True(Engine.RunUntil(() => Hero.isOnGround && Hero.transform.position.y > y, 400), "the hero lands on the strip and runs up");
		// Only x changes; y stays on the strip where the hero is running.
		Hero.MoveTo(new Vector3(x, Hero.transform.position.y, 0f));
		return run;
	}

	[Fact]
	public void TheSlideStripRunsTheHeroUpOverItsBonusLineWakesItsCrabAndSealAndClearsWhenItStopsAtTheGoal()
	{
		using (var run = SlideFrom(DataType.HeroType.PAPA_PENGUIN, 0f, 5f))
		{
			Crab crab = Object.FindObjectOfType<Crab>();
			Assert.True(Engine.RunUntil(() => Hero.IsClear(), 300), "the hero slows to a stop at the goal");
			Assert.Equal(0f, Hero.slidingSpeed);
			Assert.Equal(PlayManager.STATE.STAGE_CLEAR, PlayManager.instance.GetGameStatus());
			Assert.NotEqual(Crab.STATE.IDLE, crab.state);
			// A crab still at x = -3 would mean it had not moved.
			Assert.NotEqual(-3f, crab.transform.position.x);
			Assert.Null(Find<Seal>("Seal_Run").transform.Find("RunStartLine"));

			// This wait is not asserted; the score check below fails if the panel never came.
			Engine.RunUntil(() => Object.FindObjectOfType<GameEndPanel>() != null, 200);
			// The whole seconds left are one less than the timer text. For example, a timer
			// reading "21" gives 20, so the expected score is bonusLineScore + 20 *
			// remainTimeScore.
			int wholeSecondsLeft = int.Parse(PlayManager.instance.timeText.text) - 1;
			Assert.Equal(Define.bonusLineScore + wholeSecondsLeft * Define.remainTimeScore, DataManager.instance.userData.stageRecord.GetStageRecord(1).score);
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void AtTheEndOfAStripBeforeTheGoalTheHeroJumpsOutOntoTheFloesBeyond()
	{
		using (var run = PlayMap(11))
		{
			Input.SetAxis("Vertical", GameRun.HopJoystick);
			Assert.True(Engine.RunUntil(() => Hero.isOnGround, 300), "the hero runs on the strip");
			Assert.True(Engine.RunUntil(() => !Hero.isOnGround, 200), "the strip's end throws it out");
			Assert.True(Hero.forceJump);
			// A y above 13 shows the throw lifted the hero, as opposed to a fall off the strip.
			Assert.True(Hero.transform.position.y > 13f);
			Assert.True(Engine.RunUntil(() => Hero.IsClear(), 300), "it lands beyond and reaches the goal");
			GameRun.AssertNoErrors();
		}
	}

	[Theory]
	[InlineData(DataType.HeroType.PAPA_PENGUIN, true)]
	[InlineData(DataType.HeroType.SNOWMAN, false)]
	public void ACrevasseOnTheStripSwallowsTheHeroButNotTheSnowman(DataType.HeroType character, bool falls)
	{
		using (var run = SlideFrom(character, -1.5f, 9f))
		{
			Engine.RunFrames(40);
			Assert.Equal(falls, Hero.IsDie());
			// Both the die state and the "Die_Crevasse" animation must agree with falls, so the
			// snowman shows neither.
			Assert.Equal(falls, Hero.ani.state.ToString() == "Die_Crevasse");
			GameRun.AssertNoErrors();
		}
	}

	[Theory]
	[InlineData(DataType.HeroType.PAPA_PENGUIN, 1f)]
	[InlineData(DataType.HeroType.POLAR_BEAR, 0.5f)]
	public void ASleepingSealOnTheStripWakesAndPushesTheHeroAsideThePolarBearHalfAsFar(DataType.HeroType character, float share)
	{
		using (var run = SlideFrom(character, -2.6f, 10f))
		{
			Seal seal = Find<Seal>("Seal_Sleep");
			Assert.True(Engine.RunUntil(() => seal.state != Seal.STATE.SLEEP, 60), "the hero runs into the seal");
			Engine.RunFrames(30);
			// The expected push is slDistance * 7 / 15, scaled by share, checked to one decimal
			// place. For example, with slDistance 3 the push is 1.4: x ends near -4.0 for the
			// penguin and -3.3 for the polar bear.
			Assert.Equal(-2.6f - Hero.slDistance * 7f / 15f * share, Hero.transform.position.x, 1);
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void ARunningSealHitTwiceTurnsBackAfterEachCrush()
	{
		using (var run = SlideFrom(DataType.HeroType.PAPA_PENGUIN, -2.6f, 10f))
		{
			Seal seal = Find<Seal>("Seal_Sleep");
			Assert.True(Engine.RunUntil(() => seal.state != Seal.STATE.SLEEP, 60), "the hero wakes the seal");
			// The seal's facing is recorded while it is awake but before it runs, and each crush
			// is compared with it.
			bool facing = seal.ani.skeleton.FlipX;
			// The hero is held below the seal until its Start or Crush ends.
			System.Func<bool> heldUntilRun = () => { Hero.MoveTo(seal.transform.position - new Vector3(0f, 2f, 0f)); return seal.ani.state.ToString() == "Run"; };
			// heldUntilRun moves the hero on every poll, so it stays 2 units below the seal until
			// the "Run" state returns.
			Assert.True(Engine.RunUntil(heldUntilRun, 60));
			for (int i = 0; i < 2; i++)
			{
				// Putting the hero 0.3 to the left of the seal makes it collide; a "Crush" must
				// follow within 5 frames.
				Hero.MoveTo(seal.transform.position - new Vector3(0.3f, 0f, 0f));
				Assert.True(Engine.RunUntil(() => seal.ani.state.ToString() == "Crush", 5), "the hero runs into it");
				Assert.NotEqual(facing, seal.ani.skeleton.FlipX);
				Assert.True(Engine.RunUntil(heldUntilRun, 60));
				// Once running again, the seal faces as it did at first. The loop checks this
				// twice, so a second hit turns it the same way.
				Assert.Equal(facing, seal.ani.skeleton.FlipX);
			}
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void ABarrierTakesTheFallOfAHeroThatHopsIntoACrevasse()
	{
		using (var run = PlayMap(9))
		{
			// One barrier is given before the hop, and landing on the crevasse must then leave the
			// hero alive.
			Hero.SetBarrier(1);
			LandAt(Find<Crevasse>("Crevasse_Center").transform.position);
			Assert.True(Hero.IsLive());
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void AFootholdClearedFromTheHerosListIsTakenAgainWhileTheHeroStaysOnIt()
	{
		using (var run = PlayMap(9))
		{
			Hero.ClearCurrentObject();
			Engine.Frame();
			// Exactly one foothold must be back in the list after one frame, not zero and not a
			// duplicate.
			Assert.Single(Hero.curFootHold);
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void TheStarfishRisesAndSinksWithEachJumpAndHoldsTheHeroOnlyWhenUp()
	{
		using (var run = PlayMap(7))
		{
			StarFish starFish = Object.FindObjectOfType<StarFish>();
			// The starfish must rise within 140 frames, with no hero input.
			Assert.True(Engine.RunUntil(() => starFish.state == StarFish.STATE.RISE, 140), "a jump raises it");
			LandAt(starFish.transform.position);
			Assert.True(Hero.IsLive());
			// Landing while it is up leaves the hero alive and sets the starfish sinking, so the
			// second landing finds nothing to stand on.
			Assert.Equal(StarFish.STATE.SINK, starFish.state);
			LandAt(starFish.transform.position);
			Assert.True(Hero.IsDie(), "sunk, it holds nothing");
			GameRun.AssertNoErrors();
		}
	}

	[Theory]
	[InlineData(DataType.HeroType.PAPA_PENGUIN, 1f)]
	[InlineData(DataType.HeroType.BLACK_PENGUIN, 2f)]
	public void AnOctopusInksTheCameraRigOnEveryJumpAndSinksWhenSteppedOn(DataType.HeroType character, float inkSpeed)
	{
		using (var run = PlayMap(7, character))
		{
			Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<OctopusInk>() != null, 140), "a jump near it shoots ink");
			OctopusInk ink = Object.FindObjectOfType<OctopusInk>();
			// The ink is attached under zimmyZip's transform.
			Assert.Same(PlayManager.instance.zimmyZip.transform, ink.transform.parent);
			Engine.Frame();
			// A frame passes first; the ink's timeScale must then be 1 for the penguin and 2 for
			// the black penguin.
			Assert.Equal(inkSpeed, ink.ani.timeScale);

			Octopus octopus = Object.FindObjectOfType<Octopus>();
			LandAt(octopus.transform.position);
			Assert.True(Hero.IsLive());
			Assert.True(Engine.RunUntil(() => octopus == null, 60), "it sinks");
			// Besides being destroyed, the octopus must also be removed from PlayManager's
			// octopuses list.
			Assert.Empty(PlayManager.instance.octopuses);
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void TheHeroLandsOnABlowfishWhichSwimsOffAndOnATurtle()
	{
		using (var run = PlayMap(7))
		{
			BlowFish blowFish = Object.FindObjectOfType<BlowFish>();
			float y = blowFish.transform.position.y;
			LandAt(blowFish.transform.position);
			Assert.True(Hero.IsLive());
			Engine.RunFrames(30);
			Assert.Equal(BlowFish.STATE.SWIM, blowFish.state);
			// A rising y after 30 frames, together with the SWIM state, shows the blowfish swims
			// off after the landing.
			Assert.True(blowFish.transform.position.y > y);

			LandAt(Object.FindObjectOfType<Turtle>().transform.position);
			Assert.True(Hero.IsLive());
			GameRun.AssertNoErrors();
		}
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(1, false)]
	public void ASharkEatsTheHeroUnlessABarrierTakesTheBite(int barrier, bool eaten)
	{
		using (var run = PlayMap(7))
		{
			Hero.SetBarrier(barrier);
			Shark shark = Object.FindObjectOfType<Shark>();
			// The shark is put one unit to the right of the hero, within reach.
			shark.transform.position = Hero.transform.position + new Vector3(1f, 0f, 0f);
			Engine.RunFrames(30);
			Assert.Equal(eaten, Hero.IsDie());
			// An eaten hero also has its animation object deactivated, while a barrier leaves it
			// active.
			Assert.Equal(eaten, !Hero.ani.gameObject.activeSelf);
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void ASharkAttacksABlowfishThatSwimsIntoItsReach()
	{
		using (var run = PlayMap(7))
		{
			BlowFish blowFish = Object.FindObjectOfType<BlowFish>();
			Shark shark = Object.FindObjectOfType<Shark>();
			// The shark sits 3.5 units above the blowfish, so the fish reaches it while swimming
			// off.
			shark.transform.position = blowFish.transform.position + new Vector3(0f, 3.5f, 0f);
			Hero.MoveTo(blowFish.transform.position);
			// MoveTo is used here instead of LandAt, so the wait ends on the frame the blowfish
			// joins curVillian.
			Assert.True(Engine.RunUntil(() => Hero.curVillian.Contains(blowFish.gameObject), 70), "the hero lands on it");
			Assert.True(Engine.RunUntil(() => blowFish == null, 300), "it swims off into the shark's reach and is eaten");
			Assert.Equal(Shark.STATE.JUMP, shark.state);
			// The eaten blowfish must also leave the hero's curVillian list empty.
			Assert.Empty(Hero.curVillian);
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void ASealOnAFloeThrowsTheHeroOffIntoTheWater()
	{
		using (var run = PlayMap(8))
		{
			IceBergSeal seal = Object.FindObjectOfType<IceBergSeal>();
			// The hero lands 0.3 to the left of the seal's center, and it must end up more than 1
			// unit further left.
			LandAt(seal.transform.position - new Vector3(0.3f, 0f, 0f));
			Assert.True(Hero.IsDie());
			Assert.True(Hero.transform.position.x < seal.transform.position.x - 1f, "thrown away from the seal");
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void TheMalamuteIsRevivedFromItsFirstDrowningOnly()
	{
		using (var run = PlayMap(6, DataType.HeroType.MALAMUTE))
		{
			LandAt(new Vector3(0f, 1.25f, 0f));
			// The status stays PLAY after the first drowning, which shows the game did not end.
			Assert.Equal(PlayManager.STATE.PLAY, PlayManager.instance.GetGameStatus());
			Assert.True(Engine.RunUntil(() => Hero.IsLive(), 300), "revived");
			Hero.MoveTo(new Vector3(0f, 1.25f, 0f));
			// A drowning on the same spot after the revival must end the game within 200 frames.
			Assert.True(Engine.RunUntil(() => PlayManager.instance.GetGameStatus() == PlayManager.STATE.GAME_OVER, 200), "the second drowning ends the game");
			GameRun.AssertNoErrors();
		}
	}
}

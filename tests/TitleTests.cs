/*
 * Starts the game to the title, in a new data folder or in one reused from an earlier run, and
 * checks what the title does in its first frames and on taps. Reward tests call Seed, which marks
 * the cloud load as done and writes the reward keys relative to Now. They wrap the run in
 * LocalHour, so the device clock reads the local hour that the reward rule needs. Tests that need
 * replies start a TestServer before the run. TestServer publishes its port in an environment
 * variable, and the game is started after it exists. Without a TestServer, the cloud load fails.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The title screen: its opening, the privacy consent, what runs after sign-in (cloud load, daily and
/// hot-time rewards, mailbox, no-ads offer), the idle shrink of the buttons and the buttons themselves.
/// Rewards follow local time of NetworkAPI.serverTime (now): tests seed the saved reward keys relative to
/// now and set the device time zone so that now falls at the local hour they need.
/// </summary>
public class TitleTests
{
	/// <summary>
	/// Milliseconds, to match ToUnixTimeMilliseconds: Hour is 3,600,000 and Day is 86,400,000.
	/// </summary>
	const long Hour = 60L * 60 * 1000;
	const long Day = 24 * Hour;

	/// <summary>
	/// Read again on each use, so Seed and the assertions both use the current clock.
	/// </summary>
	static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); } }
	static TitleSceneManager Title { get { return TitleSceneManager.instance; } }
	static int Fish { get { return DataManager.instance.userData.fish.GetAmount(); } }

	/// <summary>Starts the game and runs until the title has run its first frames.</summary>
	static void StartTitle(GameRun run)
	{
		run.StartUntil("Title");
		Engine.RunFrames(2);
	}

	/// <summary>Runs frames until a reply from the server has been handled.</summary>
	static void RunUntilReplied(Func<bool> done)
	{
		// Allows up to 600 frames; the test fails if the reply is not handled by then.
		Assert.True(Engine.RunUntil(done, 600));
	}

	/// <summary>A start after the one-time cloud load, whose last daily reward was given at lastDaily.</summary>
	static void Seed(long lastDaily, int dailyIndex = 0)
	{
		// With the cloud load marked done, this start gives its rewards instead of running the
		// one-time load first.
		PlayerPrefs.SetInt("_load_cloud_save", 1);
		// The time is saved as text, in Unix milliseconds.
		Util.ES2Save("save_data", "last_daily_reward_time", lastDaily.ToString());
		Util.ES2Save("save_data", "daily_reward_index", dailyIndex);
	}

	static string SystemMessage()
	{
		SystemMessagePanel panel = UnityEngine.Object.FindObjectOfType<SystemMessagePanel>();
		return panel == null ? null : panel.messageText.text;
	}

	[Fact]
	public void OpeningShowsVersionStageAndTitleArtAndUnlocksAchievements()
	{
		using (var run = new GameRun())
		{
			// Cleared first, so the list holds only the unlocks of this start.
			GPGSManager.instance.unlockedAchievements.Clear();
			// 5 saved ice unlocks both ICE_1 and ICE_5, next to FIRST_PLAY.
			Util.ES2Save("save_data", "ice", 5);
			StartTitle(run);

			Assert.Equal("SOUND_BG_TITLE", AudioManager.instance.curBGMKey);
			Assert.True(AudioManager.instance.GetAudioSourceBG().isPlaying);
			Assert.Equal("Ver " + Application.version, Title.versionText.text);
			Assert.Equal("Stage 1-1", Title.stageText.text);
			Assert.Same(Title.sprTileEN, Title.title.GetComponent<Image>().sprite);
			Assert.False(Title.imgLock.activeSelf);
			Assert.Equal(new[] { "ACHIEVEMENT_ID_FIRST_PLAY", "ACHIEVEMENT_ID_ICE_1", "ACHIEVEMENT_ID_ICE_5" }, GPGSManager.instance.unlockedAchievements);
			Assert.Equal("5", ButtonInfo.instance.top.iceText.text);
		}
	}

	[Theory]
	[InlineData(TextLocalization.LANGUAGE_CODE.KR)]
	[InlineData(TextLocalization.LANGUAGE_CODE.JP)]
	public void TitleArtFollowsTheLanguage(TextLocalization.LANGUAGE_CODE language)
	{
		using (var run = new GameRun())
		{
			Util.ES2Save("../language_data", "curLanguage", (int)language);
			StartTitle(run);
			Sprite expected = language == TextLocalization.LANGUAGE_CODE.KR ? Title.sprTileKR : Title.sprTileJP;
			Assert.Same(expected, Title.title.GetComponent<Image>().sprite);
		}
	}

	[Fact]
	public void PastTheIglooLevelTheLockShowsAndPlayAsksForTheIgloo()
	{
		using (var run = new GameRun())
		{
			// A stage table in the data folder, which the game reads before its own: a second field.
			string stages = string.Join(",", Enumerable.Range(1, 26).Select(k => "{\"KEY\":" + k + ",\"STAGE_KIND\":0}"));
			File.WriteAllText(Path.Combine(run.dataPath, "stage.json"), "{\"stage\":[" + stages + "]}");
			Util.ES2Save("save_data", "cleared_stage_no", 25);
			StartTitle(run);

			Assert.Equal("Stage 2-1", Title.stageText.text);
			Assert.True(Title.imgLock.activeSelf);
			Assert.True(GameRun.Press("BtnPlay"));
			Assert.Equal(TextLocalization.GetLocalText("NEED_IGLOO") + "\n" + TextLocalization.GetLocalText("ICE_DESCRIPTION"), SystemMessage());
			// No scene is queued, so the play button was refused.
			Assert.Null(Engine.PendingScene);
		}
	}

	[Fact]
	public void EuPlayerConsentsOnceThroughThePrivacyPanel()
	{
		// Country DE puts the player in the consent path; the finally clears it so that later
		// tests start outside it.
		Environment.SetEnvironmentVariable("UNITY_COUNTRY", "DE");
		try
		{
			using (var first = new GameRun())
			{
				StartTitle(first);
				Assert.True(Title.panelPrivacy.activeSelf);
				// Accept is refused while the box is unchecked.
				Assert.False(GameRun.Press("BtnPrivacyAccept"));
				Assert.True(GameRun.Press("BtnPrivacyLink"));
				Assert.EndsWith("/privacy_eu.txt", Application.openedUrls.Last());
				// Each press toggles the box: two leave it unchecked and a third checks it.
				GameRun.Press("BtnPrivacyCheck");
				GameRun.Press("BtnPrivacyCheck");
				Assert.False(GameRun.Press("BtnPrivacyAccept"));
				GameRun.Press("BtnPrivacyCheck");
				Assert.True(GameRun.Press("BtnPrivacyAccept"));
				Engine.Frame();
				// The panel has been destroyed, so Unity's overloaded == null holds.
				Assert.True(Title.panelPrivacy == null);
				Assert.True(Util.ES2Load("privacy.dat", "privacy", false));

				// A second start over the same data finds the saved consent and keeps the panel
				// hidden.
				using (var second = new GameRun(first.dataPath))
				{
					StartTitle(second);
					Assert.False(Title.panelPrivacy.activeSelf);
				}
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("UNITY_COUNTRY", null);
		}
	}

	[Fact]
	public void OutsideTheListedCountriesConsentIsSavedAtOnce()
	{
		using (var run = new GameRun())
		{
			StartTitle(run);
			Assert.False(Title.panelPrivacy.activeSelf);
			Assert.True(Util.ES2Load("privacy.dat", "privacy", false));
		}
	}

	[Fact]
	public void AfterSignInTheCloudLoadRunsOnceAndTheNextStartGivesTheRewards()
	{
		// The server is created first, so its port variable is set before the game starts.
		using (var server = new TestServer())
		using (new LocalHour(13))
		using (var first = new GameRun())
		{
			StartTitle(first);
			// On the first start only the cloud load is asked for, and no daily reward follows it.
			RunUntilReplied(() => PlayerPrefs.GetInt("_load_cloud_save") == 1);
			Assert.Equal(new[] { "/load_data" }, server.AccountRequests());
			Assert.False(Title.m_dailyBonusPanel.gameObject.activeSelf);
			Assert.Equal(100, Fish);

			using (var second = new GameRun(first.dataPath))
			{
				StartTitle(second);
				// On the second start, day 1 pays 10 (100 → 110); at local 13:00, closing the
				// daily panel pays the hot-time 20 (→ 130), and OK then asks for the mail list.
				Assert.Equal("Day 1", Title.m_dailyBonusPanel.dayText.text);
				Assert.Equal(110, Fish);
				Assert.Equal("110", ButtonInfo.instance.top.fishText.text);

				Assert.True(GameRun.Press("BtnDailyBonusClose"));
				Assert.Equal(TextLocalization.GetLocalText("HOTTIME"), SystemMessage());
				Assert.Equal(130, Fish);
				Assert.True(GameRun.Press("BtnOK"));
				RunUntilReplied(() => server.AccountRequests().Length == 2);
				Assert.Equal("/get_mail_list", server.AccountRequests()[1]);
			}
		}
	}

	[Fact]
	public void ACloudSaveWithMoreStagesIsOfferedAndRestoredThroughTheLoadingScene()
	{
		using (var server = new TestServer())
		using (var run = new GameRun())
		{
			// Builds a cloud row with 5 stages cleared and 777 fish in another save file and hands
			// it to the server under the guest account.
			Util.ES2Save("cloud_copy", "cleared_stage_no", 5);
			Util.ES2Save("cloud_copy", "fish", 777);
			server.Save("guest", Util.ES2LoadRow("cloud_copy"));
			StartTitle(run);
			RunUntilReplied(() => SystemMessage() != null);
			Assert.Equal(TextLocalization.GetLocalText("SERVERDATA_LOAD"), SystemMessage());

			Assert.True(GameRun.Press("BtnOK"));
			// OK goes to the loading scene within 5 frames and back to the title within 200.
			Assert.True(Engine.RunUntil(() => GameRun.Scene == "Loading", 5));
			Assert.True(Engine.RunUntil(() => GameRun.Scene == "Title", 200));
			Engine.RunFrames(2);
			Assert.Equal("Stage 1-6", Title.stageText.text);
			// The restored 777 fish, and the daily reward of day 1 now that the cloud load is done.
			Assert.Equal("787", ButtonInfo.instance.top.fishText.text);
			// Only one ButtonInfo remains after the reload.
			Assert.Single(UnityEngine.Object.FindObjectsOfType<ButtonInfo>());
			Assert.Empty(Engine.errors);
		}
	}

	[Fact]
	public void WithoutTheServerTheCloudLoadFailsAndIsTriedAgainNextStart()
	{
		using (var run = new GameRun())
		{
			StartTitle(run);
			Assert.Equal(0, PlayerPrefs.GetInt("_load_cloud_save"));
			Assert.False(Title.m_dailyBonusPanel.gameObject.activeSelf);
			Assert.Null(UnityEngine.Object.FindObjectOfType<StoreNoAdsPanel>());
		}
	}

	[Fact]
	public void NoAdsOfferOpensOncePerRunAndUnpaidBillingGrantsNothing()
	{
		using (new LocalHour(10))
		using (var run = new GameRun())
		{
			// Seed(Now) records the daily reward as given today, so none is due on this start.
			Seed(Now);
			StartTitle(run);
			StoreNoAdsPanel panel = UnityEngine.Object.FindObjectOfType<StoreNoAdsPanel>();
			Assert.Equal("$2.99", panel.price_text.text);
			Assert.True(GameRun.Press("BtnBuyNoAds"));
			Assert.Equal("no_ads_item", BillingManager.requestedSkus.Last());
			Assert.False(DataManager.instance.userData.unlock_no_ads);
			Assert.True(GameRun.Press("BtnNoAdsClose"));
			Engine.RunFrames(2);
			Assert.Null(UnityEngine.Object.FindObjectOfType<StoreNoAdsPanel>());

			// Loading the title again in the same run does not open the offer a second time.
			GameSceneManager.LoadScene(GameSceneManager.TYPE.TITLE);
			Engine.RunFrames(3);
			Assert.Null(UnityEngine.Object.FindObjectOfType<StoreNoAdsPanel>());
		}
	}

	[Theory]
	[InlineData(4, 5, 0, 1)]
	[InlineData(15, 1, 10, 0)]
	public void DailyRewardFollowsTheFifteenDayCycle(int storedDay, int day, int fish, int ice)
	{
		using (new LocalHour(10))
		using (var run = new GameRun())
		{
			// The last reward was one day ago. Index 4 moves to day 5 and pays 1 ice. Index 15
			// wraps to day 1 and pays 10 fish.
			Seed(Now - Day, storedDay);
			StartTitle(run);
			Assert.Equal("Day " + day, Title.m_dailyBonusPanel.dayText.text);
			Assert.Equal(100 + fish, Fish);
			Assert.Equal(ice, DataManager.instance.userData.ice.GetAmount());
			// The new day number is saved as the index.
			Assert.Equal(day, Util.ES2Load("save_data", "daily_reward_index", 0));
		}
	}

	[Theory]
	[InlineData(10, false)]
	[InlineData(1, true)]
	public void DailyRewardComesOncePerLocalDay(int localHour, bool granted)
	{
		using (new LocalHour(localHour))
		using (var run = new GameRun())
		{
			// The last reward was three hours before now. At local 10:00 that is 07:00 the same
			// day, so nothing is paid. At 01:00 it was 22:00 the day before, so 10 fish are paid.
			Seed(Now - 3 * Hour);
			StartTitle(run);
			Assert.Equal(granted, Title.m_dailyBonusPanel.gameObject.activeSelf);
			Assert.Equal(granted ? 110 : 100, Fish);
		}
	}

	[Theory]
	[InlineData(6, 1)]
	[InlineData(13, 2)]
	[InlineData(19, 3)]
	[InlineData(8, 0)]
	public void HotTimePaysTwentyFishInItsWindows(int localHour, int window)
	{
		using (new LocalHour(localHour))
		using (var run = new GameRun())
		{
			Seed(Now);
			StartTitle(run);
			Assert.Equal(window > 0 ? 120 : 100, Fish);
			Assert.Equal(window > 0 ? TextLocalization.GetLocalText("HOTTIME") : null, SystemMessage());
			// Only the paid window stores its key. Hours 6, 13 and 19 fall in windows 1, 2 and 3,
			// and hour 8 falls in none.
			for (int i = 1; i <= 3; i++)
			{
				Assert.Equal(i == window, Util.ES2Exists("save_data", "hot_time_reward_" + i));
			}
		}
	}

	[Theory]
	[InlineData(2, false)]
	[InlineData(1, true)]
	public void HotTimePaysOncePerDayAndWindow(int paidWindow, bool granted)
	{
		using (new LocalHour(13))
		using (var run = new GameRun())
		{
			Seed(Now);
			// At 13:00 (window 2), a window 2 key saved now blocks the 20 fish, while a window 1
			// key does not.
			Util.ES2Save("save_data", "hot_time_reward_" + paidWindow, Now.ToString());
			StartTitle(run);
			Assert.Equal(granted ? 120 : 100, Fish);
			Assert.Equal(granted, SystemMessage() != null);
			// No no-ads offer opens on these starts, whether hot time paid or not.
			Assert.Null(UnityEngine.Object.FindObjectOfType<StoreNoAdsPanel>());
		}
	}

	[Fact]
	public void IdleButtonsShrinkAfterTenSecondsAndComeBackOnATap()
	{
		using (var run = new GameRun())
		{
			StartTitle(run);
			// fadeButtons[1] of the title and fadeButtons[0] of ButtonInfo are the two buttons
			// checked for shrinking.
			GameObject play = Title.fadeButtons[1], ad = ButtonInfo.instance.fadeButtons[0];
			// Not shrunk at 580 frames but shrunk by 620, so the shrink starts in between.
			Engine.RunFrames(580);
			Assert.False(Title.isFadeButton);
			Engine.RunFrames(40);
			Assert.True(Title.isFadeButton);
			Assert.Equal(Vector3.zero, play.transform.localScale);
			Assert.Equal(Vector3.zero, ad.transform.localScale);

			// A tap brings back full scale within 30 frames.
			Input.Click();
			Engine.RunFrames(30);
			Assert.False(Title.isFadeButton);
			Assert.Equal(Vector3.one, play.transform.localScale);
			Assert.Equal(Vector3.one, ad.transform.localScale);
		}
	}

	[Fact]
	public void PlayLoadsTheOpenStageMapAndAsksForThePlayScene()
	{
		using (var run = new GameRun())
		{
			StartTitle(run);
			Assert.True(GameRun.Press("BtnStore"));
			// Neither the store button nor the igloo button queues a scene.
			Assert.True(GameRun.Press("BtnStoreIgloo"));
			Assert.Null(Engine.PendingScene);

			Assert.True(GameRun.Press("BtnPlay"));
			// The scene type changes at once, while the Play scene itself is only pending.
			Assert.Equal(GameSceneManager.TYPE.PLAY_GAME, GameSceneManager.GetCurrentScene());
			Assert.Equal("Play", Engine.PendingScene);
			Assert.Equal(1, Global.instance.currentStageKey);
			Assert.True(Global.instance.isTryLastStage);
			Assert.NotNull(Global.instance.loadedHeaderData);
			Assert.Empty(Engine.errors);
		}
	}

	/// <summary>
	/// The device time zone (TZ) chosen so that now is the given local hour; a whole-hour zone, so the
	/// minutes stay those of now.
	/// </summary>
	sealed class LocalHour : IDisposable
	{
		/// <summary>
		/// The TZ in force before, which may be null; Dispose puts it back.
		/// </summary>
		readonly string old = Environment.GetEnvironmentVariable("TZ");

		public LocalHour(int hour)
		{
			// Offset from UTC to the wanted hour, kept in 0 to 23 when hour is below the UTC hour:
			// hour 1 at 22 UTC gives (1 - 22) % 24 = -21, then +24 = 3.
			int offset = ((hour - DateTime.UtcNow.Hour) % 24 + 24) % 24;
			// Offsets above 12 turn negative, so 20 becomes -4, keeping the zone within ±12.
			if (offset > 12)
			{
				offset -= 24;
			}
			// Etc/GMT zones use the inverted sign, so Etc/GMT-3 is three hours ahead of UTC; a
			// positive offset is written with a minus.
			Set(offset == 0 ? "Etc/UTC" : "Etc/GMT" + (offset > 0 ? "-" : "+") + Math.Abs(offset));
		}

		static void Set(string zone)
		{
			Environment.SetEnvironmentVariable("TZ", zone);
			// Without clearing the cache, TimeZoneInfo.Local could keep the zone read earlier.
			TimeZoneInfo.ClearCachedData();
		}

		public void Dispose()
		{
			Set(old);
		}
	}
}

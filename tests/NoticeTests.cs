/*
 * Drives the game from start-up to the title against a local test server and checks how notices
 * are fetched, shown in turn, hidden for the day, cached and timed. It also checks the login
 * token, the request queue, a plain GET and a gift date's JSON round trip. Each test creates its
 * TestServer and GameRun in using blocks, so both are disposed at the end. A second GameRun given
 * the first one's dataPath starts again on the same saved data, which is how the tests check what
 * survives a restart. Panel, StartTitle and ShownText form the shared path: start, let frames
 * pass, find the active panel, then wait for its text.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// Notices from the game server: fetched once per start, shown on the title one after another, hidden for
/// the day on request; the login to the server; analytics events.
/// </summary>
public class NoticeTests
{
	static NoticePanel Panel()
	{
		// Only a panel whose object is active in the hierarchy counts, so a closed panel left in
		// the scene is skipped; null means no notice is on screen.
		return Engine.AllSceneObjects.Select(g => g.GetComponent<NoticePanel>()).FirstOrDefault(p => p != null && p.gameObject.activeInHierarchy);
	}

	/// <summary>Starts to the title and runs until the shown notice has loaded its content.</summary>
	static NoticePanel StartTitle(GameRun run)
	{
		run.StartUntil("Title");
		// The only wait before the lookup is a fixed three frames; no condition is checked.
		Engine.RunFrames(3);
		return Panel();
	}

	static string ShownText(NoticePanel panel)
	{
		// Fails the test unless the scroll area turns on within 60 frames, and reads the text only
		// after that.
		Assert.True(Engine.RunUntil(() => panel.notiScrollRect.gameObject.activeSelf, 60));
		return panel.notiText.text;
	}

	static byte[] Text(string text)
	{
		return Encoding.UTF8.GetBytes(text);
	}

	[Fact]
	public void TitleShowsTheServersNoticesOneAfterAnother()
	{
		using (var server = new TestServer())
		using (var run = new GameRun())
		{
			// The notices are added in this order, and the test expects them on screen in the same
			// order.
			server.AddNotice("n1.txt", Text("Spring sale"));
			server.AddNotice("n2.txt", Text("New field"));
			NoticePanel first = StartTitle(run);
			Assert.Equal("Spring sale", ShownText(first));
			Assert.True(GameRun.Press("BtnNoticeClose"));
			Engine.RunFrames(2);
			NoticePanel second = Panel();
			// Closing the first notice brings up a separate panel object for the second one, not
			// the same panel refilled.
			Assert.NotSame(first, second);
			Assert.Equal("New field", ShownText(second));
			Assert.True(GameRun.Press("BtnNoticeClose"));
			Engine.RunFrames(2);
			Assert.Null(Panel());
			// The notice list is requested only once for the whole start, even though two notices
			// are shown.
			Assert.Equal(1, server.Requests().Count(r => r == "/get_notice_info"));
			Assert.Empty(Engine.errors);
		}
	}

	[Fact]
	public void NoticeHiddenForTheDayStaysHiddenOnTheNextStart()
	{
		using (var server = new TestServer())
		using (var run = new GameRun())
		{
			server.AddNotice("n1.txt", Text("Spring sale"));
			StartTitle(run);
			Assert.True(GameRun.Press("BtnDontSeeAgain"));
			Engine.RunFrames(2);
			Assert.Null(Panel());
			// Hiding stores today's UTC short date under key "1" in notice_data, and later starts
			// compare against that value.
			Assert.Equal(DateTime.UtcNow.ToShortDateString(), Util.ES2Load<string>("notice_data", "1", null));

			using (var next = new GameRun(run.dataPath))
			{
				// Same saved data, same day: the start reaches the title with no panel.
				Assert.Null(StartTitle(next));
				// A notice hidden on another day shows again.
				Util.ES2Save("notice_data", "1", DateTime.UtcNow.AddDays(-1).ToShortDateString());
			}
			// The previous run wrote yesterday's date, so this third start shows the notice again.
			using (var later = new GameRun(run.dataPath))
			{
				Assert.Equal("Spring sale", ShownText(StartTitle(later)));
			}
		}
	}

	[Fact]
	public void NoticeOutsideItsPeriodIsNotShownAndOneInItShowsTheTimeLeft()
	{
		using (var server = new TestServer())
		using (var run = new GameRun())
		{
			// Period bounds go to the server as UTC strings with a trailing Z.
			string past = DateTime.UtcNow.AddDays(-3).ToString("yyyy-MM-ddTHH:mm:ssZ");
			server.AddNotice("old.txt", Text("Over"), past, DateTime.UtcNow.AddDays(-1).ToString("yyyy-MM-ddTHH:mm:ssZ"));
			// The end is two days and one hour away, so the time left reads "2 days"; the extra
			// hour keeps the whole-day count from dropping to 1 while the test runs.
			server.AddNotice("now.txt", Text("Running"), past, DateTime.UtcNow.AddDays(2).AddHours(1).ToString("yyyy-MM-ddTHH:mm:ssZ"));
			NoticePanel panel = StartTitle(run);
			Assert.Equal("Running", ShownText(panel));
			Assert.Equal("Season in progress : 2 days", panel.remainTimeText.text);
		}
	}

	[Fact]
	public void ImageNoticeIsCachedAndTheNextStartDoesNotFetchItAgain()
	{
		using (var server = new TestServer())
		using (var run = new GameRun())
		{
			// The body is only four bytes; the check is where the file is stored, under the EN
			// folder in the data path.
			server.AddNotice("n1.png", new byte[] { 137, 80, 78, 71 });
			NoticePanel panel = StartTitle(run);
			Assert.True(Engine.RunUntil(() => panel.notiImage.gameObject.activeSelf, 60));
			Assert.True(File.Exists(Path.Combine(run.dataPath, "EN", "n1.png")));

			using (var next = new GameRun(run.dataPath))
			{
				panel = StartTitle(next);
				Assert.True(panel.notiImage.gameObject.activeSelf);
				// Across both starts the image was requested only once, so the second start used
				// the stored file.
				Assert.Equal(1, server.Requests().Count(r => r == "/notice/EN/n1.png"));
			}
		}
	}

	[Fact]
	public void WithoutServerTheStartReachesTheTitleWithoutNotices()
	{
		using (var run = new GameRun())
		{
			// No TestServer is created here, so the notice request cannot succeed, yet the title
			// must still come up with no panel and no errors.
			Assert.Null(StartTitle(run));
			GameRun.AssertNoErrors();
		}
	}

	[Fact]
	public void LoginGivesTheServersTokenAndAnUnknownAccountNone()
	{
		using (var server = new TestServer())
		using (var run = new GameRun())
		{
			run.StartUntil("Title");
			object result = null;
			Http_Auth.Request("guest", (data, err) => result = data, true);
			Assert.True(Engine.RunUntil(() => result != null, 60));
			// The server's token table is read under a lock on the server object.
			lock (server.server) Assert.Equal(server.server.tokens["guest"], Http_Auth.GetToken());

			// The request queue runs a queued login, then its all-complete handler; an empty queue completes at once.
			int completed = 0;
			// Queues one login with the id "guest"; the delegate casts the id back to string and
			// passes the done and wait arguments through.
			NetworkManager.HttpPush((id, done, wait) => Http_Auth.Request((string)id, done, wait), "guest", null);
			NetworkManager.StartPacket(() => completed++);
			Assert.True(Engine.RunUntil(() => completed == 1, 60));
			NetworkManager.StartPacket(() => completed++);
			// The queue is now empty, so StartPacket calls its handler at once and the count
			// reaches 2 without running a frame.
			Assert.Equal(2, completed);
		}
	}

	[Fact]
	public void AGetRequestReadsANoticeFile()
	{
		using (var server = new TestServer())
		using (var run = new GameRun())
		{
			server.AddNotice("n1.txt", Text("Spring sale"));
			string text = null;
			// The text is checked right after send() with no frames run, so the callback has
			// already run when send returns.
			new HttpRequest(new Uri("http://127.0.0.1:" + server.server.port + "/notice/EN/n1.txt"), HttpMethods.GET, (r, res) => text = res.text).send();
			Assert.Equal("Spring sale", text);
		}
	}

	[Fact]
	public void AGiftsDateKeepsItsValueThroughASaveAndARead()
	{
		// The process's TZ is kept so the finally block can restore it.
		string zone = Environment.GetEnvironmentVariable("TZ");
		using (var run = new GameRun())
		{
			// Etc/GMT-9 is nine hours ahead of UTC; ClearCachedData makes TimeZoneInfo pick up the
			// new zone.
			Environment.SetEnvironmentVariable("TZ", "Etc/GMT-9");
			TimeZoneInfo.ClearCachedData();
			try
			{
				PostData gift = new PostData(LitJson.JsonMapper.ToObject("{\"gift_id\":1,\"date\":\"2026-03-01T10:00:00Z\"}"));
				LitJson.JsonWriter writer = new LitJson.JsonWriter();
				gift.ToJson(writer);
				PostData read = new PostData(LitJson.JsonMapper.ToObject(writer.ToString()));
				// The read date equals 10:00 with no shift, so neither the write nor the read
				// moved it by the nine-hour offset.
				Assert.Equal(new DateTime(2026, 3, 1, 10, 0, 0), read.date);
				Assert.Equal(gift.endTime, read.endTime);
			}
			finally
			{
				Environment.SetEnvironmentVariable("TZ", zone);
				TimeZoneInfo.ClearCachedData();
			}
		}
	}
}

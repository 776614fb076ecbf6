/*
 * Plays one punch from a saved game to StageClear and checks the report, the footer balloon,
 * motion unlocks, the motion dialog, sharing, and the route on to Room, Ending and Title.
 * ToStageClear saves Natsuki 14900 with AppQuitTime now, so no extra enemies arrive and the first
 * punch clears the stage. ToMotionDialog and ToEnding build on it with fixed waits and the tap on
 * the report's next button at (520, 100).
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StageClearTests : GameTest
{
	const string MESSAGE = "新しいモーションを手に入れた！ http://neko.example/app #地球防衛ねこ";

	// a saved game one punch short of clearing stage `stageNo`, played through Title, Room and Battle to StageClear
	void ToStageClear(int stageNo)
	{
		// AppQuitTime now keeps the saved 5 enemies, and 14900 + 100 reaches the 15000 needed for
		// the clear.
		Saved(("GameCounter", 1), ("WatchManga", 1), ("WatchTutorialRoom", 1), ("WatchTutorialBattle", 1),
			("Natsuki", 14900), ("StageNo", stageNo), ("EnemyDispCounter", 5), ("AppQuitTime", Now));
		ToBattle();
		Vector3 enemy = GameObject.all.First(go => go.name == "EnemyType1(Clone)" && go.activeSelf).transform.position;
		Tap(enemy.x + 320, enemy.y + 568);
		UntilLevel("StageClear");
		Player.Frame();
	}

	// report up and the footer cat in, then the report sent off and the dialog grown in
	void ToMotionDialog(int stageNo)
	{
		ToStageClear(stageNo);
		// Waits 1.6 s for the report and footer cat to settle, then taps the next button and waits
		// 2.6 s for the send-off and the dialog to grow.
		Wait(1.6f);
		Tap(520, 100);
		Wait(2.6f);
	}

	string Balloon { get { return Get<SpriteRenderer>("Footer1Fukidashi").sprite.name; } }

	[Fact]
	public void ReportRisesSavesTheNextStageAndIsSentOffByReportNextButton()
	{
		ToStageClear(0);
		Assert.Equal(1, Pref("StageNo"));
		// The next stage is saved and Natsuki is reset to 0 as soon as StageClear starts, and both
		// are already in the prefs file.
		Assert.Equal(0, Pref("Natsuki"));
		Assert.Contains("StageNo=1", File.ReadAllText(Path.Combine(dir, "PlayerPrefs.txt")));
		Assert.Equal("report1", Get<Renderer>("PaperPlane").material.mainTexture.name);
		Assert.False(Find("Footer1").activeSelf);
		Wait(1.1f);
		Assert.Equal(1f, Find("Report").transform.position.y, 2);
		Assert.True(Find("Footer1").activeSelf);
		Assert.True(Find("Footer1Neko").transform.localPosition.x < -144);
		Assert.False(Find("ReportNextButton").activeSelf);
		Wait(0.5f);
		// The footer cat has slid to -144 by 1.6 s, which is when ReportNextButton appears.
		Assert.Equal(-144f, Find("Footer1Neko").transform.localPosition.x, 2);
		Assert.True(Find("ReportNextButton").activeSelf);
		Assert.Equal("spbaloon1", Balloon);
		Tap(520, 100);
		Assert.False(Find("Footer1").activeSelf);
		Assert.DoesNotContain("SendReportSE", Out);
		// The send sound plays only after 0.6 s of the send-off, and the report ends at z 1000.
		Wait(0.6f);
		Assert.Contains("[sound] play SendReportSE (volume 1)", Out);
		Wait(1f);
		Assert.Equal(1000f, Find("Report").transform.position.z, 2);
	}

	// spbaloon1 after the first stage (above); a list entry for the next ones; from the eighth on spbaloon1 at a round's start, else a random entry
	[Theory]
	[InlineData(1, "report2", "spbaloon2")]
	[InlineData(7, "report1", "spbaloon1")]
	[InlineData(9, "report3", null)]
	public void ReportTextureAndBalloonFollowTheStage(int stageNo, string report, string balloon)
	{
		ToStageClear(stageNo);
		Wait(1.6f);
		Assert.Equal(stageNo + 1, Pref("StageNo"));
		Assert.Equal(report, Get<Renderer>("PaperPlane").material.mainTexture.name);
		if (balloon != null) {
			Assert.Equal(balloon, Balloon);
		}
		else {
			// Range(2, 15) covers spbaloon2 to spbaloon16.
			Assert.Contains(Balloon, Enumerable.Range(2, 15).Select(i => "spbaloon" + i));
		}
	}

	[Fact]
	public void FirstClearTeachesBathAtOnceShowsItAndMotionNextButtonGoesToRoom()
	{
		ToStageClear(0);
		// Bath is unlocked as soon as the level starts, before any tap.
		Assert.Equal(1, Pref("Bath"));
		Assert.Contains("Bath", MainManager.Instance.getAijyouList());
		Assert.False(Find("MotionDialog").activeSelf);
		Wait(1.6f);
		Tap(520, 100);
		Wait(2f);
		Assert.True(Find("MotionDialog").activeSelf);
		// 2 s after the tap the dialog is still growing, and its next button stays hidden until it
		// reaches full size by 2.6 s.
		Assert.True(Find("MotionDialog").transform.localScale.x < 1);
		Assert.False(Find("MotionNextButton").activeSelf);
		Assert.Equal("Bath", Get<Animator>("NekoSprite").state);
		Assert.Contains("[anim] NekoSprite: Bath", Out);
		Assert.Contains("[sound] play MotionGetBGM (volume 1)", Out);
		Wait(0.6f);
		Assert.Equal(1f, Find("MotionDialog").transform.localScale.x, 2);
		Assert.True(Find("Footer2").activeSelf);
		Tap(320, 478);
		Assert.Equal("Room", Player.level);
		Assert.Null(Find("MotionGetBGM"));
	}

	[Fact]
	public void ThirdClearTeachesFallProneToTheWalk()
	{
		// Clearing stage 2 unlocks FallProne. It goes into the Walk and Sit next-motion lists and
		// leads back to either of them, but it never joins the affection list.
		ToStageClear(2);
		Assert.Equal(1, Pref("FallProne"));
		Assert.Contains("FallProne", MainManager.Instance.nekoNextMotionList["Walk"]);
		Assert.Contains("FallProne", MainManager.Instance.nekoNextMotionList["Sit"]);
		Assert.Equal(new[] { "Walk", "Sit" }, MainManager.Instance.nekoNextMotionList["FallProne"]);
		Assert.DoesNotContain("FallProne", MainManager.Instance.getAijyouList());
		Wait(1.6f);
		Tap(520, 100);
		Wait(2.6f);
		Assert.Equal("FallProne", Get<Animator>("NekoSprite").state);
	}

	[Theory]
	[InlineData(120, "twitter", MESSAGE)]
	[InlineData(320, "facebook", MESSAGE)]
	[InlineData(520, "line", "%E6%96%B0%E3%81%97%E3%81%84%E3%83%A2%E3%83%BC%E3%82%B7%E3%83%A7%E3%83%B3%E3%82%92%E6%89%8B%E3%81%AB%E5%85%A5%E3%82%8C%E3%81%9F%EF%BC%81%20http%3A%2F%2Fneko.example%2Fapp%20%23%E5%9C%B0%E7%90%83%E9%98%B2%E8%A1%9B%E3%81%AD%E3%81%93")]
	public void ShareButtonsPostTheNewMotionWithItsImage(float x, string service, string message)
	{
		// Twitter and facebook expect MESSAGE as written; line expects the percent-encoded string
		// in its row.
		ToMotionDialog(0);
		Tap(x, 100);
		Player.Frame();
		long size = new FileInfo(Path.Combine(Application.streamingAssetsPath, "StageClear", "motion01.PNG")).Length;
		// The screenshot written is expected to match the size of motion01.PNG, and sharing does
		// not leave StageClear.
		Assert.Equal(size, new FileInfo(Path.Combine(dir, "screenshot.png")).Length);
		Assert.Contains("[share] " + service + ": " + message + " | image " + dir + "/screenshot.png (" + size + " bytes)", Out);
		Assert.Equal("StageClear", Player.level);
	}

	[Fact]
	public void ShareButtonsDoNothingBeforeTheDialogHasShown()
	{
		ToStageClear(0);
		Wait(1.6f);
		// These taps come before the report is sent and while the dialog is still growing; both
		// sets are ignored and no screenshot is written.
		Tap(120, 100);
		Tap(520, 100);
		Wait(2f);
		Assert.True(Find("MotionDialog").activeSelf);
		Tap(120, 100);
		Tap(320, 100);
		Wait(1f);
		Assert.DoesNotContain("[share]", Out);
		Assert.False(File.Exists(Path.Combine(dir, "screenshot.png")));
	}

	// from the seventh clear on there is no dialog; a round's end (StageNo a multiple of 7) leads to Ending
	[Theory]
	[InlineData(6, "Ending")]
	[InlineData(7, "Room")]
	public void LaterClearsGoStraightOnAndARoundEndsInEnding(int stageNo, string next)
	{
		ToStageClear(stageNo);
		// Eight affection motions: the three from the start plus Bath, Piano, Thief, Bipedal and
		// CSE. FallProne is not among them.
		Assert.Equal(8, MainManager.Instance.getAijyouList().Count);
		Wait(1.6f);
		Tap(520, 100);
		Wait(1.6f);
		// Clearing 6 saves StageNo 7, the end of a round, so the next level is Ending. Clearing 7
		// saves 8, so it is Room.
		Assert.Equal(next, Player.level);
		Assert.DoesNotContain("MotionGetBGM", Out);
		Assert.Null(Find("MotionGetBGM"));
	}

	void ToEnding()
	{
		ToStageClear(6);
		Wait(1.6f);
		Tap(520, 100);
		UntilLevel("Ending");
		Player.Frame();
	}

	[Fact]
	public void EndingRollsTheStaffAndATapGoesToTitleWhereStartShowsManga()
	{
		ToEnding();
		// The "\n" in these strings pins the order of the prints, not only their presence.
		Assert.Contains("[level] Ending\n[sound] play OpeningBGM (volume 1)", Out);
		Assert.True(Get<AudioSource>("OpeningBGM").loop);
		float roll = Find("Staffroll").transform.position.y, ship = Find("MotherShip").transform.position.y;
		Vector3 enemy = Find("EnemyEscape").transform.position;
		Wait(2);
		Assert.True(Find("Staffroll").transform.position.y > roll);
		Assert.True(Find("MotherShip").transform.position.y < ship);
		Assert.NotEqual(enemy, Find("EnemyEscape").transform.position);
		Assert.Equal(Find("EnemyEscape").transform.position, Find("SmokeEffect").transform.position);
		Assert.Equal(1, Pref("WatchManga"));
		int at = Out.Length;
		Tap(320, 568);
		Assert.Equal("Title", Player.level);
		// Leaving the Ending resets WatchManga to 0, which is why Start then shows the Manga.
		Assert.Equal(0, Pref("WatchManga"));
		Assert.Contains("[sound] stop OpeningBGM (volume 1)\n[level] Title", Out.Substring(at));
		Player.Frame();
		Assert.Contains("[sound] play OpeningBGM (volume 1)", Out.Substring(at));
		Tap(320, 448);
		Assert.Equal("Manga", Player.level);
	}

	[Fact]
	public void TheRollsEndAlsoGoesToTitle()
	{
		ToEnding();
		// The roll ends between 29.5 s and 30.1 s and then goes to Title by itself.
		Wait(29.5f);
		Assert.Equal("Ending", Player.level);
		Wait(0.6f);
		Assert.Equal("Title", Player.level);
		Assert.Equal(0, Pref("WatchManga"));
	}
}

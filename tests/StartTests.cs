/*
 * Checks what a start does: saving defaults or counting up a saved game, unlocking motions for
 * cleared stages, counting enemies from the time away, the Opening, and the Title's volume and
 * share buttons. Each test boots from a fresh prefs file, or from one written by Saved, and reads
 * prefs, MainManager.Instance and the printed Out log.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void FirstStartSavesDefaultsAndGoesToOpening()
	{
		// With no saved game: counter 1, version 1, manga unseen, no enemies, and only the three
		// starting affection motions.
		Boot();
		Assert.Equal("Opening", Player.level);
		Assert.Equal(1, Pref("GameCounter"));
		Assert.Equal(1, Pref("Version"));
		Assert.Equal(0, Pref("WatchManga"));
		Assert.Equal(0, MainManager.Instance.enemyDisplayCounter);
		Assert.Equal(3, MainManager.Instance.getAijyouList().Count);
		Assert.Contains("[sound] play OpeningBGM (volume 1)", Out);
		Assert.Contains("GameCounter=1", File.ReadAllLines(Path.Combine(dir, "PlayerPrefs.txt")));
	}

	[Theory]
	[InlineData(30, 8)]
	[InlineData(1000, 20)]
	public void LaterStartCountsUpUnlocksClearedMotionsAndCountsEnemiesAway(int secondsAway, int enemies)
	{
		// StageNo 4 means stages 0 to 3 were cleared, which unlocks Bath, Piano, FallProne and
		// Thief. FallProne goes to the walk list, not the affection list.
		Saved(("GameCounter", 3), ("StageNo", 4), ("EnemyDispCounter", 2), ("AppQuitTime", Now - secondsAway));
		Boot();
		Assert.Equal(4, Pref("GameCounter"));
		Assert.Equal(new[] { 1, 1, 1, 1, 0, 0 }, Array.ConvertAll(new[] { "Bath", "Piano", "FallProne", "Thief", "Bipedal", "CSE" }, Pref));
		Assert.Equal(new[] { "Eat", "Grooming", "Mew", "Bath", "Piano", "Thief" }, MainManager.Instance.getAijyouList());
		Assert.Contains("FallProne", MainManager.Instance.nekoNextMotionList["Walk"]);
		// One enemy per 5 s away: 2 + 30 / 5 = 8. For 1000 s the count stops at 20.
		Assert.Equal(enemies, MainManager.Instance.enemyDisplayCounter);
	}

	[Fact]
	public void OpeningScrollsTheStoryAndGoesToTitleAfterIt()
	{
		Boot();
		float y = Find("Story3DText").transform.position.y;
		Wait(1);
		Assert.True(Find("Story3DText").transform.position.y > y);
		Assert.NotEqual(0f, Find("Earth").transform.eulerAngles.y);
		// The Opening ends between 29.8 s and 30.2 s and then moves to Title.
		Wait(28.8f);
		Assert.Equal("Opening", Player.level);
		Wait(0.4f);
		Assert.Equal("Title", Player.level);
	}

	[Fact]
	public void TapInOpeningGoesToTitle()
	{
		Boot();
		Tap(320, 568);
		Assert.Equal("Title", Player.level);
	}

	[Fact]
	public void VolumeButtonMutesEverySoundAndTheMuteHoldsAfterARestart()
	{
		ToTitle();
		Tap(80, 100);
		Assert.Equal("SoundOff", Get<Animator>("VolumeButton").state);
		Assert.Equal(1, Pref("SoundMute"));
		Assert.Equal(0f, Get<AudioSource>("OpeningBGM").volume);
		Assert.Equal(0f, Get<AudioSource>("ButtonClickSE").volume);
		Tap(80, 100);
		Assert.Equal("SoundOn", Get<Animator>("VolumeButton").state);
		Assert.Equal(0, Pref("SoundMute"));
		Assert.Equal(1f, Get<AudioSource>("ButtonClickSE").volume);
		// Leaves sound muted before booting again in the same folder. The saved mute is expected
		// to hold, so OpeningBGM starts at volume 0.
		Tap(80, 100);
		ToTitle();
		Assert.Contains("[sound] play OpeningBGM (volume 0)", Out);
		Assert.Equal("SoundOff", Get<Animator>("VolumeButton").state);
	}

	[Theory]
	[InlineData(240, "twitter", "ねこパンチで地球を守れ！ http://promo.example/game #地球防衛ねこ")]
	[InlineData(400, "facebook", "ねこパンチで地球を守れ！ http://promo.example/game #地球防衛ねこ")]
	[InlineData(560, "line", "%E3%81%AD%E3%81%93%E3%83%91%E3%83%B3%E3%83%81%E3%81%A7%E5%9C%B0%E7%90%83%E3%82%92%E5%AE%88%E3%82%8C%EF%BC%81%20http%3A%2F%2Fpromo.example%2Fgame%20%23%E5%9C%B0%E7%90%83%E9%98%B2%E8%A1%9B%E3%81%AD%E3%81%93")]
	public void ShareButtonsPostTheMessageWithTheTitleImage(float x, string service, string message)
	{
		ToTitle();
		Tap(x, 100);
		string shot = Path.Combine(dir, "screenshot.png");
		// The shared image is expected to match the size of the Title's battle.png.
		long size = new FileInfo(Path.Combine(Application.streamingAssetsPath, "Title", "battle.png")).Length;
		Assert.Equal(size, new FileInfo(shot).Length);
		Assert.Contains("[share] " + service + ": " + message + " | image " + dir + "/screenshot.png (" + size + " bytes)", Out);
	}

	[Fact]
	public void ATouchThatEndsOnAnotherButtonDoesNothing()
	{
		ToTitle();
		// The touch begins on the volume button and ends on the twitter button, so neither button
		// acts.
		Player.Frame(new Touch(TouchPhase.Began, 80, 100));
		Player.Frame(new Touch(TouchPhase.Ended, 240, 100));
		Player.Frame();
		Assert.Equal("SoundOn", Get<Animator>("VolumeButton").state);
		Assert.Equal(0, Pref("SoundMute"));
		Assert.DoesNotContain("[share]", Out);
	}
}

/*
 * Plays the Battle level from a saved game and checks its enemies, punches, Natsuki gauge, pauses
 * and stage clear. Each test writes prefs through ToBattle, goes through Title and Room, then
 * reads MainManager.Instance, the found objects and the printed Out log. Enemies and Shown select
 * the EnemyType1 clones, and Punch turns an enemy's position into a tap. UntilArrival measures
 * arrival gaps in frames by watching enemyDisplayCounter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
	// a saved game past the manga and both tutorials, away long enough for that many enemies (one each 5 s); Room → Battle
	void ToBattle(int enemies, params (string, int)[] prefs)
	{
		// The extra 2 s keep the time away past the last 5 s step, so 12 enemies means 62 s away.
		// The entries in prefs are written after the defaults, so a repeated key such as
		// WatchTutorialBattle appears twice in the file.
		Saved(new[] { ("GameCounter", 1), ("WatchManga", 1), ("WatchTutorialRoom", 1), ("WatchTutorialBattle", 1), ("AppQuitTime", Now - enemies * 5 - 2) }.Concat(prefs).ToArray());
		ToBattle();
	}

	static MainManager Main { get { return MainManager.Instance; } }

	/// <summary>
	/// Inactive clones stay in this list, which is how the tests see a knocked-out enemy come back.
	/// </summary>
	static List<GameObject> Enemies { get { return GameObject.all.Where(go => go.name == "EnemyType1(Clone)").ToList(); } }

	static List<GameObject> Shown { get { return Enemies.Where(go => go.activeSelf).ToList(); } }

	/// <summary>
	/// Takes the earliest built clone, where GameTest.Find takes the last.
	/// </summary>
	static GameObject First(string name) { return GameObject.all.First(go => go.name == name); }

	// a tap where the enemy is on screen
	void Punch(GameObject enemy) { Vector3 p = enemy.transform.position; Tap(p.x + 320, p.y + 568); }

	// frames until MainManager counts one more enemy
	static int UntilArrival()
	{
		// The cap of 900 frames (15 s at 60 frames a second) makes a missing arrival return 900,
		// so the caller's range check fails instead of looping forever.
		int count = Main.enemyDisplayCounter, frames = 0;
		while (Main.enemyDisplayCounter == count && frames < 900) { Player.Frame(); frames++; }
		return frames;
	}

	[Fact]
	public void BattleStartShowsTheSavedEnemiesGaugeStageAndFirstTutorial()
	{
		ToBattle(12, ("StageNo", 9), ("Natsuki", 7500), ("WatchTutorialBattle", 0));
		Assert.Contains("[sound] play BattleVocalOnBGM (volume 1)", Out);
		// Stage clear comes at 15000, so the bar is Natsuki / 25: 7500 gives 300.
		Assert.Equal(300, Find("NatsukiGaugeBar").transform.localScale.x, 2);
		List<GameObject> shown = Shown;
		Assert.Equal(12, Main.enemyDisplayCounter);
		Assert.Equal(12, shown.Count);
		Assert.Equal(12, shown.Select(e => e.transform.position.x).Distinct().Count());
		Assert.All(shown, e => Assert.InRange(e.transform.position.x, -250, 250));
		Assert.All(shown, e => Assert.InRange(e.transform.position.y, -50, 200));
		// Decorations follow the stage within its round of 7: stage 9 is 9 mod 7 = 2, and the
		// round digit is 9 / 7 = 1.
		Assert.True(Find("Decoration2").activeSelf);
		Assert.False(Find("Decoration3").activeSelf);
		Assert.Equal("1", Get<Animator>("Medallion1").state);
		Assert.Equal(-568, Find("DefaultAd").transform.position.y);
		Assert.True(Find("TutorialWindow").activeSelf);
		Assert.True(Main.pause);
		// The head is tilted ±20 degrees. Once play resumes it is expected to swing to the
		// opposite sign within 4.1 s.
		Transform head = shown[0].transform.Find("Head");
		float y = shown[0].transform.position.y, z = head.localEulerAngles.z;
		Assert.Equal(20, Math.Abs(z));

		// The first tap anywhere closes the tutorial, saves it as seen and unpauses the battle.
		Tap(320, 800);
		Assert.Equal(1, Pref("WatchTutorialBattle"));
		Assert.False(Find("TutorialWindow").activeSelf);
		Assert.False(Main.pause);
		Wait(0.5f);
		Assert.NotEqual(y, shown[0].transform.position.y);
		Wait(3.6f);
		Assert.Equal(-z, head.localEulerAngles.z, 1);
	}

	[Fact]
	public void PunchKnocksOutTheEnemyCountsTheComboAndRaisesNatsuki()
	{
		// One punch adds 100: 1000 becomes 1100, and 1100 / 25 = 44 on the bar.
		ToBattle(2, ("Natsuki", 1000));
		GameObject enemy = Shown.Last();
		Punch(enemy);
		Assert.Contains("[sound] play EnemyCrashSE (volume 1)", Out);
		Assert.All(new[] { "Effect(Clone)", "PunchSprite(Clone)", "PunchEffectSprite(Clone)", "KOSprite(Clone)" }, n => Assert.True(First(n).activeSelf));
		Assert.Equal("1 Combo", Get<GUIText>("ComboCounterInfo").text);
		Assert.Equal(1100, Pref("Natsuki"));
		Assert.Equal(44, Find("NatsukiGaugeBar").transform.localScale.x, 2);
		// The count drops from 2 to 1 on the punch frame, before the enemy is hidden 0.2 s later.
		Assert.Equal(1, Main.enemyDisplayCounter);
		Wait(0.2f);
		Assert.False(enemy.activeSelf);
		Assert.True(First("KOSprite(Clone)").transform.position.y > enemy.transform.position.y + 10);
		Wait(1.4f);
		Assert.False(First("KOSprite(Clone)").activeSelf);

		// Punching the last enemy on screen sets zenMetsuFlag and shows the combo as 0 again.
		Punch(Shown.Last());
		Assert.Equal(0, Main.comboCounter);
		Assert.Equal("0 Combo", Get<GUIText>("ComboCounterInfo").text);
		Assert.True(Main.zenMetsuFlag);
	}

	[Fact]
	public void EnemiesArriveEveryFiveSecondsOrEveryTwoInFeverUpToTwenty()
	{
		ToBattle(16);
		// With 16 saved, this waits for the 17th enemy so the next gap is measured from a fresh
		// arrival.
		UntilArrival();
		Main.aijyou = 50;
		// 300 frames is 5 s at 60 frames a second. Affection is expected to drop one a second, so
		// 50 becomes 45.
		Assert.InRange(UntilArrival(), 298, 308);
		Assert.Equal(18, Shown.Count);
		Assert.Equal(45, Main.aijyou);

		// The help window pauses play, so 6 s pass with no arrival and no drop in affection. The
		// tap at y 700 closes the window.
		Tap(320, 100);
		Wait(6);
		Assert.Equal(18, Main.enemyDisplayCounter);
		Assert.Equal(45, Main.aijyou);
		Tap(320, 700);

		Main.fever = true;
		Main.aijyou = 100;
		UntilArrival();
		// In fever the gap is about 120 frames, or 2 s. After 19 and 20, the next 3 s bring no
		// 21st enemy.
		Assert.InRange(UntilArrival(), 119, 124);
		Wait(3);
		Assert.Equal(20, Main.enemyDisplayCounter);
		Assert.Equal(20, Shown.Count);
	}

	// a knocked-out enemy comes back with the next arrival, the last of the twenty too
	[Fact]
	public void KnockedOutLastEnemyComesBackWithTheNextArrival()
	{
		ToBattle(20);
		GameObject last = Enemies.Last();
		// Enemies.Last is the last clone built. The next arrival shows that same object again.
		Punch(last);
		Wait(0.3f);
		Assert.Equal(19, Shown.Count);
		UntilArrival();
		Assert.Equal(20, Shown.Count);
		Assert.True(last.activeSelf);
	}

	// all twenty shown and one punched just before an arrival: it is still falling, so the arrival waits for the next
	[Fact]
	public void ArrivalWhileAPunchedEnemyFallsWaitsForTheNextOne()
	{
		ToBattle(19);
		UntilArrival();
		Main.aijyou = 50;
		// The loop waits for four one-point drops, so the fifth second is the next arrival. With
		// 0.9 s more, the punch lands just before that arrival.
		for (int i = 0; i < 4; i++) { int a = Main.aijyou; while (Main.aijyou == a) Player.Frame(); }
		Wait(0.9f);
		Punch(Shown.Last());
		int aijyou = Main.aijyou;
		Wait(0.3f);
		Assert.Equal(aijyou - 1, Main.aijyou); // the arrival's second came while it fell
		Assert.Equal(19, Main.enemyDisplayCounter);
		Assert.Equal(19, Shown.Count);
		UntilArrival();
		Assert.Equal(20, Shown.Count);
	}

	[Fact]
	public void PunchToTheStageMaximumClearsTheStage()
	{
		// 14900 plus the punch's 100 reaches 15000, which clears the stage.
		ToBattle(3, ("Natsuki", 14900));
		Punch(Shown.Last());
		Assert.True(Main.pause);
		Assert.All(new[] { "RoomButton", "HelpButton", "VolumeButton" }, n => Assert.False(Find(n).activeSelf));
		Assert.Contains("[sound] stop BattleVocalOnBGM", Out);
		Assert.Null(Find("BattleVocalOnBGM"));
		Assert.Contains("[sound] play StageClearBGM (volume 1)", Out);
		Assert.Contains("[anim] NekoSprite: StageClearNeko", Out);
		Wait(0.6f);
		Assert.Equal(0, Find("Star").transform.position.x, 1);
		Assert.True(Find("BlueBack").transform.position.x > 100);
		Wait(1.6f);
		Assert.All(new[] { "BlueBack", "Stage", "Clear", "Star" }, n => Assert.Equal(0, Find(n).transform.position.x, 1));
		Wait(1.7f);
		// The level is still Battle 3.9 s after the clear and becomes StageClear within 12 more
		// frames.
		Assert.Equal("Battle", Player.level);
		Player.Frames(12);
		Assert.Equal("StageClear", Player.level);
		Assert.Contains("[sound] stop StageClearBGM", Out);
		Assert.Null(Find("StageClearBGM"));
	}

	[Fact]
	public void RoomButtonRemovesTheBattleSoundsResetsTheComboAndGoesToRoom()
	{
		ToBattle(3);
		Punch(Shown.Last());
		// The flag is forced on here so the test can show that the Room button clears it.
		Main.zenMetsuFlag = true;
		Tap(120, 100);
		Assert.Equal("Room", Player.level);
		Assert.DoesNotContain("[level] StageClear", Out);
		Assert.Null(Find("BattleVocalOnBGM"));
		Assert.Null(Find("StageClearBGM"));
		Assert.Equal(0, Main.comboCounter);
		Assert.False(Main.zenMetsuFlag);
	}

	[Fact]
	public void HelpPausesUntilTappedAndVolumeTogglesMute()
	{
		ToBattle(1);
		// Three rounds check that help opens and closes each time, not only the first time.
		for (int i = 0; i < 3; i++) {
			Tap(320, 100);
			Assert.True(Find("HelpWindow").activeSelf);
			Assert.True(Main.pause);
			Tap(320, 700);
			Assert.False(Find("HelpWindow").activeSelf);
			Assert.False(Main.pause);
		}
		Tap(520, 100);
		Assert.Equal("SoundOff", Get<Animator>("VolumeButton").state);
		Assert.Equal(1, Pref("SoundMute"));
		Assert.Equal(0, Get<AudioSource>("BattleVocalOnBGM").volume);
		Tap(520, 100);
		Assert.Equal("SoundOn", Get<Animator>("VolumeButton").state);
		Assert.Equal(0, Pref("SoundMute"));
		Assert.Equal(1, Get<AudioSource>("BattleVocalOnBGM").volume);
	}

	[Theory]
	[InlineData("help")]
	[InlineData("tutorial")]
	[InlineData("stage clear")]
	public void NoEnemyIsPunchedWhilePaused(string pause)
	{
		// Natsuki 14900 lets the "stage clear" case clear with one punch. The combo and Natsuki
		// are read after that punch, so only the second punch is checked.
		ToBattle(3, ("Natsuki", 14900), ("WatchTutorialBattle", pause == "tutorial" ? 0 : 1));
		if (pause == "help") Tap(320, 100);
		if (pause == "stage clear") Punch(Shown.Last());
		GameObject enemy = Shown.First();
		int combo = Main.comboCounter, natsuki = Pref("Natsuki");
		Punch(enemy);
		Wait(0.3f);
		Assert.Equal(combo, Main.comboCounter);
		Assert.Equal(natsuki, Pref("Natsuki"));
		Assert.True(enemy.activeSelf);
	}

	[Fact]
	public void SecondHitOnAFallingEnemyCountsNothing()
	{
		ToBattle(3);
		GameObject enemy = Shown.Last();
		// The second tap hits the same enemy while it falls. Only the first counts: the combo is
		// 1, 3 becomes 2, and Natsuki goes from 0 to 100.
		Punch(enemy);
		Punch(enemy);
		Assert.Equal(1, Main.comboCounter);
		Assert.Equal(2, Main.enemyDisplayCounter);
		Assert.Equal(100, Pref("Natsuki"));
	}
}

/*
 * Checks the Title to Room path and the Room level: the cat's motion cycle and walking, Breed
 * motions and hearts, fever, dragging the cat, the help and tutorial windows, volume, the Battle
 * button, and decorations. ToRoom writes a saved game and replaces UnityEngine.Random.generator
 * with a seeded or Fixed generator so motion choices repeat, then taps Start on the Title.
 * Teardown puts back an unseeded generator before the base cleanup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RoomTests : GameTest, IDisposable
{
	// Random.Range(min, max) that always gives min (first) or max - 1 (last)
	class Fixed : System.Random
	{
		readonly bool last;
		public Fixed(bool last) { this.last = last; }
		public override int Next(int min, int max) { return last ? max - 1 : min; }
	}

	/// <summary>
	/// RoomTests lists IDisposable again, so the interface call at teardown maps here rather than
	/// to GameTest.Dispose. That base method is then called here. This keeps a Fixed generator from
	/// carrying over into the next test.
	/// </summary>
	void IDisposable.Dispose() { UnityEngine.Random.generator = new System.Random(); Dispose(); }

	// footer buttons: screen y 100
	const float Y = 100, BATTLE = 192, BREED = 320, HELP = 448, VOLUME = 576;

	static MainManager Main { get { return MainManager.Instance; } }
	Animator Cat { get { return Get<Animator>("NekoMotion"); } }
	Vector3 CatPos { get { return Find("NekoSprite").transform.position; } }
	/// <summary>
	/// The sign of the x scale: 1 while the cat moves left and -1 while it moves right, as the
	/// walking test checks.
	/// </summary>
	float Facing { get { return Find("NekoMotion").transform.localScale.x; } }

	// a saved game past the comic, from the Title's Start button to the Room
	void ToRoom(int stage = 0, bool tutorialSeen = true, System.Random random = null)
	{
		Saved(("GameCounter", 1), ("WatchManga", 1), ("WatchTutorialRoom", tutorialSeen ? 1 : 0), ("StageNo", stage));
		// Seed 7 is used unless a test passes its own generator.
		UnityEngine.Random.generator = random ?? new System.Random(7);
		ToTitle();
		Tap(320, 448);
		Assert.Equal("Room", Player.level);
	}

	void TapCat() { Tap(CatPos.x + 320, CatPos.y + 568); }

	[Theory]
	[InlineData(7, 0, "Manga")]
	[InlineData(3, 0, "Room")]
	[InlineData(14, 1, "Room")]
	public void StartButtonGoesToMangaOnlyAtARoundsUnseenFirstStage(int stage, int watchManga, string level)
	{
		// The Manga only shows when the stage starts a round of 7 and WatchManga is 0: stage 7
		// unseen goes to Manga, while stage 3, or stage 14 already seen, goes straight to Room.
		Saved(("GameCounter", 1), ("StageNo", stage), ("WatchManga", watchManga));
		ToTitle();
		Tap(320, 448);
		Assert.Equal(level, Player.level);
		Assert.Contains("[sound] stop OpeningBGM", Out);
		Assert.Null(Find("OpeningBGM"));
		Assert.Contains("[sound] play StaruButtonClickSE", Out);
	}

	[Fact]
	public void MangaFadesInItsFramesAndATapGoesToRoomForGood()
	{
		// No stage is saved, so this is stage 0 with the manga unseen.
		ToTitle();
		Tap(320, 448);
		Assert.Equal("Manga", Player.level);
		Assert.Contains("[sound] play RoomBGM", Out);
		Assert.True(Find("BaseSprite").activeSelf);
		Assert.False(Find("Koma1Sprite").activeSelf);
		Wait(2);
		// Two seconds in, the first frame is partway through its fade-in. By 8.2 s all three
		// frames are fully opaque.
		Assert.InRange(Get<Renderer>("Koma1Sprite").material.color.a, 0.1f, 0.99f);
		Assert.False(Find("Koma2Sprite").activeSelf);
		Wait(6.2f);
		foreach (string koma in new[] { "Koma1Sprite", "Koma2Sprite", "Koma3Sprite" }) Assert.Equal(1f, Get<Renderer>(koma).material.color.a);
		Tap(320, 568);
		Assert.Equal("Room", Player.level);
		Assert.Equal(1, Pref("WatchManga"));
		Assert.Contains("[sound] stop RoomBGM", Out);
		// After a restart, the saved WatchManga 1 sends Start straight to Room.
		Player.Quit();
		ToTitle();
		Tap(320, 448);
		Assert.Equal("Room", Player.level);
	}

	[Fact]
	public void CatFollowsItsMotionListForItsTicks()
	{
		ToRoom();
		var seen = new List<(string state, int frame)> { ("Sit", 0) }; // Start sets Sit and picks the first motion from it
		int read = Out.LastIndexOf("[anim] NekoMotion:");
		for (int frame = 0; frame < 60 * 90; frame++) {
			// Each "[anim] NekoMotion:" print is recorded with the frame in which it first shows
			// in Out.
			foreach (Match m in Regex.Matches(Out.Substring(read), @"\[anim\] NekoMotion: (\w+)")) seen.Add((m.Groups[1].Value, frame));
			read = Out.Length;
			Player.Frame();
		}
		Assert.True(seen.Count > 8);
		var ticks = new Dictionary<string, int> { { "Sit", 50 }, { "Walk", 50 }, { "Sleep", 50 }, { "SitToSleep", 5 }, { "SleepToSit", 5 }, { "WalkToSit", 5 }, { "SitToWalk", 5 } };
		for (int i = 1; i < seen.Count; i++) {
			Assert.Contains(seen[i].state, Main.nekoNextMotionList[seen[i - 1].state]);
			// The entry seeded at frame 0 has no printed time, so the first gap is skipped. Each
			// tick is 0.1 s, so 50 ticks must last 5.0 to 6.05 s and 5 ticks 0.5 to 0.65 s.
			if (i > 1) Assert.InRange((seen[i].frame - seen[i - 1].frame) / 60f, ticks[seen[i - 1].state] * 0.1f, ticks[seen[i - 1].state] * 0.12f + 0.05f);
		}
	}

	[Fact]
	public void WalkingCatStaysInTheRoomFacingItsWay()
	{
		ToRoom(random: new Fixed(false)); // Sit → SitToWalk → Walk, down-left, first way at each edge
		Wait(0.7f);
		Assert.Equal("Walk", Cat.state);
		var facings = new HashSet<float>();
		// For 30 s of walking, the cat must stay within x ±305 and y -85 to 65. Both facings must
		// appear, which means it turns at an edge.
		for (int i = 0; i < 60 * 30; i++) {
			Vector3 before = CatPos;
			Player.Frame();
			float dx = CatPos.x - before.x;
			if (dx != 0) Assert.Equal(dx < 0 ? 1 : -1, Facing);
			facings.Add(Facing);
			Assert.InRange(CatPos.x, -305f, 305f);
			Assert.InRange(CatPos.y, -85f, 65f);
		}
		Assert.Equal(2, facings.Count);
	}

	[Fact]
	public void BreedPlaysAnAffectionMotionAndAHeartRises()
	{
		ToRoom();
		Tap(BREED, Y);
		Assert.Contains(Cat.state, new[] { "Eat", "Grooming", "Mew" });
		Assert.Contains("[sound] play ButtonClickSE", Out);
		// Unsaved affection starts at 0, and one Breed raises it to 9 or 10.
		Assert.InRange(Main.aijyou, 9, 10);
		GameObject heart = Find("AijyouHeartSprite");
		Assert.True(heart.activeSelf);
		// By 0.6 s the heart is more than 50 above the cat and partly faded. It is gone by 1.1 s,
		// and by 2.1 s the cat is back to its motion with the affection flags cleared.
		Wait(0.6f);
		Assert.True(heart.transform.position.y > CatPos.y + 50);
		Assert.InRange(heart.renderer.material.color.a, 0.05f, 0.95f);
		Wait(0.5f);
		Assert.False(heart.activeSelf);
		Wait(1);
		Assert.Equal(Main.nekoMotionName, Cat.state);
		Assert.False(Main.nekoAnimationAijyouFlag);
		Assert.Equal("None", Main.nekoAijyouMotionName);
	}

	// the last motion unlocked at each stage; CSE, Bipedal and Thief face front and turn back after
	[Theory]
	[InlineData(0, "Mew")]
	[InlineData(1, "Bath")]
	[InlineData(2, "Piano")]
	[InlineData(3, "Piano")]
	[InlineData(4, "Thief")]
	[InlineData(5, "Bipedal")]
	[InlineData(6, "CSE")]
	[InlineData(9, "CSE")]
	public void BreedDrawsFromTheMotionsUnlockedAtTheStage(int stage, string motion)
	{
		// Fixed(true) picks the last unlocked motion. Stage 3 still gives Piano because the third
		// clear adds FallProne to the walk lists, not to the affection list. Stage 9 gives CSE,
		// the last one.
		ToRoom(stage, random: new Fixed(true)); // from stage 3 the cat walks up-right prone (facing -1)
		Wait(0.1f);
		float facing = Facing;
		Tap(BREED, Y);
		Assert.Equal(motion, Cat.state);
		bool front = motion == "CSE" || motion == "Bipedal" || motion == "Thief";
		// Front-facing motions force an x scale of 1; the others keep the cat's facing. After 2 s
		// the saved facing returns.
		Assert.Equal(front ? 1 : facing, Facing);
		if (motion == "Mew" || motion == "Piano") Assert.Contains("[sound] play " + motion, Out);
		Wait(2);
		Assert.Equal(Main.nekoMotionName, Cat.state);
		Assert.Equal(facing, Facing);
	}

	[Fact]
	public void AffectionAt100GivesFeverUntilItFallsUnder80()
	{
		ToRoom();
		// About 10 affection per tap means about ten taps, each given 2.1 s to finish its motion
		// before the next.
		for (int i = 0; i < 20 && !Main.fever; i++) {
			Tap(BREED, Y);
			Wait(2.1f);
		}
		Assert.InRange(Main.aijyou, 96, 100);
		GameObject heart = Find("FeverHeart");
		Assert.True(heart.activeSelf);
		float scale = heart.transform.localScale.x;
		Wait(0.5f);
		Assert.NotEqual(scale, heart.transform.localScale.x);
		int aijyou = Main.aijyou;
		Wait(10);
		// Affection drops one a second. From 96 to 100 it is 86 to 91 after 10 s, still fever, and
		// 74 to 79 after 12 s more, so fever ends under 80.
		Assert.InRange(aijyou - Main.aijyou, 9, 10);
		Assert.True(Main.fever);
		Wait(12);
		Assert.True(Main.aijyou < 80);
		Assert.False(Main.fever);
		Assert.False(heart.activeSelf);
	}

	[Fact]
	public void DraggedCatLetGoHighFallsBackAndResumes()
	{
		ToRoom(random: new Fixed(true)); // the cat sits at (0, 0)
		int read = Out.Length;
		// Lifts the cat 250 up from (0, 0). The drag prints Pinch twice and no other motion.
		Drag(320, 568, 320, 818);
		Assert.Equal("Pinch Pinch", string.Join(" ", Regex.Matches(Out.Substring(read), @"\[anim\] NekoMotion: (\w+)").Select(m => m.Groups[1].Value))); // held through the drag
		Assert.Equal("Pinch", Cat.state);
		Assert.True(CatPos.y > 200);
		Wait(2);
		Assert.True(CatPos.y < 60);
		Assert.Equal("Sit", Cat.state);
		Assert.False(Main.nekoAnimationAijyouFlag);
	}

	// let go low: at once back to its motion, where the finger last was inside the room
	[Theory]
	[InlineData(100, 30, 100, 30)]
	[InlineData(500, 30, 250, 15)]
	public void DraggedCatLetGoLowResumesAtOnceInsideTheRoom(float toX, float toY, float catX, float catY)
	{
		ToRoom(random: new Fixed(true));
		Drag(320, 568, 320 + toX, 568 + toY);
		Assert.Equal("Sit", Cat.state);
		Assert.False(Main.nekoAnimationAijyouFlag);
		Assert.Equal(catX, CatPos.x, 1);
		Assert.Equal(catY, CatPos.y, 1);
	}

	[Theory]
	[InlineData(false, "Wagglingtail")]
	[InlineData(true, "Sit")]
	public void TappedWalkingCatWagsItsTailThenWalksOn(bool last, string state)
	{
		// A walking cat that is tapped wags its tail, stays put for 2 s and walks on by 2.5 s. A
		// sitting cat stays in Sit.
		ToRoom(random: new Fixed(last)); // first: walking after 0.5 s; last: sitting
		Wait(0.7f);
		TapCat();
		Assert.Equal(state, Cat.state);
		if (last) return;
		Vector3 at = CatPos;
		Wait(2);
		Assert.Equal(at, CatPos);
		Wait(0.5f);
		Assert.Equal("Walk", Cat.state);
		Assert.NotEqual(at, CatPos);
	}

	[Fact]
	public void HelpOpensPausedAndTheNextTapClosesItEachTime()
	{
		ToRoom();
		// Three rounds check that help opens and closes again each time.
		for (int i = 0; i < 3; i++) {
			Tap(HELP, Y);
			Assert.True(Find("HelpWindow").activeSelf);
			Assert.True(Main.pause);
			Tap(320, 700);
			Assert.False(Find("HelpWindow").activeSelf);
			Assert.False(Main.pause);
		}
	}

	[Fact]
	public void TutorialShowsPausedOnTheFirstVisitOnly()
	{
		ToRoom(tutorialSeen: false);
		Assert.True(Find("TutorialWindow").activeSelf);
		Assert.True(Main.pause);
		Tap(320, 700);
		Assert.False(Find("TutorialWindow").activeSelf);
		Assert.False(Main.pause);
		Assert.Equal(1, Pref("WatchTutorialRoom"));
		// After a restart, the saved WatchTutorialRoom 1 keeps the window closed.
		Player.Quit();
		ToTitle();
		Tap(320, 448);
		Assert.False(Find("TutorialWindow").activeSelf);
		Assert.False(Main.pause);
	}

	[Fact]
	public void VolumeButtonMutesAndUnmutes()
	{
		ToRoom();
		Tap(VOLUME, Y);
		Assert.Equal("SoundOff", Get<Animator>("VolumeButton").state);
		Assert.Equal(1, Pref("SoundMute"));
		Assert.Equal(0f, Get<AudioSource>("RoomBGM").volume);
		Tap(VOLUME, Y);
		Assert.Equal("SoundOn", Get<Animator>("VolumeButton").state);
		Assert.Equal(0, Pref("SoundMute"));
		Assert.Equal(1f, Get<AudioSource>("RoomBGM").volume);
	}

	[Fact]
	public void BattleButtonCoversTheRoomAndAsksForBattle()
	{
		ToRoom();
		GameObject cover = Find("BlackCover");
		GameObject[] buttons = new[] { "TitleButton", "BattleButton", "BreedButton", "HelpButton", "VolumeButton" }.Select(Find).ToArray();
		// Began and Ended are sent as separate frames so the cover and hidden buttons can be
		// checked before any later frame. The buttons are captured before the level changes.
		Player.Frame(new Touch(TouchPhase.Began, BATTLE, Y));
		Player.Frame(new Touch(TouchPhase.Ended, BATTLE, Y)); // the level is loaded at the end of this frame
		Assert.Contains("[sound] stop RoomBGM", Out);
		Assert.True(cover.activeSelf);
		Assert.All(buttons, b => Assert.False(b.activeSelf));
		Assert.Equal("Battle", Player.level);
		Assert.Null(Find("RoomBGM"));
	}

	[Theory]
	[InlineData(3, 3, null)]
	[InlineData(7 * 123 + 6, 6, "123")]
	[InlineData(7 * 1000, 0, "999")]
	public void StageShowsItsDecorationsAndRoundMedal(int stage, int decorations, string medal)
	{
		ToRoom(stage);
		for (int i = 1; i <= 6; i++) Assert.Equal(i <= decorations, Find("Decoration" + i).activeSelf);
		Assert.Equal(medal != null, Find("Medallion").activeSelf);
		if (medal == null) return;
		Assert.Equal(medal, Get<Animator>("Medallion100").state + Get<Animator>("Medallion10").state + Get<Animator>("Medallion1").state);
	}

	[Theory]
	[InlineData(false, BREED)]
	[InlineData(false, HELP)]
	[InlineData(true, BATTLE)]
	[InlineData(true, VOLUME)]
	public void NoButtonWorksWhileAWindowIsOpen(bool help, float button)
	{
		// With help false the tutorial window is open; with help true the help window is opened.
		// Either way the tap makes no sound and no mute, and the window is closed afterwards.
		ToRoom(tutorialSeen: help);
		if (help) Tap(HELP, Y);
		int read = Out.Length;
		Tap(button, Y);
		Assert.DoesNotContain("[sound]", Out.Substring(read));
		Assert.DoesNotContain("SoundOff", Out.Substring(read));
		Assert.Equal("Room", Player.level);
		Assert.False(Find("HelpWindow").activeSelf || Find("TutorialWindow").activeSelf);
	}
}

using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds the game from level Init as the host does, in a fresh temp persistentDataPath, and drives frames and touches without pacing.
public abstract class GameTest : IDisposable
{
	protected readonly string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	private readonly StringWriter output = new StringWriter();
	private readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Directory.CreateDirectory(dir);
		Console.SetOut(output);
		Application.internetReachability = NetworkReachability.NotReachable;
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(dir, true);
	}

	// what the game printed so far
	protected string Out { get { return output.ToString(); } }

	// a player's saved game, written before the start
	protected void Saved(params (string key, int value)[] prefs)
	{
		File.WriteAllLines(Path.Combine(dir, "PlayerPrefs.txt"), prefs.Select(p => p.key + "=" + p.value));
	}

	protected int Pref(string key) { return PlayerPrefs.GetInt(key); }

	// Unix seconds, as the game saves AppQuitTime
	protected static int Now { get { return (int)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds; } }

	protected void Boot() { Player.Boot(dir); Player.Frames(2); }

	protected void Wait(float seconds) { Player.Frames((int)Math.Round(seconds * 60)); }

	protected void Tap(float x, float y)
	{
		Player.Frame(new Touch(TouchPhase.Began, x, y));
		Player.Frame(new Touch(TouchPhase.Ended, x, y));
		Player.Frame();
	}

	protected void Drag(float x1, float y1, float x2, float y2)
	{
		Player.Frame(new Touch(TouchPhase.Began, x1, y1));
		for (int i = 1; i <= 10; i++) Player.Frame(new Touch(TouchPhase.Moved, x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10));
		Player.Frame(new Touch(TouchPhase.Ended, x2, y2));
		Player.Frame();
	}

	// runs frames until the level is built (at most a minute of game time)
	protected void UntilLevel(string level)
	{
		for (int i = 0; i < 3600 && Player.level != level; i++) Player.Frame();
		Assert.Equal(level, Player.level);
	}

	// the live object of that name (the last one built)
	protected GameObject Find(string name) { return GameObject.all.LastOrDefault(go => go.name == name); }

	protected T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }

	// from a start to the Title, tapping through the Opening
	protected void ToTitle() { Boot(); Tap(320, 568); UntilLevel("Title"); Player.Frame(); }

	// from a start through the Title's Start button and Room's Battle button (a saved game past the manga and tutorials)
	protected void ToBattle()
	{
		ToTitle();
		Tap(320, 448);
		UntilLevel("Room");
		Player.Frame();
		Tap(192, 100);
		UntilLevel("Battle");
		Player.Frames(2);
	}
}

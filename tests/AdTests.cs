using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// Ads (the ad-config fetch, served by an in-test proxy that http_proxy points at) and the app in the background.
public class AdTests : GameTest, IDisposable
{
	static volatile string config;      // what the proxy serves; null: 404
	static volatile string request;     // the last request line it got
	static int requests;
	readonly TextWriter error = Console.Error;

	// set before the game's first request: the engine's HttpClient takes its proxy from the environment then
	static AdTests()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		Environment.SetEnvironmentVariable("http_proxy", "http://" + l.LocalEndpoint);
		new Thread(() => {
			while (true) try {
				using TcpClient c = l.AcceptTcpClient();
				NetworkStream s = c.GetStream();
				StreamReader r = new StreamReader(s);
				string line = r.ReadLine();
				while (!string.IsNullOrEmpty(r.ReadLine())) { }
				string body = config ?? "";
				request = line;
				Interlocked.Increment(ref requests);
				s.Write(Encoding.UTF8.GetBytes((body == "" ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") + "\r\nContent-Length: "
					+ Encoding.UTF8.GetByteCount(body) + "\r\nConnection: close\r\n\r\n" + body));
			} catch (IOException) { }
		}) { IsBackground = true }.Start();
	}

	public AdTests()
	{
		config = null;
		requests = 0;
		Console.SetError(Console.Out);   // Debug.LogError lines into Out
	}

	public new void Dispose() { Console.SetError(error); base.Dispose(); }

	static string Config(long changetime, string percent)
	{
		return "{\"androidADchange\": {\"jsongettime\": 1, \"changetime\": " + changetime + ", \"ADpercent\": {" + percent + "}}}";
	}

	// a start with the network reachable and the proxy serving that
	void BootOnline(string served)
	{
		config = served;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Boot();
	}

	// frames, a little paced in real time, until done (at most about 5 s)
	static void Until(Func<bool> done)
	{
		for (int i = 0; i < 500 && !done(); i++) { Player.Frame(); Thread.Sleep(10); }
		Assert.True(done());
	}

	bool Fetched() { return Get<JSONGet>("AD").ADchange != null; }

	string[] Lines { get { return Out.Split('\n').Select(l => l.TrimEnd('\r')).ToArray(); } }

	// the app was in the background that much longer (the time MainManager saved at pause, set back)
	static void Away(int seconds)
	{
		FieldInfo f = typeof(MainManager).GetField("saveStartBackgroundTime", BindingFlags.NonPublic | BindingFlags.Instance);
		f.SetValue(MainManager.Instance, (int)f.GetValue(MainManager.Instance) - seconds);
	}

	[Fact]
	public void StartFetchesTheConfigShowsOneAdChangesItEveryChangetimeAndFetchesAgainWhenDue()
	{
		BootOnline(Config(1, "\"admob\": 1, \"i-mobile\": 1"));
		Until(Fetched);
		Assert.StartsWith("GET http://adconfig.example/ADchange/Neco/?v=1&u=", request);
		string first = Assert.Single(Lines, l => l.EndsWith(" shown"));
		string next = first.Contains("admob") ? "[ad] i-mobile shown" : "[ad] admob shown";

		Stopwatch clock = Stopwatch.StartNew();
		Until(() => Out.Contains(next));
		Assert.True(clock.ElapsedMilliseconds > 500);
		Assert.True(Out.LastIndexOf(first.Replace("shown", "hidden")) > Out.IndexOf(first));

		// jsongettime (a minute) has run out
		typeof(ADController).GetField("nowjsongettime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Get<ADController>("AD"), 0L);
		Until(() => requests == 2);
	}

	[Fact]
	public void OverEachCycleEveryNetworkIsShownByItsShareOneAtATime()
	{
		var share = new Dictionary<string, int> { { "nend", 1 }, { "admob", 2 }, { "appbanknetwork", 3 }, { "i-mobile", 1 } };
		BootOnline(Config(600, string.Join(", ", share.Select(kv => "\"" + kv.Key + "\": " + kv.Value))));
		Until(Fetched);
		for (int i = 1; i < 2 * 7; i++) Find("AD").SendMessage("NextADchange");   // two cycles, reshuffled between

		// nend is only a log line; appbanknetwork shows the nend banner
		Assert.Equal(2 * share["nend"], Lines.Count(l => l == "nend"));
		Assert.Equal(2 * share["admob"], Lines.Count(l => l == "[ad] admob shown"));
		Assert.Equal(2 * share["appbanknetwork"], Lines.Count(l => l == "[ad] nend shown"));
		Assert.Equal(2 * share["i-mobile"], Lines.Count(l => l == "[ad] i-mobile shown"));
		HashSet<string> on = new HashSet<string>();
		foreach (string l in Lines) {
			if (l.EndsWith(" shown")) { Assert.Empty(on); on.Add(l); }
			if (l.EndsWith(" hidden")) on.Remove(l.Replace("hidden", "shown"));
		}
	}

	[Theory]
	[InlineData(false, "接続されていない")]   // no network: no fetch
	[InlineData(true, "Fail Whale!")]        // the server answers 404
	public void WithoutTheConfigNoAdIsShownAndTheGamePlaysOn(bool reachable, string line)
	{
		if (reachable) BootOnline(null); else Boot();
		Until(() => Out.Contains(line));
		Assert.Equal(reachable ? 1 : 0, requests);
		Tap(320, 568);
		UntilLevel("Title");
		Assert.DoesNotContain("[ad]", Out);
	}

	[Fact]
	public void PauseSavesAndResumeInBattleBringsAnEnemyForEachFiveSecondsAway()
	{
		Saved(("GameCounter", 1), ("WatchManga", 1), ("WatchTutorialRoom", 1), ("WatchTutorialBattle", 1));
		ToBattle();
		Func<int> shown = () => GameObject.all.Count(go => go.name == "EnemyType1(Clone)" && go.activeSelf);
		int enemies = shown(), count = MainManager.Instance.enemyDisplayCounter;

		Player.Pause(true);
		string saved = File.ReadAllText(Path.Combine(dir, "PlayerPrefs.txt"));
		Assert.InRange(Pref("AppQuitTime"), Now - 2, Now);
		Assert.Contains("AppQuitTime=" + Pref("AppQuitTime"), saved);
		Assert.Contains("EnemyDispCounter=" + count, saved);
		Away(30);
		Player.Pause(false);
		Assert.Equal(count + 6, MainManager.Instance.enemyDisplayCounter);
		Assert.Equal(enemies + 6, shown());
	}

	[Fact]
	public void ResumeCountsAtMostTwentyEnemies()
	{
		Saved(("GameCounter", 1), ("AppQuitTime", Now), ("EnemyDispCounter", 18));
		Boot();
		Player.Pause(true);
		Away(30);
		Player.Pause(false);
		Assert.Equal(20, MainManager.Instance.enemyDisplayCounter);
	}

	[Fact]
	public void QuitSavesTheEnemiesAndTheNextStartCountsFromThem()
	{
		Boot();
		MainManager.Instance.enemyDisplayCounter = 7;
		Player.Quit();
		Assert.InRange(Pref("AppQuitTime"), Now - 2, Now);
		Boot();
		Assert.Equal(7, MainManager.Instance.enemyDisplayCounter);
	}
}

// Stand-ins for the ad network plug-ins (nend, AdMob, i-mobile): print when a banner is shown or hidden.
using System;
using System.Collections.Generic;

public class AdBanner
{
	private readonly string name;
	private bool shown;

	public AdBanner(string name)
	{
		this.name = name;
	}

	// prints only when the banner's state changes
	public void SetShown(bool value)
	{
		if (shown != value) {
			shown = value;
			Console.WriteLine("[ad] " + name + (value ? " shown" : " hidden"));
		}
	}
}

public class NendAdBanner : AdBanner
{
	public static readonly NendAdBanner Instance = new NendAdBanner();

	private NendAdBanner() : base("nend") { }

	public void Show() { SetShown(true); }
	public void Hide() { SetShown(false); }
}

public class AdMobManager : AdBanner
{
	public static readonly AdMobManager instance = new AdMobManager();

	private AdMobManager() : base("admob") { }

	public void show() { SetShown(true); }
	public void hide() { SetShown(false); }
}

public static class iMobile
{
	private static List<AdBanner> views = new List<AdBanner>();

	// returns a new id
	public static int createIMobileAdView_Android(int mediaId, int spotId, int x, int y)
	{
		views.Add(new AdBanner("i-mobile"));
		return views.Count;
	}

	public static void showIMobileAdView(int id) { views[id - 1].SetShown(true); }
	public static void hideIMobileAdView(int id) { views[id - 1].SetShown(false); }
}

// Stand-ins for the ad network plug-ins (nend, AdMob, i-mobile): print when a banner is shown or hidden.
using System;
using System.Collections.Generic;

public class NendAdBanner
{
	public static readonly NendAdBanner Instance = new NendAdBanner();
	private bool shown;

	public void Show()
	{
		if (!shown) {
			shown = true;
			Console.WriteLine("[ad] nend shown");
		}
	}

	public void Hide()
	{
		if (shown) {
			shown = false;
			Console.WriteLine("[ad] nend hidden");
		}
	}
}

public class AdMobManager
{
	public static readonly AdMobManager instance = new AdMobManager();
	private bool shown;

	public void show()
	{
		if (!shown) {
			shown = true;
			Console.WriteLine("[ad] admob shown");
		}
	}

	public void hide()
	{
		if (shown) {
			shown = false;
			Console.WriteLine("[ad] admob hidden");
		}
	}
}

public static class iMobile
{
	private static int lastId;
	private static HashSet<int> shown = new HashSet<int>();

	public static int createIMobileAdView_Android(int mediaId, int spotId, int x, int y)
	{
		lastId++;
		return lastId;
	}

	public static void showIMobileAdView(int id)
	{
		if (shown.Add(id)) {
			Console.WriteLine("[ad] i-mobile shown");
		}
	}

	public static void hideIMobileAdView(int id)
	{
		if (shown.Remove(id)) {
			Console.WriteLine("[ad] i-mobile hidden");
		}
	}
}

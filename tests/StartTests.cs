using System;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void FirstStartSavesDefaultsAndGoesToOpening()
	{
		Boot();
		Assert.Equal("Opening", Player.level);
		Assert.Equal(1, Pref("GameCounter"));
		Assert.Equal(1, Pref("Version"));
		Assert.Equal(0, Pref("WatchManga"));
		Assert.Contains("[sound] play OpeningBGM (volume 1)", Out);
	}
}

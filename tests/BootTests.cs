/*
 * Checks the splash and loader scenes, each started by naming it as Run's second argument.
 */
using UnityEngine;
using Xunit;
using static Play;

public class BootTests
{
	[Fact]
	public void SplashFadesToTheLogoAndLoadsTheMenu()
	{
		// At 2.6 s the logo shows under a fully opaque black layer, and the menu loads between 4.6
		// and 5.3 s.
		Run("wait 2.6", "Splash");
		Assert.Equal("logo", Get<GUITexture>("Splash").texture.name);
		Assert.Equal(1f, Get<GUITexture>("BlackLayer").color.a);
		Then("wait 2");
		Assert.Equal("Splash", Application.loadedLevelName);
		Then("wait 0.7");
		Assert.Equal("Menu2", Application.loadedLevelName);
	}

	[Fact]
	public void SplashIsSkippedByEscapeOrATap()
	{
		// Calling Run again starts the splash over, so the tap is tried from a fresh splash.
		Run("key Escape\nwait 0.6", "Splash");
		Assert.Equal("Menu2", Application.loadedLevelName);
		Run("touch 100 100\nuntouch\nwait 0.6", "Splash");
		Assert.Equal("Menu2", Application.loadedLevelName);
	}

	[Fact]
	public void LoaderCompletesLoadsTheMenuAndOpensTheSponsor()
	{
		string output = Run("click Loader", "Loader");
		Assert.Contains("Analytics: sponsor 2", output);
		Assert.Contains("OpenURL http://www.sponsor-games.example/?utm_source=cargames&utm_medium=games&utm_content=preloader&utm_campaign=escape", output);
		Assert.Equal("LOADING COMPLETE ! ", Text("LoaderText"));
		// A finished loader bar spans the whole screen width.
		Assert.Equal(Screen.width, Get<GUITexture>("LoaderBar").pixelInset.width);
		Then("wait 1.1");
		Assert.Equal("Menu2", Application.loadedLevelName);
	}
}

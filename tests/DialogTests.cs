/*
 * Checks the menu's dialogs, links, rewarded video, cash purchase and sign-in through command
 * scripts. Stub flags such as Advertisement.result, Billing.Store.WillPay and
 * AndroidJavaObject.installedPackages are switched for one test and restored in finally, so later
 * tests start from the defaults.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static Play;

public class DialogTests
{
	/// <summary>
	/// The web store page that the rate links open when the Play Store app is not among the
	/// installed packages.
	/// </summary>
	const string Store = "https://play.google.com/store/apps/details?id=com.examplestudio.speedstreettokyo";

	[Fact]
	public void EscapeAsksToQuitAndYesQuits()
	{
		Run("key Escape");
		Assert.Equal("Do you really want to quit?", Text("DialogText"));
		Assert.DoesNotContain("Quit", Then("click DialogNo"));
		Assert.Null(Obj("DialogPanel"));
		Assert.Contains("Quit", Then("key Escape\nclick DialogYes"));
		Assert.Null(Obj("DialogPanel"));
	}

	[Fact]
	public void AMenuLoadedAfter20SecondsOffersRateFreeOrVideo()
	{
		Run("wait 1");
		Assert.Null(Obj("DialogPanel"));
		// After 20 s in the menu, a race is run, the finish line crossed three times and Ok
		// clicked. The menu loaded next must show one of the three offers.
		Then("wait 20\nclick RaceStart\nwait 1\nenter FinishLine Player\nenter FinishLine Player\nenter FinishLine Player\nclick Ok\nwait 1.5");
		Assert.Contains(Text("DialogText"), new[] { Localisation.Instance.RateOffer, Localisation.Instance.FreeOffer, Localisation.Instance.VideoOffer });
		Then("click DialogNo\nkey Escape");
		Assert.Equal("Do you really want to quit?", Text("DialogText"));
	}

	[Fact]
	public void EachOfferDoesItsActionOnYes()
	{
		Run("wait 0.1");
		// The second argument chooses the action on Yes: 7 rates, 8 moves to the offers and 6
		// plays the video, as the checks after each show.
		DialogBox.Instance.CreateDialog(Localisation.Instance.RateOffer, -1, 7, -1);
		Assert.Contains("OpenURL " + Store, Then("click DialogYes"));
		Assert.Equal(1, PlayerPrefs.GetInt("DC"));
		DialogBox.Instance.CreateDialog(Localisation.Instance.FreeOffer, -1, 8, -1);
		Assert.Equal(Localisation.Instance.FreeOffer, Text("DialogText"));
		Then("click DialogYes\nwait 5");
		// After 5 s the menu camera stands at the x of the Offers object.
		Assert.Equal(Obj("Offers").transform.position.x, Obj("MenuCamera").transform.position.x);
		DialogBox.Instance.CreateDialog(Localisation.Instance.VideoOffer, -1, 6, -1);
		Then("click DialogYes");
		// The video pays 250 on top of the starting 2000.
		Assert.Equal(2250, Cash);
	}

	[Fact]
	public void LinksOpenTheirPagesAndReportTheirClicks()
	{
		string output = Run("click Fb\nclick Rate\nclick Website\nclick MoreGames\nclick MenuLogo\nclick AndroidPromo\nclick Quit\nclick Leaderboard");
		Assert.Contains("OpenURL https://www.facebook.com/examplestudio", output);
		Assert.Contains("OpenURL " + Store, output);
		Assert.Contains("OpenURL http://bit.ly/websitesst", output);
		Assert.Contains("Analytics: sponsor 1\nOpenURL http://www.sponsor-games.example/?utm_source=cargames&utm_medium=games&utm_content=more_games_btn", output);
		Assert.Contains("Analytics: sponsor 0\nOpenURL http://www.sponsor-games.example/?utm_source=cargames&utm_medium=games&utm_content=menu_logo", output);
		Assert.Contains("Analytics: android promo\nOpenURL " + Store, output);
		Assert.Contains("Quit", output);
		Assert.Contains("Analytics: click leaderboard", output);
		// With Facebook and the Play Store app installed, the same buttons open app links instead
		// of web pages.
		AndroidJavaObject.installedPackages.AddRange(new[] { "com.facebook.katana", "com.android.vending" });
		try
		{
			output = Then("click Fb\nclick Rate");
			Assert.Contains("OpenURL fb://page/000000000000000", output);
			Assert.Contains("OpenURL market://details?id=com.examplestudio.speedstreettokyo", output);
		}
		finally
		{
			AndroidJavaObject.installedPackages.Clear();
		}
	}

	[Fact]
	public void RewardedVideoPaysOnlyWhenFinished()
	{
		Run("click RewardVideo");
		Assert.Equal(2250, Cash);
		Assert.Equal("2250", Text("CashText"));
		try
		{
			Advertisement.result = ShowResult.Skipped;
			Then("click RewardVideo");
			Advertisement.result = ShowResult.Failed;
			Then("click RewardVideo");
			Assert.Equal(2250, Cash);
		}
		finally
		{
			Advertisement.result = ShowResult.Finished;
		}
	}

	[Fact]
	public void BuyingCashAddsThePackOnlyWhenPaid()
	{
		// Without WillPay the purchase is logged as unpaid and cash stays at 2000; with it, the
		// 5000 pack is added.
		Assert.Contains("unpaid", Run("click BuyCash"));
		Assert.Equal(2000, Cash);
		Billing.Store.WillPay = true;
		try
		{
			Then("click BuyCash");
			Assert.Equal(7000, Cash);
			Assert.Equal("7000", Text("CashText"));
		}
		finally
		{
			Billing.Store.WillPay = false;
		}
	}

	[Fact]
	public void SignInShowsThePlayersPicture()
	{
		Run("wait 0.1");
		Assert.Null(Get<Renderer>("PlayerPicture").material.mainTexture);
		Then("click SignIn");
		Assert.Equal(Social.localUser.image, Get<Renderer>("PlayerPicture").material.mainTexture);
	}
}

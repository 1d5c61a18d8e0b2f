/*
 * Drives the game with text command scripts to check banners, interstitials and offer tiles. Run
 * starts a session and returns its output, and Then goes on in the same session. That output logs
 * each request as GET path and status, each OpenURL and any exception. WithAdHost and AdServer
 * swap in a local server over a temp folder, so broken or missing ad data can be tried.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Play;

public class AdTests
{
	static string Banner() { return Get<GUITexture>("Adia_BannerDisplayer").texture.name; }

	static string WithAdHost(string address, Func<string> run)
	{
		string hosts = Environment.GetEnvironmentVariable("WWW_HOSTS");
		Environment.SetEnvironmentVariable("WWW_HOSTS", "www.adnetwork.example=" + address);
		try { return run(); }
		finally { Environment.SetEnvironmentVariable("WWW_HOSTS", hosts); }
	}

	[Fact]
	public void BannerShowsItsThreeImagesThenTheNextAdAndOpensItsLink()
	{
		string output = Run("wait 1");
		Assert.Contains("GET /Adia/Publishers/com.examplestudio.speedstreettokyo/ServerInstructions.txt 200", output);
		Assert.Contains("GET /Adia/Inventory/com.adgame.truckhaul/BannerLink.txt 200", output);
		Assert.True(FI_BannerAd.IsLoaded());
		FI_BannerAd.ShowAd("BOTTOM_CENTER");
		Then("wait 0.1");
		string first = Banner();
		Assert.EndsWith("/En/Banners/1.jpg", first);
		string package = first.Split('/')[5];
		Assert.Equal(new Rect(213.5f, 0, 427, 427 / 6f), Get<GUITexture>("Adia_BannerDisplayer").pixelInset);
		// Each 6.7 s wait has to span one image change. After the third image, 8 s more bring the
		// next ad, whose banner path no longer holds this package.
		Then("wait 6.7");
		Assert.EndsWith(package + "/En/Banners/2.jpg", Banner());
		Then("wait 6.7");
		Assert.EndsWith(package + "/En/Banners/3.jpg", Banner());
		output = Then("click Adia_BannerDisplayer");
		Assert.Contains("GET /Adia/Count/" + package + "/banner-click", output);
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=" + package, output);
		Then("wait 8");
		Assert.EndsWith("/En/Banners/1.jpg", Banner());
		Assert.DoesNotContain(package, Banner());
	}

	static string AdServer(string name, string instructions)
	{
		string root = Path.Combine(Path.GetTempPath(), "broken-ad-server", name);
		string publisher = Path.Combine(root, "Adia/Publishers/com.examplestudio.speedstreettokyo");
		Directory.CreateDirectory(publisher);
		File.WriteAllText(Path.Combine(publisher, "ServerInstructions.txt"), instructions);
		return root;
	}

	[Fact]
	public void BrokenAdFilesAreReportedOrSkippedAndTheMenuGoesOn()
	{
		// A non-numeric field in the instructions must surface as a FormatException in the output,
		// while the car purchase still goes through and leaves 1000 on the cash text.
		string root = AdServer("instructions", "1#two#");
		string output = WithAdHost("127.0.0.1:" + AdNetwork.AdServer.Start(root), () => Run("wait 0.5\nclick CarRight\nclick BuyCar"));
		Assert.Contains("FormatException", output);
		Assert.Equal("1000", Text("CashText"));

		// An ad whose images are missing and whose link files hold one link only.
		root = AdServer("images", "1#1#com.adgame.broken#1#https://play.google.com/store/apps/details?id=com.adgame.broken#");
		string inventory = Path.Combine(root, "Adia/Inventory/com.adgame.broken");
		Directory.CreateDirectory(inventory);
		File.WriteAllText(Path.Combine(inventory, "BannerLink.txt"), "http://www.adnetwork.example/Adia/Count/impression#");
		File.WriteAllText(Path.Combine(inventory, "InterstitialLink.txt"), "http://www.adnetwork.example/Adia/Count/impression#");
		output = WithAdHost("127.0.0.1:" + AdNetwork.AdServer.Start(root), () => Run("wait 0.5"));
		Assert.Contains("Banners/1.jpg 404", output);
		Assert.DoesNotContain("BannerLoaded", output);
		Assert.Contains("Failed in Interstitial Download", output);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void InterstitialShowsClosesOnItsCrossAndOpensItsLink()
	{
		Run("wait 1");
		Assert.True(FI_InterstitialAd.IsLoaded());
		FI_InterstitialAd.ShowAd();
		Then("wait 1");
		string image = Get<GUITexture>("AdiainterstitialDisplayer").texture.name;
		Assert.EndsWith("/En/Interstitials/1.jpg", image);
		string package = image.Split('/')[5];
		string output = Then("click AdiainterstitialDisplayer");
		Assert.Contains("GET /Adia/Count/" + package + "/interstitial-click", output);
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=" + package, output);
		Rect cross = Get<GUITexture>("Cross").pixelInset;
		// The first touch, at half the cross's y, falls outside it and must leave the interstitial
		// open; the centre touch then closes it. For y 100 and height 50 they land at 50 and 125.
		Then("touch " + (cross.x + cross.width / 2) + " " + cross.y / 2 + "\nuntouch");
		Assert.NotNull(Obj("AdiainterstitialDisplayer"));
		Then("touch " + (cross.x + cross.width / 2) + " " + (cross.y + cross.height / 2) + "\nuntouch");
		Assert.Null(Obj("AdiainterstitialDisplayer"));
		Assert.Null(Obj("Cross"));

		// Back in the menu the images come from the drive, not the ad server.
		output = Then("click RaceStart\nwait 0.2\nclick PauseButton\nclick PausePanel/Ok\nwait 1");
		Assert.DoesNotContain("/En/", output);
		FI_BannerAd.ShowAd("BOTTOM_CENTER");
		FI_InterstitialAd.ShowAd();
		Then("wait 0.1");
		byte[] served = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "AdServer/Adia/Inventory", package, "En/Interstitials/1.jpg"));
		Assert.Equal(served, Get<GUITexture>("Adia_BannerDisplayer").texture.EncodeToJPG());
		Assert.Equal(served, Get<GUITexture>("AdiainterstitialDisplayer").texture.EncodeToJPG());
	}

	[Fact]
	public void OfferTilesShowTheOffersAndOpenTheStore()
	{
		Run("wait 0.04");
		// A tile hidden and shown again before the offers arrive still gets them.
		var tile = Obj("Offer1");
		tile.SetActive(false);
		tile.SetActive(true);
		Then("wait 1");
		Assert.Equal("Drift Kings", Text("Offer0Title"));
		Assert.Equal("Moto Rush", Text("Offer1Title"));
		Assert.True(Get<Renderer>("Offer1").enabled);
		Assert.EndsWith("/Adia/Offers/com.offer.motorush.jpg", Texture("Offer1"));
		// The store opens only after a delay: nothing comes in the first 0.9 s after the click,
		// then the link comes within 0.2 s more, and the chosen offer is kept in the FIO and FIO_v
		// prefs.
		Assert.DoesNotContain("OpenURL", Then("click Offer0\nwait 0.9"));
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.offer.driftkings", Then("wait 0.2"));
		Assert.Equal("com.offer.driftkings", PlayerPrefs.GetString("FIO"));
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("FIO_v"));
	}

	[Fact]
	public void OfferTilesAreRemovedWhenTheOffersCannotBeHad()
	{
		// Nothing is expected to answer on port 1 of the local host, so the offer download fails
		// and both tiles are destroyed.
		WithAdHost("127.0.0.1:1", () => Run("wait 0.5"));
		Assert.Null(Obj("Offer0"));
		Assert.Null(Obj("Offer1"));
	}
}

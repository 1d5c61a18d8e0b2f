using System;
using UnityEngine;

public class FI_InterstitialInfoDownloader : MonoBehaviour
{
	private void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	public void DownloadInterstitialContent(string recPackageName)
	{
		base.StartCoroutine(this.DownloadInterstitialContentCo(recPackageName));
	}

	public System.Collections.IEnumerator DownloadInterstitialContentCo(string recPackageName)
	{
		// The image is fetched from an "En" folder under the package name, and only the file
		// "1.jpg" is requested.
		string downloadPath = "http://www.adserver.example/Adia/Inventory/" + recPackageName + "/En/Interstitials/";

		// Download image
		WWW www = new WWW(downloadPath + "1.jpg");
		float startTime = Time.time;
		// Wait for download to complete
		yield return www;

		// Time.time is in scaled seconds, so a download that took 55 seconds or more is reported
		// as failed even when it completed.
		if (Time.time - startTime < 55.0f)
		{
			// Tell Ad that texture is ready
			FI_InterstitialAd.InterstitialContentDownloadSuccess(www.texture, recPackageName);
		}
		else
		{
			FI_InterstitialAd.InterstitialContentDownloadFailed(recPackageName);
		}
		// Each downloader handles one request and then removes itself, so a new instance is needed
		// for every download.
		Destroy(base.gameObject);
	}

	// Downloads click url for interstitial ad
	public void DownloadInterstitialLinks(string recPackageName)
	{
		base.StartCoroutine(this.DownloadInterstitialLinksCo(recPackageName));
	}

	public System.Collections.IEnumerator DownloadInterstitialLinksCo(string recPackageName)
	{
		string downloadPath = "http://www.adserver.example/Adia/Inventory/" + recPackageName + "/InterstitialLink.txt";

		// Download url text
		WWW www = new WWW(downloadPath);
		float startTime = Time.time;

		// Wait for download to complete
		yield return www;

		// A slow result is dropped without any callback, so the ad receives no link for this
		// package.
		if (Time.time - startTime < 59.0f)
		{
			FI_InterstitialAd.InterstitialLinksDownloadSuccess(www.text, recPackageName);

		}

		Destroy(base.gameObject);
	}
}

/*
 * Download helper used once per job. Each instance fetches either one banner image or one
 * campaign's link file, reports the result to FI_BannerAd's static callbacks, then destroys
 * itself. It survives scene loads, so a download in progress still reaches its callback.
 */
using UnityEngine;
using System.Collections;

public class FI_BannerInfoDownloader : MonoBehaviour
{
	void Start()
	{
		DontDestroyOnLoad(gameObject);
	}
	public void DownloadBannerContent(string recPackageName, int recJ)
	{
		StartCoroutine(DownloadBannerContentCo(recPackageName, recJ));
	}
	public IEnumerator DownloadBannerContentCo(string recPackageName, int recJ)
	{
		string downloadPath = "http://www.adnetwork.example/Adia/Inventory/" + recPackageName + "/En/Banners/";
		WWW www = new WWW(downloadPath + recJ.ToString() + ".jpg");
		float startTime = Time.time;
		yield return www;
		// A reply that takes 59 seconds or more counts as failed even without an error. Time.time
		// is scaled time, so time spent paused at time scale 0 is not counted.
		if(Time.time - startTime < 59 && string.IsNullOrEmpty(www.error))
		{
			FI_BannerAd.DownloadedBanner(www.texture, recPackageName, recJ);
		}
		else
		{
			FI_BannerAd.BannerDownloadFailed(recPackageName, recJ);
		}
		Destroy(gameObject);
	}
	public void DownloadBannerLinks(string recPackageName)
	{
		StartCoroutine(DownloadBannerLinksCo(recPackageName));
	}
	public IEnumerator DownloadBannerLinksCo(string recPackageName)
	{
		string downloadPath = "http://www.adnetwork.example/Adia/Inventory/" + recPackageName + "/BannerLink.txt";
		WWW www = new WWW(downloadPath);
		float startTime = Time.time;
		yield return www;
		if(Time.time - startTime < 59 && string.IsNullOrEmpty(www.error))
		{
			FI_BannerAd.BannerLinkDownloadSuccess(www.text, recPackageName);
		}
		Destroy(gameObject);
	}
}

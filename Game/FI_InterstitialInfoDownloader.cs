/*
 * Downloads interstitial ad data for a package from a remote inventory path and passes the result
 * to static callbacks on FI_InterstitialAd. DontDestroyOnLoad keeps the object alive across scene
 * loads until a coroutine ends, and each coroutine then destroys it, so one instance handles a
 * single request.
 */
using UnityEngine;
using System.Collections;

public class FI_InterstitialInfoDownloader : MonoBehaviour
{
	void Start()
	{
		DontDestroyOnLoad(gameObject);
	}
	public void DownloadInterstitialContent(string recPackageName)
	{
		StartCoroutine(DownloadInterstitialContentCo(recPackageName));
	}
	public IEnumerator DownloadInterstitialContentCo(string recPackageName)
	{
		string downloadPath = "http://www.adnetwork.example/Adia/Inventory/" + recPackageName + "/En/Interstitials/";
		Debug.Log(downloadPath);
		// Only the first image, "1.jpg", is requested.
		WWW www = new WWW(downloadPath + "1" + ".jpg");
		float startTime = Time.time;
		yield return www;
		// A slow response counts as failure even without an error: 60 seconds elapsed reports
		// failure.
		if(Time.time - startTime < 59 && string.IsNullOrEmpty(www.error))
		{
			Debug.Log("Success in Interstitial Download");
			FI_InterstitialAd.InterstitialContentDownloadSuccess(www.texture, recPackageName);
		}
		else
		{
			Debug.Log("Failed in Interstitial Download");
			FI_InterstitialAd.InterstitialContentDownloadFailed(recPackageName);
		}
		Destroy(gameObject);
	}
	public void DownloadInterstitialLinks(string recPackageName)
	{
		StartCoroutine(DownloadInterstitialLinksCo(recPackageName));
	}
	public IEnumerator DownloadInterstitialLinksCo(string recPackageName)
	{
		string downloadPath = "http://www.adnetwork.example/Adia/Inventory/" + recPackageName + "/InterstitialLink.txt";
		WWW www = new WWW(downloadPath);
		float startTime = Time.time;
		yield return www;
		// On failure nothing is reported here; the object is simply destroyed.
		if(Time.time - startTime < 59 && string.IsNullOrEmpty(www.error))
		{
			FI_InterstitialAd.InterstitialLinksDownloadSuccess(www.text, recPackageName);
		}
		Destroy(gameObject);
	}
}

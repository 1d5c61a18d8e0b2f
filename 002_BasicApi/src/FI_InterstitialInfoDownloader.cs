using UnityEngine;
using System.Collections;
using System.IO;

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
		WWW www = new WWW(downloadPath + "1" + ".jpg");
		float startTime = Time.time;
		yield return www;
		if(Time.time - startTime < 59)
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
		string downloadPath = Application.persistentDataPath + "/Inventory/" + recPackageName + "/InterstitialLink.txt";
		if(IsInsideInventory(downloadPath))
		{
			WWW www = new WWW(downloadPath);
			yield return www;
			if(string.IsNullOrEmpty(www.error))
			{
				FI_InterstitialAd.InterstitialLinksDownloadSuccess(www.text,recPackageName);
			}
		}
		Destroy(gameObject);
	}
	private static bool IsInsideInventory(string path)
	{
		string root = Path.GetFullPath(Application.persistentDataPath + "/Inventory/");
		return Path.GetFullPath(path).StartsWith(root, System.StringComparison.Ordinal);
	}
}

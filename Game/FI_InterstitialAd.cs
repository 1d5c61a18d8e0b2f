/*
 * Interstitial counterpart of the banner loader. It downloads the same publisher instruction text
 * and parses one record per campaign. It keeps a single full-screen image per campaign, loaded
 * from the Inventory cache or downloaded through FI_InterstitialInfoDownloader. The parse methods
 * share parseIndex and must run in order: control flag, count, records. Download callbacks find
 * records by package name in the static acceptedInstructions array, and ShowAd and IsLoaded read
 * that static state from any scene.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class FI_InterstitialAd : MonoBehaviour {
	private static int index = 0;
	public string packageName;
	private bool affiliate = false;
	private static bool isLoaded = false;
	private static int remoteAdControl = 0;
	private static int serverInstructionsCount = 0;
	private static int acceptedInstructionsCount = 0;
	private static AcceptedInstructions[] acceptedInstructions;
	private string serverInstructionsText;
	private static FI_InterstitialAd _instance = null;

	void Start()
	{

		StartCoroutine("DownloadServerInstructions");
	}
	void NonAffiliateInitialisation()
	{
		ParseRemoteAdControl();
		if(remoteAdControl == 1)
		{
			ParseServerInstructionsCount();
			ParseServerInstructionsData();
		}
	}
	void AffiliateInitialisation()
	{
	}
	IEnumerator DownloadServerInstructions()
	{
		string serverInstructionsURL = "http://www.adnetwork.example/Adia/Publishers/" + packageName + "/ServerInstructions.txt";
		WWW www = new WWW(serverInstructionsURL);
		float startTime = Time.time;
		yield return www;
		// A reply that takes 59 seconds or more of scaled time destroys this loader without
		// parsing anything.
		if(Time.time - startTime < 59)
		{
			serverInstructionsText = www.text;
			// On an error the text is not parsed and remoteAdControl stays 0, so ShowAd shows
			// nothing and IsLoaded returns false.
			if(!string.IsNullOrEmpty(www.error))
			{
				affiliate = true;
				AffiliateInitialisation();
			}
			else
			{
				affiliate = false;
				NonAffiliateInitialisation();
			}
		}
		else
		{
			Destroy(gameObject);
		}
	}
	void ParseRemoteAdControl()
	{
		remoteAdControl = int.Parse(Parse(serverInstructionsText));
	}
	void ParseServerInstructionsCount()
	{
		serverInstructionsCount = int.Parse(Parse(serverInstructionsText));
	}
	void ParseServerInstructionsData()
	{
		// Each record has three fields, each followed by '#': package name, priority, download
		// link. Example: "1#1#p#4#d#" gives control 1, count 1 and the record (p, 4, d).
		ServerInstructions[] serverInstructions = new ServerInstructions[serverInstructionsCount];
		acceptedInstructionsCount = 0;
		for(int i = 0; i < serverInstructionsCount; i++)
		{
			serverInstructions[i] = new ServerInstructions();
			serverInstructions[i].packageName = Parse(serverInstructionsText);
			serverInstructions[i].priority = int.Parse(Parse(serverInstructionsText));
			serverInstructions[i].downloadLink = Parse(serverInstructionsText);
			if(!serverInstructions[i].CheckForInstallation())
			{
				acceptedInstructionsCount++;
			}
		}
		SaveAcceptedInstructions(serverInstructions);
	}
	void SaveAcceptedInstructions(ServerInstructions []serverInstructions)
	{
		// Copies the records not marked installed in their original order. For each one, the link
		// download is started before the image download.
		acceptedInstructions = new AcceptedInstructions[acceptedInstructionsCount];
		int k = 0;
		for(int i = 0; i < serverInstructionsCount; i++)
		{
			if(!serverInstructions[i].installed)
			{
				acceptedInstructions[k] = new AcceptedInstructions();
				acceptedInstructions[k].packageName = serverInstructions[i].packageName;
				acceptedInstructions[k].priority = serverInstructions[i].priority;
				acceptedInstructions[k].downloadLink = serverInstructions[i].downloadLink;
				acceptedInstructions[k].DownloadInterstitialLinks();
				acceptedInstructions[k].DownloadInterstitialContent();
				k++;
			}
		}
	}
	/// <summary>
	/// Stores the image on the first record with that package name and writes it to the cache.
	/// </summary>
	public static void InterstitialContentDownloadSuccess(Texture2D img, string packageName)
	{
		for(int i = 0; i < acceptedInstructionsCount; i++)
		{
			if(acceptedInstructions[i].packageName == packageName)
			{
				acceptedInstructions[i].SaveInterstitial(img);
				break;
			}
		}
	}
	/// <summary>
	/// Same format as the banner link file: impression link, '#', click link, with a missing part
	/// left null.
	/// </summary>
	public static void InterstitialLinksDownloadSuccess(string text, string packageName)
	{
		string clickCountLink = null;
		string impressionCountLink = null;
		int k = 0;
		while(k < text.Length && text[k] != '#')
		{
			impressionCountLink = impressionCountLink + text[k];
			k++;
		}
		k++;
		while(k < text.Length && text[k] != '#')
		{
			clickCountLink = clickCountLink + text[k];
			k++;
		}
		for(int i = 0; i < acceptedInstructionsCount; i++)
		{
			if(acceptedInstructions[i].packageName == packageName)
			{
				acceptedInstructions[i].clickCountLink = clickCountLink;
				acceptedInstructions[i].impressionCountLink = impressionCountLink;
				break;
			}
		}
	}
	/// <summary>
	/// Clears cached on every record with that package name, because this loop has no break.
	/// </summary>
	public static void InterstitialContentDownloadFailed(string packageName)
	{
		for(int i = 0; i < acceptedInstructionsCount; i++)
		{
			if(acceptedInstructions[i].packageName == packageName)
			{
				acceptedInstructions[i].cached = false;
			}
		}
	}
	string Parse(string text)
	{
		string toReturn = null;
		parseIndex++;
		while(text[parseIndex] != '#')
		{
			toReturn = toReturn + text[parseIndex];
			parseIndex++;
		}
		return toReturn;
	}
	/// <summary>
	/// Asks the current displayer to remove itself, then shows the campaign at index and advances
	/// index. With control 0 or no accepted campaigns it stops after the removal.
	/// </summary>
	public static void ShowAd()
	{
		if(interstitialDisplayer != null)
		{
			// SendMessage reaches FI_InterstitialDisplayer.DestroyAd, which removes the close
			// button along with the image.
			interstitialDisplayer.SendMessage("DestroyAd");
		}
		if(remoteAdControl == 0 || acceptedInstructionsCount == 0)
		{
			return;
		}
		interstitialDisplayer = new GameObject("AdiainterstitialDisplayer");
		interstitialDisplayer.AddComponent("FI_InterstitialDisplayer");
		interstitialDisplayer.GetComponent<FI_InterstitialDisplayer>().Disp(acceptedInstructions[index].interstitial, acceptedInstructions[index].packageName, acceptedInstructions[index].impressionCountLink, acceptedInstructions[index].clickCountLink, acceptedInstructions[index].priority, acceptedInstructions[index].downloadLink);
		index++;
		if(index == serverInstructionsCount)
		{
			index = 0;
		}
	}
	private static GameObject interstitialDisplayer = null;

	public static void DestroyAd()
	{
		if(interstitialDisplayer != null)
		{
			interstitialDisplayer.SendMessage("DestroyAd");
		}
	}
	public static bool IsLoaded()
	{
		// isLoaded becomes true once any campaign's image is read from the cache or written to it.
		if(remoteAdControl == 0)
		{
			return false;
		}
		return isLoaded;
	}
	/// <summary>
	/// Starts at -1 so the first Parse begins at character 0; each call resumes after the previous
	/// '#'.
	/// </summary>
	private int parseIndex = -1;
	class ServerInstructions
	{
		public string packageName;
		public string downloadLink;
		public int priority;
		public bool installed;
		public bool CheckForInstallation()
		{
			return false;
		}
	}
	class AcceptedInstructions
	{
		public Texture2D interstitial;
		public string packageName;
		public string downloadLink;
		public int priority;
		public bool cached;
		public string clickCountLink;
		public string impressionCountLink;

		public void DownloadInterstitialLinks()
		{	
			GameObject temp = new GameObject("Adia_InterstitialInfoDownloader");
			temp.AddComponent("FI_InterstitialInfoDownloader");
			temp.GetComponent<FI_InterstitialInfoDownloader>().DownloadInterstitialLinks(packageName);
		}
		public void DownloadInterstitialContent()
		{
			// Reset first, so cached is true only after a cache hit here or a later
			// SaveInterstitial.
			cached = false;
			string interstitialPath = Application.persistentDataPath + "/Inventory/" + packageName + "/Interstitials/1.jpg";
			// Only a path that resolves inside the Inventory folder is read; anything else falls
			// back to a download.
			if(IsInsideInventory(interstitialPath) && File.Exists(interstitialPath))
			{
				// LoadImage resizes the texture to match the decoded image, so 320x50 is only a
				// starting size.
				interstitial = new Texture2D(320, 50);
				interstitial.LoadImage(File.ReadAllBytes(interstitialPath));
				interstitial.anisoLevel = 4;
				cached = true;
				isLoaded = true;
				Debug.Log("InterstitialLoaded");
			}
			else
			{
				Debug.Log("Not there");
				GameObject temp = new GameObject("Adia_InterstitialInfoDownloader");
				temp.AddComponent("FI_InterstitialInfoDownloader");
				temp.GetComponent<FI_InterstitialInfoDownloader>().DownloadInterstitialContent(packageName);
			}
		}
		public void SaveInterstitial(Texture2D img)
		{
			cached = true;
			interstitial = img;
			interstitial.anisoLevel = 4;
			// Saved as Interstitials/1.jpg, which is the path DownloadInterstitialContent checks
			// on the next launch.
			CacheImageToDrive(img, "/Inventory/" + packageName + "/Interstitials/", "1" + ".jpg");
		}
		static void CacheImageToDrive (Texture2D interstitialImage, string interstitialDirectory, string interstitialName)
		{
			byte[] bytes = interstitialImage.EncodeToJPG();
			interstitialDirectory = Application.persistentDataPath + interstitialDirectory;
			// Returns before writing, and before setting isLoaded, when the directory resolves
			// outside Inventory.
			if(!IsInsideInventory(interstitialDirectory))
			{
				return;
			}
			if(!Directory.Exists(interstitialDirectory))
			{
				Directory.CreateDirectory(interstitialDirectory);
			}
			File.WriteAllBytes(interstitialDirectory + interstitialName, bytes);
			isLoaded = true;
			Debug.Log("InterstitialLoaded");
		}
		private static bool IsInsideInventory(string path)
		{
			// GetFullPath resolves '..' segments and separators on both sides, so the ordinal
			// prefix test compares full paths.
			string root = Path.GetFullPath(Application.persistentDataPath + "/Inventory/");
			return Path.GetFullPath(path).StartsWith(root, System.StringComparison.Ordinal);
		}
	}
}

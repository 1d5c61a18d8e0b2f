/*
 * Fetches a publisher instruction text over HTTP and parses it into banner campaigns. For each
 * campaign it loads three banner images from the local Inventory cache or downloads them, and it
 * rotates the campaigns on screen. Start launches the download. On success, Initialisation reads a
 * control flag and, when that flag is 1, the campaign count and records. Records land in the
 * static acceptedInstructions array, which FI_BannerInfoDownloader callbacks fill in by package
 * name. ShowAd and IsLoaded read the same static state, so they work from any scene once one
 * instance has parsed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class FI_BannerAd : MonoBehaviour
{
	/// <summary>
	/// Static rotation cursor into acceptedInstructions; ShowAd advances it and wraps it back to 0.
	/// </summary>
	private static int index = 0;
	private bool affiliate = false;
	private static bool isLoaded = false;
	/// <summary>
	/// Read from the first field of the instruction text; a value of 0 makes ShowAd show nothing
	/// and IsLoaded return false.
	/// </summary>
	private static int remoteAdControl = 0;
	private int serverInstructionsCount = 0;
	private static int acceptedInstructionsCount = 0;
	private static AcceptedInstructions[] acceptedInstructions;
	private string serverInstructionsURL;
	public string packageName;
	private string serverInstructionsText;
	private string serverInstructionsTextCopy;
	/// <summary>
	/// Position of the last '#' consumed by Parse. It starts at -1 so the first call begins at
	/// character 0. Each call resumes where the previous one stopped, so the control flag, the
	/// count and the records must be parsed in that order.
	/// </summary>
	private int parseIndex = -1;
	void Start()
	{
		StartCoroutine("DownloadServerInstructions");
	}
	IEnumerator DownloadServerInstructions()
	{
		serverInstructionsURL = "http://www.adnetwork.example/Adia/Publishers/" + packageName + "/ServerInstructions.txt";
		WWW www = new WWW(serverInstructionsURL);
		yield return www;
		serverInstructionsText = www.text;
		serverInstructionsTextCopy = serverInstructionsText;
		// On a network error the text is never parsed, which leaves remoteAdControl at 0.
		if(string.IsNullOrEmpty(www.error))
		{
			Initialisation();
		}
	}
	void Initialisation()
	{
		ParseRemoteAdControl();
		if(remoteAdControl == 1)
		{
			ParseServerInstructionsCount();
			ParseServerInstructionsData();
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
		// Each record has three fields in order, each followed by '#': package name, priority,
		// download link. Example: "1#2#a#5#x#b#3#y#" gives control 1, count 2, then records
		// (a,5,x) and (b,3,y).
		ServerInstructions[] serverInstructions = new ServerInstructions[serverInstructionsCount];
		// Reset before counting so the array below is sized by this parse alone.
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
		// Sized from the first pass. The loop copies records whose installed flag is false into it
		// in their original order, with k marking the next free slot.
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
				// Both downloads start at once for each record. Their callbacks find the record
				// again by package name, and DownloadedBanner and BannerLinkDownloadSuccess stop
				// at the first match.
				acceptedInstructions[k].DownloadBannerContent();
				acceptedInstructions[k].DownloadBannerLinks();
				k++;
			}
		}
		
	}
	/// <summary>
	/// j is the 1-based banner number, 1 to 3, which matches the cached file names 1.jpg to 3.jpg.
	/// </summary>
	public static void DownloadedBanner(Texture2D img, string packageName, int j)
	{
		for(int i = 0; i < acceptedInstructionsCount; i++)
		{
			if(acceptedInstructions[i].packageName == packageName)
			{
				acceptedInstructions[i].SaveBanner(img, j);
				break;
			}
		}
	}
	public static void BannerDownloadFailed(string packageName, int j)
	{
		for(int i = 0; i < acceptedInstructionsCount; i++)
		{
			if(acceptedInstructions[i].packageName == packageName)
			{
				// Clears slot j-1 on every record with that package name, because this loop has no
				// break.
				acceptedInstructions[i].cached[j - 1] = false;
			}
		}
	}
	/// <summary>
	/// The text is the impression link, then '#', then the click link; a missing part stays null.
	/// Example: "i#c#" gives impression "i" and click "c", while "i" alone leaves the click link
	/// null.
	/// </summary>
	public static void BannerLinkDownloadSuccess(string text, string packageName)
	{
		string clickCountLink = null;
		string impressionCountLink = null;
		int k = 0;
		while(k < text.Length && text[k] != '#')
		{
			impressionCountLink = impressionCountLink + text[k];
			k++;
		}
		// Skips the separator. If the text had none, k is past the end and the second loop does
		// not run.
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
	/// Replaces any banner already on screen, then shows the campaign at index and moves index on,
	/// so repeated calls cycle through the campaigns. With control 0 or no accepted campaigns it
	/// only removes the old banner.
	/// </summary>
	public static void ShowAd(string pos)
	{
		if(bannerDisplayer != null)
		{
			Destroy(bannerDisplayer);
		}
		if(remoteAdControl == 0 || acceptedInstructionsCount == 0)
		{
			return;
		}
		bannerDisplayer = new GameObject("Adia_BannerDisplayer");
		bannerDisplayer.AddComponent("FI_BannerDisplayer");
		// The displayer gets all three banner slots (size 3) plus the counting and store links;
		// slots whose download has not finished are still null.
		bannerDisplayer.GetComponent<FI_BannerDisplayer>().Disp(acceptedInstructions[index].banners, acceptedInstructions[index].packageName, acceptedInstructions[index].impressionCountLink, acceptedInstructions[index].clickCountLink ,3, pos, acceptedInstructions[index].priority, acceptedInstructions[index].downloadLink);
		index++;
		if(index == acceptedInstructionsCount)
		{
			index = 0;
		}
	}
	private static GameObject bannerDisplayer = null;
	public static void DestroyAd()
	{
		if(bannerDisplayer != null)
		{
			Destroy(bannerDisplayer);
		}
	}
	public static bool IsLoaded()
	{
		// isLoaded turns true once any single campaign has all three of its banners cached.
		if(remoteAdControl == 0)
		{
			return false;
		}
		return isLoaded;
	}
	class ServerInstructions
	{
		public string packageName;
		public string downloadLink;
		public int priority;
		public bool installed;
		public bool CheckForInstallation()
		{
			// Returns false for every record, so every parsed record counts as accepted.
			return false;
		}
	}
	class AcceptedInstructions
	{
		public Texture2D[] banners;
		public string packageName;
		public string downloadLink;
		public int priority;
		public bool[] cached;
		public string clickCountLink;
		public string impressionCountLink;
		public void DownloadBannerLinks()
		{	
			GameObject temp = new GameObject("Adia_BannerInfoDownloader");
			temp.AddComponent("FI_BannerInfoDownloader");
			temp.GetComponent<FI_BannerInfoDownloader>().DownloadBannerLinks(packageName);
		}
		public void DownloadBannerContent()
		{
			// Slots are indexed j-1 for banner numbers 1 to 3. Each slot either loads from disk
			// now or waits for an FI_BannerInfoDownloader callback.
			cached = new bool[3];
			banners = new Texture2D[3];
			for(int j = 1; j <= 3; j++)
			{
				string bannerPath = Application.persistentDataPath + "/Inventory/" + packageName + "/Banners/" + j.ToString() + ".jpg";
				// The file is read only when its path resolves inside the Inventory folder under
				// persistentDataPath; otherwise the image is downloaded.
				if(IsInsideInventory(bannerPath) && File.Exists(bannerPath))
				{
					// LoadImage resizes the texture to match the decoded image, so 420x70 is only
					// a starting size.
					banners[j - 1] = new Texture2D(420, 70);
					banners[j - 1].LoadImage(File.ReadAllBytes(bannerPath));
					banners[j - 1].anisoLevel = 4;
					cached[j - 1] = true;
					if(cached[0] && cached[1] && cached[2])
					{
						isLoaded = true;
						Debug.Log("BannerLoaded");
					}
				}
				else
				{
					GameObject temp = new GameObject("Adia_BannerInfoDownloader");
					temp.AddComponent("FI_BannerInfoDownloader");
					temp.GetComponent<FI_BannerInfoDownloader>().DownloadBannerContent(packageName, j);
				}
			}
		}
		public void SaveBanner(Texture2D img, int j)
		{
			cached[j - 1] = true;
			banners[j - 1] = img;
			banners[j - 1].anisoLevel = 4;
			if(cached[0] && cached[1] && cached[2])
			{
				FI_BannerAd.isLoaded = true;
			}
			// Writes the downloaded image to disk so the next launch finds it in the cache.
			CacheImageToDrive(img, "/Inventory/" + packageName + "/Banners/", j.ToString() + ".jpg");
		}
		static void CacheImageToDrive (Texture2D bannerImage, string bannerDirectory, string bannerName)
		{
			byte[] bytes = bannerImage.EncodeToJPG();
			bannerDirectory = Application.persistentDataPath + bannerDirectory;
			// Writes nothing if the directory resolves outside Inventory, for example when
			// packageName contains '..' segments.
			if(!IsInsideInventory(bannerDirectory))
			{
				return;
			}
			if(!Directory.Exists(bannerDirectory))
			{
				Directory.CreateDirectory(bannerDirectory);
			}
			File.WriteAllBytes(bannerDirectory + bannerName, bytes);
			Debug.Log("BannerLoaded");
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

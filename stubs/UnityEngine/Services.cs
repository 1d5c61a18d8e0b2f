// Stand-ins for the services the game reaches through Unity: the ad service (Advertisement), the
// sign-in service (Social.localUser) and the device (AndroidJavaClass/AndroidJavaObject, only the
// package look-up InstallChecker makes). None of them is rebuilt.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		// What the next video reports; only a test changes it.
		public static ShowResult result = ShowResult.Finished;
		public static bool isReady(string zoneId) { return true; }
		public static void Show(string zoneId, ShowOptions options) { Debug.Log("Ad video " + zoneId + ": " + result); options.resultCallback(result); }
	}
}

namespace UnityEngine
{
	public class LocalUser
	{
		public Texture2D image;
		public void Authenticate(Action<bool> callback) { image = new Texture2D(64, 64) { name = "player image" }; callback(true); }
	}

	public static class Social
	{
		public static LocalUser localUser = new LocalUser();
	}

	public class AndroidJavaObject
	{
		// The device's installed packages: empty unless the host or a test adds one.
		public static List<string> installedPackages = new List<string>();

		public AndroidJavaObject(string className, params object[] args) { }

		public T Call<T>(string method, params object[] args) where T : AndroidJavaObject
		{
			if (method == "getLaunchIntentForPackage" && !installedPackages.Contains((string)args[0])) return null;
			return (T)new AndroidJavaObject(method);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		public T GetStatic<T>(string field) where T : AndroidJavaObject { return (T)new AndroidJavaObject(field); }
	}
}

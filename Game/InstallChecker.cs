using UnityEngine;

/// <summary>
/// Asks the device's package manager whether an app is installed.
/// </summary>
public class InstallChecker
{
	
	public static readonly InstallChecker Instance = new InstallChecker( );
	
	public bool Check( string package )
	{
		AndroidJavaClass player = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
		AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>( "currentActivity" );
		AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>( "getPackageManager" );
		return packageManager.Call<AndroidJavaObject>( "getLaunchIntentForPackage", package ) != null;
	}
	
}

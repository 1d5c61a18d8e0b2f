using UnityEngine;

/// <summary>
/// Reports the game's events as log lines; no analytics service is reached.
/// </summary>
public class Analytics
{
	
	public static readonly Analytics Instance = new Analytics( );
	
	public void LogClick( string clickName )
	{
		Debug.Log( "Analytics: click " + clickName );
	}
	
	public void SponsorClicked( int id )
	{
		Debug.Log( "Analytics: sponsor " + id );
	}
	
	public void AndroidClicked( )
	{
		Debug.Log( "Analytics: android promo" );
	}
	
}

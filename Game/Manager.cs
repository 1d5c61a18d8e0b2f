using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The garage and the session: cars, colours, tires, upgrades and cash, kept in PlayerPrefs, and the
/// chosen modes and track. Made on first use and kept across loads; its changes go out through the
/// Dispatcher.
/// </summary>
public class Manager : MonoBehaviour
{
	
	// Per car: price, then the speed, brakes and handling bars before upgrades.
	private int[] carPrices = { 0, 1000, 2500 };
	private int[][] baseBars = { new int[] { 2, 2, 1 }, new int[] { 3, 2, 2 }, new int[] { 3, 3, 3 } };
	// Params 0 tires, 1 colours: the first of each is free and owned.
	private int[][] paramPrices = { new int[] { 0, 300, 500 }, new int[] { 0, 200, 200, 400 } };
	// Upgrade price by current level; level 2 is the maximum.
	private int[] upgradePrices = { 400, 800 };
	private int startingCash = 2000;
	private int videoReward = 250;
	private int cashPack = 5000;
	
	private int gameMode;
	private int trafficMode;
	private int track;
	
	private static Manager instance;
	
	public static Manager Instance
	{
		get
		{
			if( !instance )
			{
				instance = new GameObject( "Manager" ).AddComponent<Manager>( );
				DontDestroyOnLoad( instance.gameObject );
			}
			return instance;
		}
	}
	
	
	public int GetCash( ) { return PlayerPrefs.GetInt( "cash", startingCash ); }
	public int GetCarId( ) { return PlayerPrefs.GetInt( "car" ); }
	public int GetColorId( ) { return PlayerPrefs.GetInt( CarKey( ) + "sel1" ); }
	public int GetTireId( ) { return PlayerPrefs.GetInt( CarKey( ) + "sel0" ); }
	public int GetCarPrice( ) { return carPrices[ GetCarId( ) ]; }
	public int GetParamLevel( int param ) { return PlayerPrefs.GetInt( CarKey( ) + "level" + param ); }
	public int GetParamValue( int param ) { return baseBars[ GetCarId( ) ][ param - 2 ] + GetParamLevel( param ); }
	
	public int GetCarAvailability( int carId )
	{
		return carId == 0 ? 1 : PlayerPrefs.GetInt( "car" + carId + "owned" );
	}
	
	/// <summary>
	/// 0 locked, 1 owned, 2 selected, for param 0 tires or 1 colours of the current car.
	/// </summary>
	public int GetParamState( int param, int id )
	{
		if( PlayerPrefs.GetInt( CarKey( ) + "sel" + param ) == id ) return 2;
		return id == 0 ? 1 : PlayerPrefs.GetInt( CarKey( ) + "param" + param + "_" + id );
	}
	
	public void ChangeCar( int dir )
	{
		PlayerPrefs.SetInt( "car", ( GetCarId( ) + dir + carPrices.Length ) % carPrices.Length );
		Dispatcher.Instance.RaiseCarRefreshed( );
	}
	
	public void BuyCar( )
	{
		int carId = GetCarId( );
		if( GetCarAvailability( carId ) == 1 || !Spend( GetCarPrice( ) ) ) return;
		PlayerPrefs.SetInt( "car" + carId + "owned", 1 );
		Dispatcher.Instance.RaiseCarBought( carId );
	}
	
	/// <summary>
	/// Buys a locked tire or colour when the cash allows, then selects it.
	/// </summary>
	public void SetCarParam( int param, int id )
	{
		if( GetParamState( param, id ) == 0 )
		{
			if( !Spend( paramPrices[ param ][ id ] ) ) return;
			PlayerPrefs.SetInt( CarKey( ) + "param" + param + "_" + id, 1 );
		}
		int old = PlayerPrefs.GetInt( CarKey( ) + "sel" + param );
		PlayerPrefs.SetInt( CarKey( ) + "sel" + param, id );
		if( param == 0 ) Dispatcher.Instance.RaiseTireBought( old, id );
		else Dispatcher.Instance.RaiseColorBought( old, id );
	}
	
	/// <summary>
	/// Param 2 speed, 3 brakes, 4 handling: one level up while below 2 and the cash allows.
	/// </summary>
	public void UpgradeParam( int param )
	{
		int level = GetParamLevel( param );
		if( level >= 2 || !Spend( upgradePrices[ level ] ) ) return;
		PlayerPrefs.SetInt( CarKey( ) + "level" + param, ++level );
		switch( param )
		{
			case 2: Dispatcher.Instance.RaiseSpeedUpgraded( level == 2, level ); break;
			case 3: Dispatcher.Instance.RaiseBrakesUpgraded( level == 2, level ); break;
			case 4: Dispatcher.Instance.RaiseHandlingUpgraded( level == 2, level ); break;
		}
	}
	
	public void AddCash( int amount )
	{
		PlayerPrefs.SetInt( "cash", GetCash( ) + amount );
		Dispatcher.Instance.RaiseCashSpent( );
	}
	
	public void SetGameMode( int gameMode_ ) { gameMode = gameMode_; }
	public void SetTrafficMode( int trafficMode_ ) { trafficMode = trafficMode_; }
	public void SetTrack( int track_ ) { track = track_; }
	public int GetGameMode( ) { return gameMode; }
	public int GetTrafficMode( ) { return trafficMode; }
	public int GetTrack( ) { return track; }
	
	public void GoToRace( ) { Application.LoadLevel( "Race" + track ); }
	public void GoToRun( ) { Application.LoadLevel( "Run" ); }
	
	public void RewardVideo( )
	{
		ShowOptions options = new ShowOptions( );
		options.resultCallback = result => { if( result == ShowResult.Finished ) AddCash( videoReward ); };
		Advertisement.Show( "rewardedVideoZone", options );
	}
	
	public void BuyCash( )
	{
		Billing.Store.Purchase( "cash_pack", paid => { if( paid ) AddCash( cashPack ); } );
	}
	
	public void GPGS( )
	{
		Social.localUser.Authenticate( success => { if( success ) Dispatcher.Instance.RaiseGPGS( Social.localUser.image ); } );
	}
	
	
	private string CarKey( )
	{
		return "car" + GetCarId( ) + "_";
	}
	
	private bool Spend( int price )
	{
		if( GetCash( ) < price ) return false;
		AddCash( -price );
		return true;
	}
	
}

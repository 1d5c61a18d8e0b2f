/*
 * Holds one event per game happening, plus a singleton that owns them. Instance builds a
 * GameObject with this component on first access and marks it DontDestroyOnLoad, so handlers stay
 * attached across scene loads as long as everyone goes through the same Instance. Each Raise
 * method calls its event only when at least one handler is attached, so raising with no
 * subscribers does nothing.
 */
using UnityEngine;

/// <summary>
/// The game's events. Made on first use and kept across loads; Manager and FireImpactManager raise
/// the events through the Raise methods.
/// </summary>
public class Dispatcher : MonoBehaviour
{
	
	public delegate void e_PremiumUnlocked( );
	public delegate void e_FireImpactIsReady( );
	public delegate void e_FireImpactImgDone( int index );
	public delegate void e_CarBought( int carId );
	public delegate void e_ColorBought( int oldColId, int colId );
	public delegate void e_TireBought( int oldTirId, int tirId );
	public delegate void e_SpeedUpgraded( bool full, int level );
	public delegate void e_BrakesUpgraded( bool full, int level );
	public delegate void e_HandlingUpgraded( bool full, int level );
	public delegate void e_CarRefreshed( );
	public delegate void e_PurchaseMade( int a, int b, int c );
	public delegate void e_CashSpent( );
	public delegate void e_GPGS( Texture2D user );
	
	public event e_PremiumUnlocked PremiumUnlocked;
	public event e_FireImpactIsReady FireImpactIsReady;
	/// <summary>
	/// FireImpactHasFailed reuses the parameterless delegate type of FireImpactIsReady.
	/// </summary>
	public event e_FireImpactIsReady FireImpactHasFailed;
	public event e_FireImpactImgDone FireImpactImgDone;
	public event e_CarBought CarBought;
	public event e_ColorBought ColorBought;
	public event e_TireBought TireBought;
	public event e_SpeedUpgraded SpeedUpgraded;
	public event e_BrakesUpgraded BrakesUpgraded;
	public event e_HandlingUpgraded HandlingUpgraded;
	public event e_CarRefreshed CarRefreshed;
	public event e_PurchaseMade PurchaseMade;
	public event e_CashSpent CashSpent;
	public event e_GPGS GPGS;
	
	private static Dispatcher instance;
	
	public static Dispatcher Instance
	{
		get
		{
			// Unity's overloaded bool test counts a destroyed instance as missing too, so a
			// destroyed dispatcher is rebuilt here with an empty handler list.
			if( !instance )
			{
				instance = new GameObject( "Dispatcher" ).AddComponent<Dispatcher>( );
				DontDestroyOnLoad( instance.gameObject );
			}
			return instance;
		}
	}
	
	/// <summary>
	/// A null event means no handlers; calling a null delegate would throw NullReferenceException.
	/// Handlers run synchronously in subscription order, and one that throws stops those after it.
	/// </summary>
	public void RaiseFireImpactIsReady( ) { if( FireImpactIsReady != null ) FireImpactIsReady( ); }
	public void RaiseFireImpactHasFailed( ) { if( FireImpactHasFailed != null ) FireImpactHasFailed( ); }
	public void RaiseFireImpactImgDone( int index ) { if( FireImpactImgDone != null ) FireImpactImgDone( index ); }
	public void RaiseCarBought( int carId ) { if( CarBought != null ) CarBought( carId ); }
	public void RaiseColorBought( int oldColId, int colId ) { if( ColorBought != null ) ColorBought( oldColId, colId ); }
	public void RaiseTireBought( int oldTirId, int tirId ) { if( TireBought != null ) TireBought( oldTirId, tirId ); }
	public void RaiseSpeedUpgraded( bool full, int level ) { if( SpeedUpgraded != null ) SpeedUpgraded( full, level ); }
	public void RaiseBrakesUpgraded( bool full, int level ) { if( BrakesUpgraded != null ) BrakesUpgraded( full, level ); }
	public void RaiseHandlingUpgraded( bool full, int level ) { if( HandlingUpgraded != null ) HandlingUpgraded( full, level ); }
	public void RaiseCarRefreshed( ) { if( CarRefreshed != null ) CarRefreshed( ); }
	public void RaiseCashSpent( ) { if( CashSpent != null ) CashSpent( ); }
	public void RaiseGPGS( Texture2D user ) { if( GPGS != null ) GPGS( user ); }
	
}

/*
 * Shows a stat as a row of bars, lighting as many as Manager.GetParamValue(type) returns. Start
 * subscribes to the car-bought and refresh events, and for types 2 to 4 also to the matching
 * upgrade event, then draws the bars. Refresh and upgrade events redraw them, and OnDisable
 * removes the subscriptions.
 */
using UnityEngine;

public class MenuStats : MonoBehaviour
{
	
	[SerializeField] private Renderer[] bars;
	[SerializeField] private int type;
	
	private void Start( )
	{
		
		Dispatcher.Instance.CarBought += CarBought;
		
		switch( type )
		{
			
		    case 2: Dispatcher.Instance.SpeedUpgraded += SpeedUpgraded;
			    break;
			
		    case 3: Dispatcher.Instance.BrakesUpgraded += BrakesUpgraded;
			    break;
			
		    case 4: Dispatcher.Instance.HandlingUpgraded += HandlingUpgraded;
			    break;
			
			default: break;
			
		}
		
		Dispatcher.Instance.CarRefreshed += CarRefreshed;
		
		Init( );
		
	}
	
	
	private void OnDisable( )
	{
		
		if( !Dispatcher.Instance ) return;
		
		Dispatcher.Instance.CarBought -= CarBought;
		
		// This switch must match the one in Start so that each removal pairs with a handler added
		// there.
		switch( type )
		{
			
		    case 2: Dispatcher.Instance.SpeedUpgraded -= SpeedUpgraded;
			    break;
			
		    case 3: Dispatcher.Instance.BrakesUpgraded -= BrakesUpgraded;
			    break;
			
		    case 4: Dispatcher.Instance.HandlingUpgraded -= HandlingUpgraded;
			    break;
			
			default: break;
			
		}
		
		Dispatcher.Instance.CarRefreshed -= CarRefreshed;
		
	}
	
	
	private void CarBought( int carId_ )
	{
		
		
	}
	
	
	private void CarRefreshed( )
	{
		
		Init( );
		
	}
	
	
	private void SpeedUpgraded( bool full_, int level_ )
	{
		
		Init( );
		
	}
	
	
	private void BrakesUpgraded( bool full_, int level_ )
	{
		
		Init( );
		
	}
	
	
	private void HandlingUpgraded( bool full_, int level_ )
	{
		
		Init( );
		
	}
	
	
	private void Init( )
	{
		
		for( int i = 0; i < bars.Length; ++i )
		{
			
		    bars[ i ].enabled = false;
			
		}
		
		// Every bar is cleared first, then the first N are lit. For example, 5 bars with a value
		// of 3 lights bars 0 to 2. A value above bars.Length would index past the array.
		for( int i = 0; i < Manager.Instance.GetParamValue( type ); ++i )
		{
			
		    bars[ i ].enabled = true;
			
		}
		
	}
	
}

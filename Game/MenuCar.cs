/*
 * Shows one menu car model and whether it is locked. Start subscribes to Dispatcher's purchase,
 * upgrade and refresh events and draws the initial state, and OnDestroy removes the same handlers.
 * Init runs again on a car purchase or refresh and takes the lock display and visibility from
 * Manager. Color and tire purchases swap textures directly.
 */
using UnityEngine;

public class MenuCar : MonoBehaviour 
{
	
	[SerializeField] private Renderer tires;
	[SerializeField] private Renderer body;
	[SerializeField] private int carId;
	[SerializeField] private Texture2D[] colorTex;
	[SerializeField] private Texture2D[] tireTex;
	[SerializeField] private GameObject lockMsg;
	[SerializeField] private GameObject nextObj;
	[SerializeField] private TextMesh[] priceLabel;
	
	
	private void Start( )
	{
		
		Dispatcher.Instance.CarBought += CarBought;
		Dispatcher.Instance.TireBought += TireBought;
		Dispatcher.Instance.ColorBought += ColorBought;
		
		Dispatcher.Instance.SpeedUpgraded += SpeedUpgraded;
		Dispatcher.Instance.BrakesUpgraded += BrakesUpgraded;
		Dispatcher.Instance.HandlingUpgraded += HandlingUpgraded;
		
		Dispatcher.Instance.CarRefreshed += CarRefreshed;
		
		Init( );
		
	}
	
	
	private void OnDestroy( )
	{
		
		// Skips unsubscribing when Dispatcher.Instance is null or already destroyed.
		if( !Dispatcher.Instance ) return;
		
		Dispatcher.Instance.CarBought -= CarBought;
		Dispatcher.Instance.TireBought -= TireBought;
		Dispatcher.Instance.ColorBought -= ColorBought;
		
		Dispatcher.Instance.SpeedUpgraded -= SpeedUpgraded;
		Dispatcher.Instance.BrakesUpgraded -= BrakesUpgraded;
		Dispatcher.Instance.HandlingUpgraded -= HandlingUpgraded;
		
		Dispatcher.Instance.CarRefreshed -= CarRefreshed;
		
	}
	
	
	private void CarRefreshed( )
	{
		
		Init( );
		
	}
	
	
	private void ColorBought( int oldColId_, int colId_ )
	{
		
		// colId_ indexes colorTex, so it must be below colorTex.Length. TireBought follows the
		// same rule with tireTex.
		body.material.mainTexture = colorTex[ colId_ ];
		
	}
	
	
	private void TireBought( int oldTirId_, int tirId_ )
	{
		
		tires.material.mainTexture = tireTex[ tirId_ ];
		
	}
	
	
	private void CarBought( int carId_ )
	{
		
		Init( );
		
	}
	
	
	private void SpeedUpgraded( bool full_, int level_ )
	{
		
	}
	
	
	private void HandlingUpgraded( bool full_, int level_ )
	{
		
	}
	
	
	private void BrakesUpgraded( bool full_, int level_ )
	{
		
	}
	
	
	private void Init( )
	{
		
		// At availability 0 the next object hides and the lock message shows. Both price labels
		// get the same text, for example "$ 500" when GetCarPrice returns 500.
		if( Manager.Instance.GetCarAvailability( carId ) == 0  )
		{
			
			nextObj.SetActive( false );
			lockMsg.SetActive( true );
			
			string val = "$ " + Manager.Instance.GetCarPrice();
			priceLabel[1].text = val;
			priceLabel[0].text = val;
			
		}
		else
		{
			lockMsg.SetActive( false );
			nextObj.SetActive( true );
		}
		
		
		// Only the car matching Manager's current car id renders, using the stored color and tire
		// textures. Every other MenuCar hides both renderers.
		if( Manager.Instance.GetCarId() == carId )
		{
			
			tires.enabled = body.enabled = true;
			
			body.material.mainTexture = colorTex[ Manager.Instance.GetColorId() ];
			tires.material.mainTexture = tireTex[ Manager.Instance.GetTireId() ];
			
		}
		else
		{
			tires.enabled = body.enabled = false;
			
		}
		
	}
	
}

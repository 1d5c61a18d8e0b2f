/*
 * Runs a timed splash sequence that swaps to the game logo behind a black fade and then loads
 * Menu2. Escape or a touch loads Menu2 half a second later instead.
 */
using UnityEngine;
using System.Collections;

public class SplashLoader : MonoBehaviour
{
	
	private bool blackOut;
	private bool blackIn;

    [SerializeField] private GUITexture blackLayer;
    [SerializeField] private Texture2D gameLogo;
	
	private IEnumerator Start( )
	{
		
		blackIn = blackOut = false;
		
		// After 2 s the black layer fades in at 2 alpha per second, going from transparent to
		// opaque in 0.5 s while it covers the texture swap. It then fades out over the next 0.5 s,
		// and Menu2 loads 2.5 s after the swap.
		yield return new WaitForSeconds( 2f );
		
		blackIn = true;
		
		yield return new WaitForSeconds( .5f );
		
		guiTexture.texture = gameLogo;
				
		blackIn = false;
		
		blackOut = true;
		
		yield return new WaitForSeconds( 2.5f );
		
		Application.LoadLevel( "Menu2" );
		
	}
	
	private void Update( )
	{
		
		if( Input.GetKeyDown( KeyCode.Escape ) || Input.touchCount > 0  )
		{
			
		    StartCoroutine( InterruptSplashCo( ) );	
			
		}
		
		if( blackIn )
		{
			
			blackLayer.color = new Color(  blackLayer.color.r, blackLayer.color.g, blackLayer.color.b, Mathf.MoveTowards( blackLayer.color.a, 1, 2f * Time.deltaTime ) );
			
		}
		
		if( blackOut )
		{
			
		    blackLayer.color = new Color(  blackLayer.color.r, blackLayer.color.g, blackLayer.color.b, Mathf.MoveTowards( blackLayer.color.a, 0, 2f * Time.deltaTime ) );
			
		}
		
	}
	
	private IEnumerator InterruptSplashCo( )
	{
		
		yield return new WaitForSeconds( .5f );
		
		Application.LoadLevel( "Menu2" );
		
	}
	
}

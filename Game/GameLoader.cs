/*
 * Shows streaming progress for the first three levels as a text percentage and a bar width, then
 * loads the Menu2 scene once they are nearly complete. Start sets the bar's starting inset and
 * launches a loop that samples progress once a second. Clicking the object reports to Analytics
 * and opens an external web page.
 */
using UnityEngine;
using System.Collections;

public class GameLoader : MonoBehaviour
{
	
	[SerializeField] private GUIText loaderText;
	[SerializeField] private GUITexture loaderBar;
	
	
	private void Start( )
	{
		
		// Moves the bar's left edge half a screen width to the left. The loop sets its width
		// afterwards.
		loaderBar.pixelInset = new Rect( -Screen.width / 2, loaderBar.pixelInset.y, loaderBar.pixelInset.width, loaderBar.pixelInset.height );
		
        StartCoroutine( StartCo( ) );			
		
	}
	
	
	private IEnumerator StartCo( )
	{
		
		while( true )
		{
			
			float progSum = 0f;
			
			for( int i = 0 ; i < 3 ; ++i )
			{
				
				progSum += Application.GetStreamProgressForLevel( i );
				// Each level reports 0 to 1, so the sum runs from 0 to 3. For example, a sum of
				// 1.5 shows "LOADING...50 %" and makes the bar half the screen wide.
				loaderText.text = "LOADING..." + ( progSum / 3f * 100f ).ToString("#") + " %";
				
			}
			
			float newWidth = Screen.width * ( progSum / 3f );
			

			loaderBar.pixelInset = new Rect( loaderBar.pixelInset.x, loaderBar.pixelInset.y, newWidth, loaderBar.pixelInset.height );
			
			
			// A threshold of 2.95 is about 98% combined progress across the three levels.
			if( progSum > 2.95f )
			{
				
				StartCoroutine( LoadMenu( ) );
				
			}
			
			
			yield return new WaitForSeconds( 1f );
			
		}
		
	}
	
	
	private IEnumerator LoadMenu( )
	{
		
		loaderText.text = "LOADING COMPLETE ! ";
		
		yield return new WaitForSeconds( 1f );
		
		Application.LoadLevel( "Menu2" );
		
	}
	
	
	#region OnMouse
	private void OnMouseUp( )
	{
		
		Analytics.Instance.SponsorClicked( 2 );
		Application.OpenURL("http://www.sponsor-games.example/?utm_source=cargames&utm_medium=games&utm_content=preloader&utm_campaign=escape");
		
	}
	#endregion
	
}

/*
 * Escape opens a dialog. A scene started more than 20 seconds into play shows one randomly chosen
 * offer dialog after a one-second wait.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class MenuPopUp : MonoBehaviour
{
	
	private void Start( )
	{
		
		if( Time.time > 20f )
		{
		    StartCoroutine( PopUp( ) );			
		}
		
	}
	
	
	private void Update( )
	{
		
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			
		    DialogBox.Instance.CreateDialog( string.Empty, -1, 10, -1 );			
			
		}
		
	}
	
	
	private IEnumerator PopUp( )
	{
		
		// The values 0 to 99 mod 3 give 0 for 34 values and give 1 or 2 for 33 values each.
		int r = UnityEngine.Random.Range( 0, 100 ) % 3;
		
		yield return new WaitForSeconds( 1f );
		
		switch( r )
		{
			
			case 0:
				// Cases 0 and 2 re-roll after another second when their condition fails. Case 1
				// has no condition, so any roll of 1 ends the retries.
				if( PlayerPrefs.GetInt( "DC" ) != 1 )
				{
					DialogBox.Instance.CreateDialog( Localisation.Instance.RateOffer, -1, 7, -1 );
				}
				else
				{
					StartCoroutine( PopUp( ) );
				}
				break;
			
			case 1:
				DialogBox.Instance.CreateDialog( Localisation.Instance.FreeOffer, -1, 8, -1 );
				break;
			
			case 2:
				if( Advertisement.isReady( "rewardedVideoZone" ) )
				{
					DialogBox.Instance.CreateDialog( Localisation.Instance.VideoOffer, -1, 6, -1 );
				}
				else
				{
					StartCoroutine( PopUp( ) );
				}
				break;
			
			default: break;
			
		}
		
	}
	
}

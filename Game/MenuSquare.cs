/*
 * Makes a square's transparency drift. A coroutine picks a new random alpha target and duration
 * each cycle, and Update moves alpha toward that target at the matching rate while keeping the
 * starting RGB.
 */
using System;
using UnityEngine;
using System.Collections;

public class MenuSquare : MonoBehaviour
{
	
	private float opacDest;
	private float transSpeed;
	private Color defColor;
	
	[SerializeField] private bool isLight;
	
	private void Start( )
	{
		
		defColor = renderer.material.color;
		StartCoroutine( AnimateUp( ) );
		
	}
	
	private void Update( )
	{
		
		renderer.material.color = new Color( defColor.r, defColor.g, defColor.b, Mathf.MoveTowards( renderer.material.color.a, opacDest, transSpeed * Time.deltaTime ) );
		
	}
	
	private IEnumerator AnimateUp( )
	{
		
		while( true )
		{
			
			if( !isLight )
			{
				
			    opacDest = UnityEngine.Random.Range( 0f, .25f );
							
			}
			else
			{
				
			    opacDest = UnityEngine.Random.Range( .05f, .1f );
				
			}
			
			float transTime = UnityEngine.Random.Range( .6f, 2f );
			
			// The speed is chosen so the target is reached as the wait ends. For example, going
			// from alpha 0.2 to 0.05 over 1.5 s gives 0.1 per second.
			transSpeed = Mathf.Abs( renderer.material.color.a - opacDest ) / transTime;
			
			yield return new WaitForSeconds( transTime );

	    }
		
	}
	
}
